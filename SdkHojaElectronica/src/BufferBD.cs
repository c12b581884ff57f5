/*
 * Front end of a two-phase query cache. While analysis mode is on, ejecutar only records each
 * statement and its parameters in BufferSentencias and returns a placeholder result with no row.
 * Every LIMITE_LLAMADAS recorded calls, it starts a background load of the recorded batch into the
 * shared BufferDatos. With analysis off, ejecutar reads rows from BufferDatos, which waits while
 * loads are still running. Threads started by llenar and ejecutar are appended to hilosBD.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace SdkHojaElectronica
{
	public class BufferBD {
		private BufferDatos bufferDatos;
		private BufferSentencias bufferSentencias;
		private bool analisis;
		private int cont;
		private int LIMITE_LLAMADAS;
		private Sesion sesion;
		private LinkedList<Thread> hilosBD = new LinkedList<Thread>();
	
		/// <summary>
		/// Reads the batch size from the hojaElectronica.bloqueCliente entry of a properties file,
		/// found in the directory given by the DirectorioDatosSQL registry value. The WOW6432Node
		/// path is the second choice. Any failure on the way leaves the size at 2000.
		/// </summary>
		public BufferBD(Sesion aSesion) {
			StreamReader property = null;
			Microsoft.Win32.RegistryKey clave = null;
			
			bufferDatos = new BufferDatos();
			
			LIMITE_LLAMADAS = 2000;
			try {
				clave = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Computación en Acción, SA CV\\CONTPAQ I NÓMINAS"); 
				if (clave == null) { 
					clave = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\WOW6432Node\\Computación en Acción, SA CV\\CONTPAQ I NÓMINAS"); 
				} 

				property = new System.IO.StreamReader(clave.GetValue("DirectorioDatosSQL") + "\\BriteVexNOMINAS.properties");
				
				String linea = "start";
				
				// Stops at the first matching entry, whose value must parse as an integer; for
				// example, 500 gives batches of 500 calls.
				while(linea != null){
					linea = property.ReadLine();
					String[] entrada = linea.Split('=');
					if(entrada[0].Trim() == "hojaElectronica.bloqueCliente")
					{
						LIMITE_LLAMADAS = int.Parse(entrada[1].Trim());
						break;
					}
				}
				
			}
			catch {
			} 
			finally {
				if(property != null) {
					property.Close();
				}
				if(clave != null) {
					clave.Close();
				}
			}
			bufferSentencias = new BufferSentencias(aSesion);
			sesion = aSesion;
			cont = 0;
		}

		public BufferBD(Sesion aSesion, int aLimiteLlamadas, int aQueriesSimultaneos) {
			bufferDatos = new BufferDatos();
			bufferSentencias = new BufferSentencias(aSesion, aQueriesSimultaneos);
			LIMITE_LLAMADAS = aLimiteLlamadas;
			sesion = aSesion;
			cont = 0;
		}

		/// <summary>
		/// Flushes whatever has been recorded so far, whatever the counter says; cont is left as it
		/// is.
		/// </summary>
		public void llenar() {
			Thread th = bufferSentencias.asyncLlenar(bufferDatos);
			hilosBD.AddLast(th);
		}

		public ResultSet ejecutar(SentenciaPreparada aSentencia, Parametros aParametros) {
			Thread th;
			if(getAnalisis()) {
				// The counter is checked before recording. With a limit of 2000, the 2001st call
				// first flushes the 2000 recorded ones and then starts the new count at 1.
				if(cont >= LIMITE_LLAMADAS) {
					th = bufferSentencias.asyncLlenar(bufferDatos);
					hilosBD.AddLast(th);
					cont = 0;
				}	
				bufferSentencias.agregarParametros(aSentencia,aParametros);
				cont++;
				return new BufferedResultSet();
			} else {
				return bufferDatos.ejecutarQuery(aSentencia, aParametros);
			}
		}
		
		public void setAnalisis(bool aAnalisis) {
			analisis = aAnalisis;
		}
		
		public bool getAnalisis() {
			return analisis;
		}
	}
}
