/*
 * Single-row result built from one buffered row, or a placeholder with no row that is returned
 * during analysis. Values are looked up by upper-cased column name, and the positional accessors
 * return fixed empty values.
 */
using System;
using System.Windows.Forms;

namespace SdkHojaElectronica {
	internal class BufferedResultSet : ResultSet {
		private object[] valores;
		private bool valido;
		private System.Collections.Hashtable valoresColumnas = new System.Collections.Hashtable();

		public BufferedResultSet(String[] aColumnas, object[] aValores) {
			valido = true;
			valores = aValores;
			for (int i = 0; i < valores.Length; i++) {
				if(valores[i]!=null) {
					// Null column values are left out, so asking for one with getString throws as
					// if the column did not exist.
					valoresColumnas.Add(aColumnas[i],valores[i]);
				}
			}
		}
		
		public byte[] getBytes(string aNombreColumna) {
			return (byte[]) valoresColumnas[aNombreColumna.ToUpper()];
		}
		
		public BufferedResultSet() {
			valido = false;
		}

		/// <summary>
		/// Never advances: a filled row answers true on every call and a placeholder answers false.
		/// </summary>
		public bool next() {
			return valido;
		}

		public object getObject(int aColumna) {
			return null;
		}

		public string getString(string aNombreColumna) {
			Object obj = valoresColumnas[aNombreColumna.ToUpper()];
			if (obj == null){
				throw new Exception("No se encontró la columna " + aNombreColumna);
			}
			// Booleans come back as 1 or 0.
			if(obj is bool) {
				if((bool) obj) {
					return "1";
				} else {
					return "0";
				}
			}
			
			return "" + obj;
		}

		public string getString(int aColumna) {
			return "";
		}

		public int getColumnCount() {
			return 0;
		}
		
		public String getColumnName(int aColumn) {
			return "";
		}

		public void close() {}
	}
}
