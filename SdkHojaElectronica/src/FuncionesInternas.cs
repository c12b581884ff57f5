/*
 * Converts dates from the day/month/year text form to the compact yyyyMMdd form used in SQL.
 */
using System;
using System.Globalization;

namespace SdkHojaElectronica
{
	public static class FuncionesInternas
	{
		
		internal const string FormatDateSQL = "yyyyMMdd";
		internal const string FormatDateIn  = "dd/MM/yyyy";
		
		
		/// <summary>
		/// Parsing is exact and culture-independent; text in any other layout gives an empty
		/// string.
		/// </summary>
		public static string formatDateSQL(string aFecha) {
			try {
				DateTime datetime = DateTime.ParseExact(aFecha, FormatDateIn, CultureInfo.InvariantCulture);
				return datetime.ToString(FormatDateSQL);
				}
			catch(System.FormatException){
				return "";
			}
		}
	}
}
