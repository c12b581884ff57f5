/*
 * Accumulates the distinct values each parameter received across the recorded calls of one
 * statement and select signature. getSQL joins each list with commas and substitutes the result
 * into the statement, so one query covers every call in the batch.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace SdkHojaElectronica
{
	public class VariacionSentencia
	{		
		private string firma;
		
		private SentenciaPreparada sentencia;
		
		private Hashtable parametros = new Hashtable();
		
		public VariacionSentencia(string aFirma, SentenciaPreparada aSentenciaPreparada, Parametros aParametrosSelect)
		{
			sentencia = aSentenciaPreparada;
			firma = aFirma;
		}
		
		public string getFirma() {
			return firma;
		}
		
		public void agregarParametro(string aNombre, Object aValor) {
			
			LinkedList<Object> lista = (LinkedList<Object>)parametros[aNombre];
			if(lista == null) {
				lista = new LinkedList<Object>();
				parametros.Add(aNombre,lista);
			}
			
			// Strings are trimmed and quoted, with inner quotes doubled, unless they already form
			// a complete literal. So abc becomes 'abc', O'Neil becomes 'O''Neil', and 'x' stays as
			// it is. Cadena values go in raw and are deduplicated by their text; all other values
			// are deduplicated with Contains.
			if(aValor is string) {
				aValor = ("" + aValor).Trim();
				if(!esLiteralCompleto((string)aValor)) {
					aValor = "'" + ((string)aValor).Replace("'", "''") + "'";
				}
			} else if(aValor is Cadena) {
				foreach(Object check in lista) {
					if( ((Cadena)check).ToString() == aValor.ToString() )
						return;
				}
				lista.AddLast(aValor);
				return;
			} 
			if(!lista.Contains(aValor)) {
				lista.AddLast( aValor );
			} 
		}
		
		/// <summary>
		/// True only for text wrapped in single quotes whose inner quotes all come in pairs:
		/// 'it''s' passes but 'it's' does not.
		/// </summary>
		private static bool esLiteralCompleto(string aValor) {
			if(aValor.Length < 2 || aValor[0] != '\'' || aValor[aValor.Length - 1] != '\'') {
				return false;
			}
			for(int i = 1; i < aValor.Length - 1; i++) {
				if(aValor[i] == '\'') {
					if(i + 1 < aValor.Length - 1 && aValor[i + 1] == '\'') {
						i++;
					} else {
						return false;
					}
				}
			}
			return true;
		}
		
		public SentenciaPreparada getSentencia() {
			return sentencia;
		}
		
		public string getSQL() {
			Parametros param = new Parametros();
			IDictionaryEnumerator dict = parametros.GetEnumerator();
			while(dict.MoveNext()) {
				string key = (string) dict.Key;
				StringBuilder valor = new StringBuilder();
				LinkedList<Object> lista = (LinkedList<Object>)parametros[key];
				int n = lista.Count;
				LinkedListNode<Object> nodo = lista.First;
				for(int i = 0; i < n; i++) {
					if(i > 0) {
						valor.Append(",");
					}
					valor.Append( nodo.Value );
					nodo = nodo.Next;
				}
				param.setParametro(key,valor.ToString());
			}
			
			return sentencia.getSQL(param);
		}
	}
}
