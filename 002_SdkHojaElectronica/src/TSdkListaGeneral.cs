using System;

namespace SdkHojaElectronica
{
    /// <summary>
    /// Base for the read-only COM lists: a subclass sets query and implements getValores, and
    /// buscaPrimero and buscaSiguiente step through the rows.
    /// </summary>
    public abstract class TSdkListaGeneral
    {
        //Propiedades de la clase
        private Sesion sesion;
        protected ResultSet resultSet;
        protected ResultSet resultSetLoginHE;
        protected ResultSet resultSetRegresaNivel;
        protected ResultSet resultSetRegresaNivelPerfil;
        protected string query;
        protected string queryLoginHE;
        protected string queryRegresaNivel;
        protected string queryRegresaNivelPerfil;

        //Constructores
        public TSdkListaGeneral()
        {
            // resultSetRegresaNivelPerfil gets no initial object and stays null until its query
            // first runs.
            resultSetLoginHE = new ResultSetImpl();
            resultSetRegresaNivel = new ResultSetImpl();
            resultSet = new ResultSetImpl();
            query = "";
            queryLoginHE = "";
            queryRegresaNivel = "";
            queryRegresaNivelPerfil = "";
            sesion = new Sesion();
        }

        protected void setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword)
        {
            // Only when both the user and the password are empty does the session use the
            // server-only form; otherwise it uses explicit credentials.
            if (aNombreUsuario == "" && aPassword == "")
            {
                sesion.setEmpresaServidor(aBDD, aServer);
            }
            else
            {
                sesion.setEmpresaServidorUsuario(aBDD, aNombreUsuario, aPassword, aServer);
            }
        }

        /// <summary>
        /// Doubles single quotes so a value fits inside a quoted SQL literal. Null passes through
        /// unchanged.
        /// </summary>
        private static string escapaSql(string aValor)
        {
            return aValor == null ? null : aValor.Replace("'", "''");
        }

        /// <summary>
        /// Any failure is reported as false, which buscaPrimero turns into -1.
        /// </summary>
        private bool execQuery()
        {
            try
            {
                Conexion conexion = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
                resultSet = conexion.ejecutaQueryEmpresa(query);
                conexion.cerrar();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected bool execQueryLoginHE(string aUser, string aPass)
        {
            try
            {
                Conexion conexion = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
                // Unlike execQuery, these helpers do not close the connection after running the
                // query.
                resultSetLoginHE = conexion.ejecutaQueryEmpresa(String.Format(queryLoginHE, escapaSql(aUser), escapaSql(aPass)));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected bool execQueryRegresaNivel(string aNivel, string aNombreEmpresa)
        {
            try
            {
                Conexion conexion = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
                resultSetRegresaNivel = conexion.ejecutaQueryEmpresa(String.Format(queryRegresaNivel, escapaSql(aNivel), escapaSql(aNombreEmpresa)));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected bool execQueryRegresaNivelPerfil(string aNivel)
        {
            try
            {
                Conexion conexion = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
                resultSetRegresaNivelPerfil = conexion.ejecutaQueryEmpresa(String.Format(queryRegresaNivelPerfil, escapaSql(aNivel)));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 1 with the first row loaded, 0 when there are no rows, and -1 when the query
        /// fails. The earlier result set is closed first, and errors from that close are ignored.
        /// </summary>
        protected int buscaPrimero()
        {
            if (resultSet != null)
            {
                try
                {
                    resultSet.close();
                }
                catch (Exception)
                { 
                }
            }
            if (execQuery())
            {
                if (resultSet.next())
                {
                    getValores();
                    return 1;
                }
            }
            else 
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Must follow a buscaPrimero that succeeded; at the end of the rows the set is closed and
        /// 0 is returned.
        /// </summary>
        protected int buscaSiguiente()
        {
            if (resultSet.next())
            {
                getValores();
                return 1;
            }
            else
            {
                resultSet.close();
                return 0;
            }
        }
        /// <summary>
        /// Obsoleto
        /// </summary>
        protected int buscaPorId(int aId)
        {
            return 0;
        }
        /// <summary>
        /// Obsoleto
        /// </summary>
        protected int buscaUltimo()
        {
            return 0;
        }

        protected abstract void getValores();
    }
}
