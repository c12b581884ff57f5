/*
 * Drives a forward-only listing over one SQL query per subclass. A subclass puts its SQL in query
 * and overrides getValores; the caller sets the session, calls buscaPrimero once, then calls
 * buscaSiguiente until it returns 0. buscaPrimero opens a pooled connection that stays in
 * conexionLista while resultSet is read, and that connection is returned when the rows run out or
 * the next buscaPrimero starts. The three helper exec methods fill their own result sets from
 * String.Format templates and return their connection at once.
 */
using System;

namespace SdkHojaElectronica
{
    public abstract class TSdkListaGeneral
    {
        //Propiedades de la clase
        private Sesion sesion;
        // Held while resultSet is open, so no other query is sent on it until its rows are read.
        private Conexion conexionLista;
        protected ResultSet resultSet;
        /// <summary>
        /// Each helper query writes its own result set, so calling one does not move or replace the
        /// cursor held in resultSet.
        /// </summary>
        protected ResultSet resultSetLoginHE;
        protected ResultSet resultSetRegresaNivel;
        protected ResultSet resultSetRegresaNivelPerfil;
        protected string query;
        /// <summary>
        /// These are String.Format templates: {0} and {1} receive the quote-escaped arguments of
        /// the matching exec method, and the perfil template is given only one argument.
        /// </summary>
        protected string queryLoginHE;
        protected string queryRegresaNivel;
        protected string queryRegresaNivelPerfil;

        //Constructores
        public TSdkListaGeneral()
        {
            resultSetLoginHE = new ResultSetImpl();
            resultSetRegresaNivel = new ResultSetImpl();
            // resultSet is set before any query, so the close at the start of the first
            // buscaPrimero runs on this empty set.
            resultSet = new ResultSetImpl();
            query = "";
            queryLoginHE = "";
            queryRegresaNivel = "";
            queryRegresaNivelPerfil = "";
            sesion = new Sesion();
        }

        protected void setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword)
        {
            // The session is set without credentials only when user and password are both empty
            // strings. A null, or any one non-empty value, takes the second branch; for example,
            // user "" with password "x" passes both to setEmpresaServidorUsuario.
            if (aNombreUsuario == "" && aPassword == "")
            {
                sesion.setEmpresaServidor(aBDD, aServer);
            }
            else
            {
                sesion.setEmpresaServidorUsuario(aBDD, aNombreUsuario, aPassword, aServer);
            }
        }

        private static string escapaSql(string aValor)
        {
            // Doubling single quotes keeps a value inside its SQL literal, so it's becomes it''s.
            // A null passes through as null.
            return aValor == null ? null : aValor.Replace("'", "''");
        }

        private bool execQuery()
        {
            try
            {
                // After success the connection stays open in conexionLista, because resultSet is
                // read from it later. Only a failure closes it here, and the caller then sees
                // false.
                conexionLista = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
                resultSet = conexionLista.ejecutaQueryEmpresa(query);
                return true;
            }
            catch (Exception)
            {
                if (conexionLista != null) conexionLista.cerrar();
                return false;
            }
        }

        protected bool execQueryLoginHE(string aUser, string aPass)
        {
            Conexion conexion = null;
            try
            {
                conexion = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
                resultSetLoginHE = conexion.ejecutaQueryEmpresa(String.Format(queryLoginHE, escapaSql(aUser), escapaSql(aPass)));
                // Unlike execQuery, this returns the connection to the pool right after the query,
                // before the caller reads resultSetLoginHE.
                conexion.cerrar();
                return true;
            }
            catch (Exception)
            {
                if (conexion != null) conexion.cerrar();
                return false;
            }
        }

        protected bool execQueryRegresaNivel(string aNivel, string aNombreEmpresa)
        {
            Conexion conexion = null;
            try
            {
                conexion = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
                resultSetRegresaNivel = conexion.ejecutaQueryEmpresa(String.Format(queryRegresaNivel, escapaSql(aNivel), escapaSql(aNombreEmpresa)));
                conexion.cerrar();
                return true;
            }
            catch (Exception)
            {
                if (conexion != null) conexion.cerrar();
                return false;
            }
        }

        protected bool execQueryRegresaNivelPerfil(string aNivel)
        {
            Conexion conexion = null;
            try
            {
                conexion = PoolConexiones.getConexion((string)sesion.get("stringConexion"));
                resultSetRegresaNivelPerfil = conexion.ejecutaQueryEmpresa(String.Format(queryRegresaNivelPerfil, escapaSql(aNivel)));
                conexion.cerrar();
                return true;
            }
            catch (Exception)
            {
                if (conexion != null) conexion.cerrar();
                return false;
            }
        }

        /// <summary>
        /// Returns 1 with the first row loaded, 0 when there are no rows, and -1 when the query
        /// fails. The earlier result set is closed first, and errors from that close are ignored;
        /// its connection goes back to the pool.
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
            // Without this step, execQuery would overwrite conexionLista and the earlier
            // connection would never be closed.
            if (conexionLista != null) conexionLista.cerrar();
            if (execQuery())
            {
                if (resultSet.next())
                {
                    getValores();
                    return 1;
                }
                // With no rows, the set and the connection are released at once, so a caller that
                // stops after 0 leaves nothing open.
                resultSet.close();
                conexionLista.cerrar();
            }
            else 
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Must follow a buscaPrimero that succeeded; at the end of the rows the set is closed, its
        /// connection goes back to the pool and 0 is returned.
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
                conexionLista.cerrar();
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

        /// <summary>
        /// Subclasses copy the current row of resultSet into their own fields. It is called only
        /// after next() has returned true.
        /// </summary>
        protected abstract void getValores();
    }
}
