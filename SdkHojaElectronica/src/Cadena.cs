/*
 * Wraps a string so it can be compared by content through equals; VariacionSentencia uses the text
 * of Cadena values to drop repeats.
 */
using System;
 

namespace SdkHojaElectronica {
	public class Cadena {
		protected string str;
		public Cadena(string aStr) {
			str = aStr;
		}
		public bool equals(object aObj) {
			return (aObj is Cadena) && ((Cadena) aObj).str.Equals(str);
		}
		
		public override String ToString() {
			return str;
		}
	}
}
