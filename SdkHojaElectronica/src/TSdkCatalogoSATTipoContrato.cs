/*
 * Reads the SAT contract-type catalog from SATCatTipoContrato, ordered by key, and exposes the
 * current row's key and description as read-only properties. getValores copies the row from
 * resultSet into the fields. The explicit interface members forward to the inherited search and
 * session methods.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("TSdkCatalogoSATTipoContrato")]
    [Guid("1CBE5CB0-B96E-41BC-9B50-5211AB864A8F")]
    public class TSdkCatalogoSATTipoContrato: TSdkListaGeneral, ISdkCatalogoSATTipoContrato
    {
        private String claveTipoContrato;
        private String descripcion;
        public TSdkCatalogoSATTipoContrato() : base() 
        {
            query = "SELECT claveTipoContrato, descripcion FROM SATCatTipoContrato ORDER BY claveTipoContrato";
        }

        /*******************************************************************/
        protected override void getValores()
        {
            // Without a result set, the previous row's values stay in place.
            if (resultSet != null)
            {
                try
                {
                    descripcion = resultSet.getString("descripcion");
                    claveTipoContrato = resultSet.getString("claveTipoContrato");

                }
                catch (Exception e)
                {
                    // A failed read of either column clears both fields, so a partly read row is
                    // never exposed.
                    descripcion = "";
                    claveTipoContrato = "";
                }
            }
        }

        public String nombreTipoContrato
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
                return claveTipoContrato;
            }
        }

        int ISdkCatalogoSATTipoContrato.buscaPrimero()
        {
            return (this.buscaPrimero());
        }
        int ISdkCatalogoSATTipoContrato.buscaSiguiente()
        {
            return (this.buscaSiguiente());
        }
        void ISdkCatalogoSATTipoContrato.setSesion(String aServer, String aNombreUsuario, String aPassword)
        {
            // Always targets the "nomGenerales" database, because this interface member takes no
            // database name.
            this.setSesion("nomGenerales", aServer, aNombreUsuario, aPassword);
        }
    }
}
