/*
 * Lists the cregistroimss values of nom10035 to COM callers through the cursor of
 * TSdkListaGeneral, in cidregistropatronal order. getValores copies each loaded row into the field
 * behind registroimss.
 */
using System;
using System.Runtime.InteropServices;


namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("EE37E8CF-F003-4fdf-A0E9-D7A4595DB72C")]
    [ProgId("TSdkRegistrosPatronales")]
    public class TSdkRegistrosPatronales: TSdkListaGeneral, ISdkRegistrosPatronales
    {
    //PUBLICAS

        //Nombre de los métodos existentes

        public string registroimss
        {
            get { return cregistroimss; }
            set { cregistroimss = value; }
        }
        
        //PRIVADAS

        private string cregistroimss;

        //Constructores
        public TSdkRegistrosPatronales()
        {
            // Rows are ordered by cidregistropatronal, a column that is not selected, so the list
            // follows that id and not the text it shows.
            query = "SELECT cregistroimss FROM nom10035 ORDER BY cidregistropatronal";
        }

        /// <summary>
        /// Runs after each row the base class loads. A failed read leaves cregistroimss empty.
        /// </summary>
        protected override void getValores()
        {
            if (resultSet != null)
            {
                try
                {
                    cregistroimss = resultSet.getString("cregistroimss");
                }
                catch (Exception)
                {
                    cregistroimss = "";
                }
            }
        }

        //Métodos obligatorios para manejar la clase
        int ISdkRegistrosPatronales.buscaPrimero()
        {
            // Forwards the COM call to the protected base method.
            return buscaPrimero();
        }

        int ISdkRegistrosPatronales.buscaSiguiente()
        {
            return buscaSiguiente();
        }

        void ISdkRegistrosPatronales.setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword)
        {
            setSesion(aBDD, aServer, aNombreUsuario, aPassword);
        }

}

}
