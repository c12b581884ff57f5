/*
 * Lists the SAT state catalog rows from SATCatEntidadFederativa, optionally filtered by country
 * key, and exposes the current row through read-only properties. The query text is built in the
 * constructor and rebuilt whenever the country key is set. getValores copies the current resultSet
 * row into the fields. The explicit interface members forward to the inherited search and session
 * methods, with the database fixed to "nomGenerales".
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("TSdkCatalogoSATEntidadFederativa")]
    [Guid("D227A4CC-287F-48F3-BCB5-85FA8FC413E9")]
    public class TSdkCatalogoSATEntidadFederativa: TSdkListaGeneral, ISdkCatalogoSATEntidadFederativa
    {
        private String claveEstado;
        private String descripcion;

        /// <summary>
        /// Serves both as the LIKE filter and as the current row's country; "%" matches every
        /// country.
        /// </summary>
        private String clavePais = "%";
        private String ObtenQuery()
        {
            // Single quotes are doubled, so a key like O'X becomes 'O''X' inside the SQL literal.
            return String.Format("SELECT claveEstado, clavePais, descripcion FROM SATCatEntidadFederativa WHERE clavePais LIKE '{0}' ORDER BY claveEstado", clavePais == null ? clavePais : clavePais.Replace("'", "''"));
        }

        public TSdkCatalogoSATEntidadFederativa() : base() 
        {
            query = ObtenQuery();
        }

        /*******************************************************************/
        protected override void getValores()
        {
            if (resultSet != null)
            {
                try
                {
                    descripcion = resultSet.getString("descripcion");
                    claveEstado = resultSet.getString("claveEstado");
                    // This also overwrites the filter value, but the stored query text is not
                    // rebuilt here.
                    clavePais = resultSet.getString("clavePais");
                }
                catch (Exception e)
                {
                    descripcion = "";
                    claveEstado = "";
                    // Resetting to "%" makes clavePaisEntidadFederativa report an empty key.
                    clavePais = "%";
                }
            }
        }


        public String nombreEntidadFederativa
        {
            get
            {
                return descripcion;
            }
        }

        public String claveEntidadFederativa
        {
            get
            {
                return claveEstado;
            }
        }

        public String clavePaisEntidadFederativa
        {
            get
            {
                return clavePais == "%" ? "" : clavePais;
            }
            set
            {
                // Example: " MEX " becomes "MEX" and restricts the query to that country; a blank
                // value becomes "%", so the next query returns all states.
                value = value.Trim();
                if (value != "")
                    clavePais = value;
                else
                    clavePais = "%";

                query = ObtenQuery();
            }
        }

        int ISdkCatalogoSATEntidadFederativa.buscaPrimero()
        {
            return (this.buscaPrimero());
        }
        int ISdkCatalogoSATEntidadFederativa.buscaSiguiente()
        {
            return (this.buscaSiguiente());
        }
        void ISdkCatalogoSATEntidadFederativa.setSesion(String aServer, String aNombreUsuario, String aPassword)
        {
            this.setSesion("nomGenerales", aServer, aNombreUsuario, aPassword);
        }
    }
}
