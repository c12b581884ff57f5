/*
 * Holds loaded rows indexed three levels deep: statement, then variation signature, then the
 * comma-joined key values. Loader threads register through incHilosEjecutando and
 * decHilosEjecutando, and decHilosEjecutando wakes every thread waiting on this object.
 * ejecutarQuery retries the lookup after each wakeup for as long as a load is pending. An error
 * stored by a loader is rethrown to the next reader.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;
using System.Diagnostics;

namespace SdkHojaElectronica {
	public class BufferDatos {
		/// <summary>
		/// Maps statement to (signature to (key string to BufferedResultSet)); BufferSentencias
		/// worker threads fill the inner tables.
		/// </summary>
		protected Hashtable buffer = new Hashtable();
		
		/// <summary>
		/// Number of loads started but not yet finished; asyncLlenar also waits on this count.
		/// </summary>
		protected int porCargar;
		
		protected Exception error;
		
		public BufferDatos() {}

		public void setError(Exception e) {
			error = e;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void incHilosEjecutando() {
			porCargar++;
			Console.WriteLine("Incrementando hilos en ejecucion: " + porCargar);
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void decHilosEjecutando() {
			porCargar--;
			Monitor.PulseAll(this);
			Console.WriteLine("Decrementando hilos en ejecucion: " + porCargar);
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public int getHilosEjecutando() {
			return porCargar;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public Hashtable getIndice(SentenciaPreparada aSentencia, string aFirmaVariacion) {
			Hashtable indice = (Hashtable)buffer[aSentencia];
			if(indice == null) {
				indice = new Hashtable();
				buffer.Add(aSentencia,indice);
			}
			Hashtable inds = (Hashtable)indice[aFirmaVariacion];
			if(inds == null) {
				inds = new Hashtable();
				indice.Add(aFirmaVariacion,inds);
			}
			return inds;
		}
		
		/// <summary>
		/// Builds the key the same way the loader does: index parameter values joined by commas,
		/// with quotes stripped and text trimmed. For example, 'A01' and 7 give A01,7.
		/// </summary>
		private ResultSet get(SentenciaPreparada aSentencia, Parametros aParams) {
			String firma = aSentencia.obtenerCamposSelect(aParams);
			String[] indices = aSentencia.getIndices();
			
			if(indices == null) {
				throw new Exception("Faltan campos indice en la sentencia: " + aSentencia.getIdentificador());
			}
			
			StringBuilder valor = new StringBuilder();
			
			for(int i = 0; i < indices.Length; i++) {
				if(i > 0) {
					valor.Append(",");
				}
				valor.Append(("" + aParams.getParametro(indices[i])).Replace("'","").Trim());
			}
			
			
			Hashtable indice = (Hashtable)buffer[aSentencia];
			if(indice == null){
				return null;
			}
			Hashtable variacion = (Hashtable)indice[firma];
			if(variacion == null){
				TSdkHojaElectronica.calcularDependiente();
				return null;
			}
			ResultSet res = (ResultSet) variacion[valor.ToString()];
			// A miss is passed on to calcularDependiente only when the key is not among the values
			// this statement's parameters last held.
			if(res == null && !aSentencia.existeValorLlave(valor.ToString())){
				TSdkHojaElectronica.calcularDependiente();
			}
			
			return res;
		}

		public ResultSet ejecutarQuery(SentenciaPreparada aSentencia, Parametros aParams) {
			if (error != null) {
				throw error;
			}
			ResultSet res = get(aSentencia, aParams);
			// porCargar is checked again inside the lock before waiting, so a load that ends
			// between the two checks does not leave this thread waiting for a pulse that has
			// already happened.
			while (res == null && porCargar > 0) {
				lock(this) {
					try {
						if (porCargar > 0) {
							Monitor.Wait(this);
						}
					} catch(ThreadInterruptedException e) {
						Console.WriteLine(e.StackTrace);
					}
				}
				if (error != null) {
					throw error;
				}
				res = get(aSentencia, aParams);
			}
			
			return res;
		}
	}
}
