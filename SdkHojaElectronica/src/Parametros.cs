/*
 * Named values for a statement, stored in a hashtable keyed by case-sensitive name. Setting a name
 * again replaces its value, and an unknown name reads as null.
 */
using System;
using System.Collections;

namespace SdkHojaElectronica
{
	public class Parametros
	{
		private Hashtable parametros;
		
		public Parametros()
		{
			parametros = new Hashtable();
		}
		
		public Object getParametro(string aNombre) {
			return parametros[aNombre];
		}
		
		public void setParametro(string aNombre, Object aValor) {
			parametros[aNombre] = aValor;
		}
		
		public IDictionaryEnumerator getEntrySet() {
			return parametros.GetEnumerator();
		}
	}
}
