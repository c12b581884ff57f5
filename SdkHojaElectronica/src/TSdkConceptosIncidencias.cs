/*
 * Lists concepts from table nom10004, sorted by description, and exposes the current row's id and
 * description. getValores copies the row from resultSet into the fields, and the properties can
 * also be set directly. The explicit interface members forward to the inherited search and session
 * methods, using a database chosen by the caller.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("TSdkConceptosIncidencias")]
    [Guid("7F5F1405-CF62-44c9-815C-D030B4D2DB82")]
    public class TSdkConceptosIncidencias : TSdkListaGeneral, ISdkConceptosIncidencias
    {
        private String descripcion;
        private String idconcepto;

        public TSdkConceptosIncidencias() : base() 
        {
            // Rows are sorted by description rather than by id, so they arrive in alphabetical
            // order.
            query = "SELECT idconcepto,descripcion FROM nom10004 ORDER BY descripcion";
        }

        /*******************************************************************/
        protected override void getValores()
        {
            if (resultSet != null)
            {
                try
                {
                    descripcion = resultSet.getString("descripcion");
                    idconcepto = resultSet.getString("idconcepto");
                }
                catch (Exception e)
                {
                    // A failure on either column clears both fields.
                    descripcion = "";
                    idconcepto = "";
                }
            }
        }

        public String nombreconcepto
        {
            get
            {
                return descripcion;
            }
            set
            {
                // Only the cached value changes; the next getValores call overwrites it.
                descripcion = value;
            }
        }

        public String id
        {
            get
            {
                return idconcepto;
            }
            set
            {
                idconcepto = value;
            }
        }

        int ISdkConceptosIncidencias.buscaPrimero()
        {
            return (this.buscaPrimero());
        }
        int ISdkConceptosIncidencias.buscaSiguiente()
        {
            return (this.buscaSiguiente());
        }
        void ISdkConceptosIncidencias.setSesion(String aBDD, String aServer, String aNombreUsuario, String aPassword)
        {
            // Unlike the SAT catalogs, this takes the database name from the caller.
            this.setSesion(aBDD, aServer, aNombreUsuario, aPassword);
        }
    }
}
