/*
 * Adapts an SqlDataReader to ResultSet. next advances the reader, and most value readers pass
 * straight through, while several turn failures into an empty string or null.
 */
using System;
using System.Text;
using System.Windows;
using System.Data.SqlClient;

namespace SdkHojaElectronica
{
	public class ResultSetImpl : ResultSet {
		protected SqlDataReader reader;
			
		public bool next() {
			// An instance without a reader reports no rows.
			return reader != null && reader.Read();
		}

		public object getObject(int aColumna) {
			return reader.GetValue(aColumna);
		}

		public string getString(string aNombreColumna) {
			String result = "";
			
			try 
			{
				// An unknown column, or any other error, gives an empty string instead of an
				// exception.
				result =  reader[aNombreColumna].ToString();
			} catch(Exception) 
			{
				result = "";
			}
			return result;
		}

		public byte[] getBytes(string aNombreColumna) {
			try {
				
				// The length comes from the column named tamano and the bytes from column index 1,
				// whatever aNombreColumna says; any failure gives null.
				int tamagno = int.Parse(reader["tamano"].ToString());
				byte[] doc = new byte[tamagno];
				reader.GetBytes(1, 0, doc, 0, tamagno);
				
				return doc;
			} catch(Exception) {
				return null;
			}
		}
		
		public string getString(int aColumna) {
			try {
				return reader.GetValue(aColumna).ToString();
			} catch(Exception) {
				return "";
			}
		}

		public int getColumnCount() {
			return reader.FieldCount;
		}

		public string getColumnName(int aColumn) {
			return reader.GetName(aColumn);
		}
		public static ResultSet crear(SqlDataReader aReader) {
			ResultSetImpl rec = new ResultSetImpl();
			rec.reader = aReader;
			return rec;
		}
		
		public void close(){
			if(reader!=null){
				reader.Close();
			}
		}
	}
}
