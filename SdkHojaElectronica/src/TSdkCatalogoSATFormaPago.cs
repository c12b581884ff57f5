/*
 * Reads the SAT payment-form catalog from SATCatFormasPago, ordered by key, and exposes the
 * current row's key and description as read-only properties. getValores copies the row from
 * resultSet into the two fields. The explicit interface members forward to the inherited search
 * and session methods.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("TSdkCatalogoSATFormaPago")]
    [Guid("29D25C9D-C719-4677-9AC2-B4EB64B1E35D")]
    public class TSdkCatalogoSATFormaPago: TSdkListaGeneral, ISdkCatalogoSATFormaPago
    {
        private String claveFormaPago;
        private String descripcion;
        public TSdkCatalogoSATFormaPago() : base() 
        {
            query = "SELECT claveFormaPago, descripcion FROM SATCatFormasPago ORDER BY claveFormaPago";
        }

        /*******************************************************************/
        protected override void getValores()
        {
            // With no result set, the fields keep their previous values.
            if (resultSet != null)
            {
                try
                {
                    descripcion = resultSet.getString("descripcion");
                    claveFormaPago = resultSet.getString("claveFormaPago");
                }
                catch (Exception e)
                {
                    // If either column read fails, both fields are cleared, including a value that
                    // was already read.
                    descripcion = "";
                    claveFormaPago = "";
                }
            }
        }

        public String nombreFormaPago
        {
            get
            {
                return descripcion;
            }
        }

        public String clave
        {
            get
            {
                return claveFormaPago;
            }
        }

        int ISdkCatalogoSATFormaPago.buscaPrimero()
        {
            return (this.buscaPrimero());
        }
        int ISdkCatalogoSATFormaPago.buscaSiguiente()
        {
            return (this.buscaSiguiente());
        }
        void ISdkCatalogoSATFormaPago.setSesion(String aServer, String aNombreUsuario, String aPassword)
        {
            // The database name is fixed to "nomGenerales", so callers give only the server and
            // credentials.
            this.setSesion("nomGenerales", aServer, aNombreUsuario, aPassword);
        }
    }
}
