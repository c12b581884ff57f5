/*
 * Keeps one pool of idle connections per connection string in the static pools table. getConexion
 * hands out an idle connection or opens a new one, and Conexion.cerrar puts the connection back.
 * cerrarPools closes the idle connections of every pool and then forgets all pools. Connections
 * that are handed out at that moment are not in any list, so cerrarPools does not close them.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace SdkHojaElectronica {
	public class PoolConexiones {
		public static Hashtable pools = new Hashtable();
		
		protected string stringConexion;
		protected int numConexiones;
		protected LinkedList<Conexion> conexiones = new LinkedList<Conexion>();

		public PoolConexiones(string aStringConexion) {
			stringConexion = aStringConexion;
		}
		
		public static Conexion getConexion(String aStringConexion) {
			PoolConexiones pool;
			// Lookup and creation happen under one lock, so two threads asking for a new string
			// share a single pool.
			lock(pools) {
				pool = (PoolConexiones) pools[aStringConexion];
				if (pool == null) {
					Console.WriteLine("Creando pool " + aStringConexion);
					pool = new PoolConexiones(aStringConexion);
					pools.Add(aStringConexion,pool);
				}
			}
			return pool.getConexion();
		}
		
		public static void cerrarPools() {
			Console.WriteLine("Cerrando pools");
			foreach(DictionaryEntry Pool in pools) {
				try {
					((PoolConexiones)Pool.Value).cerrarConexiones();
				} catch(Exception e) {
					Console.WriteLine(e.StackTrace);
				}
			}
			pools.Clear();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public Conexion getConexion() {
			// numConexiones counts connections opened and is never decremented.
			if (conexiones.Count <= 0) {
				Console.WriteLine("Creando conexion " + ++numConexiones);
				addConexion(new Conexion(stringConexion,this));
			}
			Conexion conn = conexiones.First.Value;
			conexiones.RemoveFirst();
			Console.WriteLine("Obteniendo conexion (quedan " + conexiones.Count + " )");
			return conn;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void addConexion(Conexion aConexion) {
			// Wraps the SqlConnection in a fresh Conexion tied to this pool, so the next
			// borrower's cerrar returns it again.
			conexiones.AddLast(new Conexion(aConexion.getSQLConexion(),this));
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void cerrarConexiones() {
			while(conexiones.Count > 0) {
				try {
					Conexion conn = conexiones.First.Value;
					conexiones.RemoveFirst();
					Console.WriteLine("Cerrando conexion a " + stringConexion);
					// A failed close is ignored so that the remaining connections still get
					// closed.
					conn.getSQLConexion().Close();
				} catch(Exception) {}
			}
		}
	}
}
