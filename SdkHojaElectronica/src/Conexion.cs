/*
 * Wraps an SqlConnection owned by a PoolConexiones. cerrar hands the underlying connection back to
 * the pool instead of closing it, and queries run under a lock on this wrapper.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace SdkHojaElectronica {
	public class Conexion {
		protected PoolConexiones poolMadre;
		private SqlConnection conexion;
		
		private Conexion(SqlConnection aConnection) {
			conexion = aConnection;
		}
		
		public Conexion(string aStringConexion, PoolConexiones aPoolMadre) {
			conexion = new SqlConnection(aStringConexion);
			conexion.Open();
			poolMadre = aPoolMadre;
		}
		
		public Conexion(SqlConnection aConexion, PoolConexiones aPoolMadre) {
			conexion = aConexion;
			poolMadre = aPoolMadre;
		}
		
		public SqlDataReader ejecutaQuery(string aQuery) {
			lock(this) {
				SqlCommand comm = new SqlCommand(aQuery,conexion);
				return comm.ExecuteReader();
			}
		}
				
		/// <summary>
		/// Only the first call does anything, because poolMadre is cleared. The pool stores a new
		/// wrapper around the same SqlConnection, so this object stays detached.
		/// </summary>
		public void cerrar() {
			if(poolMadre != null) {
				Console.WriteLine("Regresando conexion a pool");
				poolMadre.addConexion(this);
				poolMadre = null;
			}
		}
		
		/// <summary>
		/// The reader is still open when the lock is released; the caller closes it through
		/// ResultSet.close.
		/// </summary>
		public ResultSet ejecutaQueryEmpresa(string aSentencia) {
			lock(this) {
				return ResultSetImpl.crear( ejecutaQuery(aSentencia) );
			}
		}
		
		public SqlConnection getSQLConexion() {
			return conexion;
		}
		
	}
}
