/*
 * Collects recorded calls into one VariacionSentencia per statement and select signature, merging
 * the parameter values of those calls into lists. Each batch becomes a background thread that runs
 * the combined queries and stores every row in BufferDatos. asyncLlenar hands the current batch to
 * that thread and starts an empty one, after blocking the caller while more than
 * QUERYES_SIMULTANEOS loads are running. Errors inside the worker are stored in BufferDatos
 * instead of being thrown.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Diagnostics;

namespace SdkHojaElectronica {
	internal class BufferSentencias {
		/// <summary>
		/// Maps statement to (signature to VariacionSentencia) and serves only to find an existing
		/// variation; listaVariaciones keeps the variations in the order they were first recorded.
		/// </summary>
		private Hashtable sentencias = new Hashtable();
		private LinkedList<VariacionSentencia> listaVariaciones = new LinkedList<VariacionSentencia>();
		// cuantos queryes se efectuaran simultaneamente
		private int QUERYES_SIMULTANEOS = 2;
		private Sesion sesion;

		public BufferSentencias(Sesion aSesion) {
			sesion = aSesion;
		}

		public BufferSentencias(Sesion aSesion, int aQueriesSimultaneos) {
			QUERYES_SIMULTANEOS = aQueriesSimultaneos;
			sesion = aSesion;
		}

		public void agregarParametros(SentenciaPreparada aSentencia, Parametros aParametros) {
			Hashtable variaciones = (Hashtable)sentencias[aSentencia];
			if(variaciones == null) {
				variaciones = new Hashtable();
				sentencias.Add(aSentencia,variaciones);
			}
			string firmaVariacion = aSentencia.obtenerCamposSelect(aParametros);
			VariacionSentencia varSent = (VariacionSentencia)variaciones[firmaVariacion];
			if(varSent == null) {
				varSent = new VariacionSentencia(firmaVariacion,aSentencia,aParametros);
				variaciones.Add(firmaVariacion,varSent);
				listaVariaciones.AddLast(varSent);
			}

			IDictionaryEnumerator paramsEnum = aParametros.getEntrySet();
			while(paramsEnum.MoveNext()) {
				DictionaryEntry parametro = paramsEnum.Entry;
				varSent.agregarParametro((string) parametro.Key,parametro.Value);
			}
		}

		public void limpiar() {
			sentencias.Clear();
			listaVariaciones = new LinkedList<VariacionSentencia>();
		}
		
		/// <summary>
		/// Drops everything up to and including the first dot, so T.CLAVE becomes CLAVE; a name
		/// without a dot comes back whole.
		/// </summary>
		protected String quitarPunto(String str) {
			int indice = str.IndexOf(".");
			return str.Substring(indice + 1);
		}

		public Thread asyncLlenar(BufferDatos aBufferDatos) {
			// Detaches the batch before the worker starts, so calls recorded afterwards go to a
			// fresh list that this worker never sees.
			LinkedList<VariacionSentencia> lista = listaVariaciones;
			sentencias.Clear();
			listaVariaciones = new LinkedList<VariacionSentencia>();
			
			// The counter is raised before waiting, so the new load counts against the limit. With
			// the default of 2, a third concurrent call blocks until some worker calls
			// decHilosEjecutando.
			aBufferDatos.incHilosEjecutando();
			
			while (aBufferDatos.getHilosEjecutando() > QUERYES_SIMULTANEOS) {
				lock(aBufferDatos) {
					try {
						if (aBufferDatos.getHilosEjecutando() > QUERYES_SIMULTANEOS) {
							Monitor.Wait(aBufferDatos);
						}
					} catch(ThreadInterruptedException e) {
						Console.WriteLine(e.StackTrace);
					}
				}
			}

			Thread th = new Thread(new ThreadStart( delegate {
				Console.WriteLine("Iniciando hilo trabajador");
				int n = lista.Count;
				for (int i = 0; i < n; i++) {
					VariacionSentencia varSent = lista.First.Value;
					lista.RemoveFirst();
					Conexion conn = null;
					ResultSet rset = null;
					try {
						String query = varSent.getSQL();
						Console.WriteLine ("queryGenerado = " + query);
						// Each variation takes its own pooled connection and returns it in the
						// finally block.
						conn = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
						rset = conn.ejecutaQueryEmpresa(query);
						
						Hashtable indice = aBufferDatos.getIndice(varSent.getSentencia(),varSent.getFirma());
						
						// Buffering
						int nColumns = rset.getColumnCount();
						String[] nombresColumnas = new String[nColumns];
						for(int col = 0; col < nColumns; col++) {
							// Column names are upper-cased to match BufferedResultSet, which
							// upper-cases the name it is asked for.
							nombresColumnas[col] = rset.getColumnName(col).ToUpper();
						}
						
						while(rset.next()) {
							LinkedList<Object> registro = new LinkedList<Object>();
							for(int col = 0; col < nColumns; col++) {
								registro.AddLast(rset.getObject(col));
							}
							Object[] valores = new Object[registro.Count];
							registro.CopyTo(valores,0);
							BufferedResultSet rec = new BufferedResultSet(nombresColumnas,valores);
							// Agregar todos los indices
							
							string[] indices = varSent.getSentencia().getIndices();
							StringBuilder valor = new StringBuilder();
										
							for(int indice_actual = 0; indice_actual < indices.Length; indice_actual++) {
								if(indice_actual > 0) {
									valor.Append(",");
								}
								// Reads the key back from the row using the index names with any
								// table prefix removed, mirroring the key that BufferDatos.get
								// builds from parameters.
								string val = (rec.getString(quitarPunto(indices[indice_actual]))).Trim();
								valor.Append(val);
							}
							
							// Locked because readers reach the same table through getIndice. The
							// first row for a key is kept and later rows with that key are
							// dropped.
							lock(indice) {
								if(indice[valor.ToString()]==null) {
									indice.Add(valor.ToString(),rec);
								}
							}
						}
					} catch(Exception e) {
						Console.WriteLine(e.Message);
						Console.WriteLine(e.StackTrace);
						// The worker goes on to the next variation; the stored error makes later
						// reads throw.
						aBufferDatos.setError(e);
					} finally {
						if(rset != null) {
							rset.close();
						}
						if(conn != null) {
							conn.cerrar();
						}
					}
				}
				Console.WriteLine("Terminando hilo trabajador");
				// Reached after every variation, whether it failed or not, so waiting readers and
				// blocked asyncLlenar callers are woken.
				aBufferDatos.decHilosEjecutando();
			}));
			th.Start();
			return th;
		}
	}
}
