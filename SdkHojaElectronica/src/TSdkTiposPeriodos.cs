/*
 * Lists the id and name of each row of nom10023 to COM callers through the cursor of
 * TSdkListaGeneral, ordered by name. getValores copies each loaded row into the fields behind
 * tipoperiodo and id.
 */
using System;
using System.Runtime.InteropServices;


namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BC636CFD-DFD0-4162-B756-CB28C8763FC4")]
    [ProgId("TSdkTiposPeriodos")]
    public class TSdkTiposPeriodos: TSdkListaGeneral, ISdkTiposPeriodos
    {
    //PUBLICAS

        //Nombre de los métodos existentes

        public string tipoperiodo
        {
            get { return nombretipoperiodo; }
            set { nombretipoperiodo = value; }
        }
        public string id
        {
            get { return idtipoperiodo; }
            set { idtipoperiodo = value; }
        }
        
        //PRIVADAS

        private string nombretipoperiodo;
        private string idtipoperiodo;

        //Constructores
        public TSdkTiposPeriodos()
        {
            // idtipoperiodo is read with getString, so callers receive it as text.
            query = "SELECT idtipoperiodo,nombretipoperiodo FROM nom10023 ORDER BY nombretipoperiodo";
        }

        /// <summary>
        /// Called after each successful next(). A failed read sends it to the catch, which empties
        /// nombretipoperiodo.
        /// </summary>
        protected override void getValores()
        {
            if (resultSet != null)
            {
                try
                {
                    nombretipoperiodo = resultSet.getString("nombretipoperiodo");
                    idtipoperiodo = resultSet.getString("idtipoperiodo");
                }
                catch (Exception)
                {
                    nombretipoperiodo = "";
                }
            }
        }

        //Métodos obligatorios para manejar la clase
        int ISdkTiposPeriodos.buscaPrimero()
        {
            // These explicit implementations route the COM interface calls to the protected base
            // methods of the same names.
            return buscaPrimero();
        }

        int ISdkTiposPeriodos.buscaSiguiente()
        {
            return buscaSiguiente();
        }

        void ISdkTiposPeriodos.setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword)
        {
            setSesion(aBDD, aServer, aNombreUsuario, aPassword);
        }

}

}
