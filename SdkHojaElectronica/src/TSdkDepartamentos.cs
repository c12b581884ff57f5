/*
 * Lists department descriptions from nom10003 and exposes the current one through a settable
 * property. getValores copies the row from resultSet. The explicit interface members forward to
 * the inherited search and session methods, using the caller's database.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("TSdkDepartamentos")]
    [Guid("8D210855-171E-46d5-B5BD-EA85CF05F471")]
    public class TSdkDepartamentos: TSdkListaGeneral, ISdkDepartamentos
    {
        private String gDescripcion;

        public TSdkDepartamentos() : base() 
        {
            // Only the description is selected; rows are ordered by iddepartamento, but the id
            // itself is not available.
            query = "SELECT descripcion FROM nom10003 ORDER BY iddepartamento";
        }

        /*******************************************************************/
        protected override void getValores()
        {
            if (resultSet != null)
            {
                try
                {
                    gDescripcion = resultSet.getString("descripcion");
                }
                catch (Exception e)
                {
                    // A failed read leaves an empty description rather than the previous row's
                    // value.
                    gDescripcion = "";
                }
            }
        }

        public String descripcion
        {
            get
            {
                return gDescripcion;
            }

            set
            {
                // Affects only this object's field, not the table.
                gDescripcion = value;
            }
        }

        int ISdkDepartamentos.buscaPrimero()
        {
            return( this.buscaPrimero() );
        }
        int ISdkDepartamentos.buscaSiguiente()
        {
            return (this.buscaSiguiente());
        }
        void ISdkDepartamentos.setSesion(String aBDD,String aServer, String aNombreUsuario, String aPassword)
        {
            this.setSesion(aBDD,aServer, aNombreUsuario, aPassword);
        }
    }
}
