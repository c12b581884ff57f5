/*
 * Parses SQL text containing @name parameters into a list of constant and parameter nodes, and
 * rebuilds the SQL by substituting values. Parameters that appear before the first WHERE form the
 * select signature, which together with camposUnicos separates variations of a statement in the
 * buffers. indices names the key columns used to index loaded rows. getSQL is synchronized because
 * it writes values into the shared nodes before joining them.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace SdkHojaElectronica {
	
	public class SentenciaPreparada {
		protected LinkedList<NodoSentencia> estructura;
		// se guardan referencias a parametros en estructura
		protected Hashtable parametros;

		protected String sql;
		
		protected string[] parametrosSelect;
		
		protected string[] indices;
		
		protected string[] camposUnicos;
		
		protected string nombre;
		
		/// <summary>
		/// Scans one character at a time, with plain text accumulating. At @ or $, the text so far
		/// becomes a constant, and the letters, digits and underscores that follow form the name. A
		/// $ name always throws, because agregarConstanteDefinida throws unconditionally.
		/// </summary>
		public SentenciaPreparada(string aSql) {
			sql = aSql;
			estructura = new LinkedList<NodoSentencia>();
			parametros = new Hashtable();
			bool where = false;
			// los parametros que contiene el select
			LinkedList<string> paramsSelect = new LinkedList<string>();
			StringBuilder str = new StringBuilder();
			int i = 0;
			while (i < aSql.Length) {
				if (aSql[i] != '@' && aSql[i] != '$') {
					str.Append(aSql[i]);
				} else {
					// constante sql
					string subSql = str.ToString();
					agregarConstante(subSql);
					// Once any constant chunk contains WHERE, regardless of case, later parameters
					// stop being part of the select signature.
					if(subSql.ToUpper().IndexOf("WHERE")>=0){
						where = true;
					}
					str.Length = 0;
					bool isParam = aSql[i] == '@';
					i++;
					// leyendo variable
					while(i<aSql.Length && (char.IsLetter(aSql[i]) || aSql[i]=='_' || char.IsDigit(aSql[i]))) {
						str.Append(aSql[i]);
						i++;
					}
					if(aSql.Length>0) {
						// Steps back one so the outer i++ lands on the first character after the
						// name.
						i--;
					}
					if(isParam) {
						// parámetro
						string iden = str.ToString();
						if(!where){
							paramsSelect.AddLast(iden);
						}
						agregarParametro(iden);
					} else {
						// constante
						agregarConstanteDefinida(str.ToString());
					}
					str.Length = 0;
				}
				i++;
			}
			// For example, SELECT @a FROM t WHERE c=@b gives the nodes "SELECT ", a, " FROM t
			// WHERE c=", b and the parametrosSelect {a}.
			if(str.Length > 0) {
				agregarConstante(str.ToString());
			}
			parametrosSelect = new string[paramsSelect.Count];
			paramsSelect.CopyTo(parametrosSelect,0);
		}
		
		public SentenciaPreparada(string aNombre, string aSql) : this(aSql){
			nombre = aNombre;
		}
		
		public string getNombre() {
			return nombre;
		}
		
		public string getIdentificador() {
			return nombre != null ? nombre : sql;
		}
		
		public string getSQLOriginal() {
			return this.sql;
		}
		
		public void setIndices(string[] aIndices) {
			indices = aIndices;
		}
		
		public string[] getIndices() {
			return indices;
		}
		
		public void setCamposUnicos(string[] aCamposUnicos) {
			camposUnicos = aCamposUnicos;
		}
		
		public string[] getCamposUnicos() {
			return camposUnicos;
		}
		
		/// <summary>
		/// Concatenates the select parameter values, then the camposUnicos values, with no
		/// separator, so a=1 and b=23 give 123. The result is empty when both lists are empty, and
		/// a missing value throws.
		/// </summary>
		public string obtenerCamposSelect(Parametros aParams) {
			if(parametrosSelect == null || parametrosSelect.Length == 0) {
				if(camposUnicos == null || camposUnicos.Length == 0) {
					return "";
				}
			}
			StringBuilder str = new StringBuilder();
			for(int i = 0; parametrosSelect != null && i < parametrosSelect.Length; i++) {
				Object valor = aParams.getParametro(parametrosSelect[i]);
				if(valor == null) {
					throw new Exception("El parametro " + parametrosSelect[i] + " no esta inicializado");
				}
				str.Append(valor);
			}
			for(int i = 0; camposUnicos != null && i < camposUnicos.Length; i++) {
				Object valor = aParams.getParametro(camposUnicos[i]);
				if(valor == null) {
					throw new Exception("El parametro " + camposUnicos[i] + " no esta inicializado");
				}
				str.Append(valor);
			}
			return str.ToString();
		}

		private void agregarConstanteDefinida(string aConstante) {
			throw new Exception("La constante $" + aConstante + " no esta definida");
		}

		private void agregarParametro(string iden) {
			ParametroSentencia param = (ParametroSentencia)parametros[iden];
			if(param == null) {
				param = new ParametroSentencia(iden);
				parametros.Add(iden,param);
			}
			estructura.AddLast(param);
		}

		/// <summary>
		/// Adjacent constant text is merged into one node. The try covers the empty list, where
		/// Last is null.
		/// </summary>
		private void agregarConstante(string aConstante) {
			NodoSentencia nodo = null;
			try {
				nodo = estructura.Last.Value;
			} catch(Exception) {}
			if(nodo == null) {
				estructura.AddLast(new ConstanteSentencia(aConstante));
			} else if(nodo is ConstanteSentencia) {
				// concatenar
				((ConstanteSentencia) nodo).agregar(aConstante);
			} else {
				estructura.AddLast(new ConstanteSentencia(aConstante));
			}
		}

		private void setParametro(string iden,Object val) {
			ParametroSentencia parametro = (ParametroSentencia)parametros[iden];
			if(parametro != null) {
				parametro.setValor(val);
			} else {
				throw new Exception("El parámetro " + iden + " no esta definido en " + sql);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public string getSQL(Parametros aParams) {
			foreach(ParametroSentencia parametro in parametros.Values) {
				parametro.setValor(null);
			}
			IDictionaryEnumerator paramsEnum = aParams.getEntrySet();
			while(paramsEnum.MoveNext()) {
				DictionaryEntry entry = paramsEnum.Entry;
				setParametro((string)entry.Key,entry.Value);
			}
			StringBuilder str = new StringBuilder();
			foreach(NodoSentencia nodo in estructura) {
				str.Append( nodo.getValor() );
			}
			return str.ToString();
		}

		/// <summary>
		/// Checks a comma-joined key against the values getSQL last wrote. Each part must match one
		/// of the comma-separated values of the parameter named like the corresponding index,
		/// ignoring case and quotes. For example, the key A01 matches the value 'A01','B02'.
		/// </summary>
		public bool existeValorLlave(String aLlave) {
			string[] valores = aLlave.Split(new char[]{','});
			ParametroSentencia param;
			if(indices.Length != valores.Length) {
				return false;
			}

			int i = 0;
			bool match;
			foreach(string k in indices) {
				param = (ParametroSentencia)parametros[k];
				
				if(param == null) {
					return false;
				}
				
				string[] vals = param.getValor().Split(new char[]{','});
				match = false;
				foreach(String val in vals) {
					if(valores[i].Trim().ToUpper() == val.Replace("'","").Trim().ToUpper()){
						match = true;
					}
				}
				
				if(!match){
					return false;
				}
				i++;
			}
			
			return true;
		}
		
		/// <summary>
		/// Parses the SQL again and then shares the original's parametrosSelect, indices and
		/// camposUnicos arrays.
		/// </summary>
		public SentenciaPreparada Clone() {
			return new SentenciaPreparada(nombre,sql) { parametrosSelect = this.parametrosSelect, indices = this.indices, camposUnicos = this.camposUnicos };
		}

		public abstract class NodoSentencia {
			public abstract String getValor();
			public abstract NodoSentencia Clone();
		}

		private class ParametroSentencia : NodoSentencia {
			private string valor;
			private string nombre;

			public ParametroSentencia(string aNombre) {
				nombre = aNombre;
			}

			public string getNombre() {
				return nombre;
			}

			public void setValor(Object aValor) {
				// Stores text, so null becomes an empty string and other values take their
				// ToString form.
				valor = "" + aValor;
			}

			public override String getValor() {
				return valor;
			}
			
			public override NodoSentencia Clone(){
				ParametroSentencia par = new ParametroSentencia(nombre);
				par.setValor(valor);
				return par;
			}
		}

		private class ConstanteSentencia : NodoSentencia {
			private string constante;

			public ConstanteSentencia(string aConstante) {
				constante = aConstante;
			}

			public override String getValor() {
				return constante;
			}

			public void agregar(string aConstante) {
				constante += aConstante;
			}
			
			public override NodoSentencia Clone(){
				return new ConstanteSentencia(constante);
			}
		}
	}
}
