/*
 * Exposes the rows of table nom10022 to COM callers as a forward-only list. The query set in the
 * constructor runs through the cursor of TSdkListaGeneral. After each row that buscaPrimero or
 * buscaSiguiente loads, getValores copies its columns into the private fields that the public
 * properties read and write.
 */
using System;
using System.Runtime.InteropServices;


namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C84AAFA7-5491-4a9e-890A-9D8810F20DC8")]
    [ProgId("TSdkConceptosIncidencias")]
    public class TSdkIncidencias: TSdkListaGeneral, ISdkIncidencias
    {
    //PUBLICAS

        //Nombre de los métodos existentes

        public string nombreincidencia
        {
            get { return descripcion; }
            set { descripcion = value; }
        }
        public string id
        {
            get { return idtipoincidencia; }
            set { idtipoincidencia = value; }
        }
        public string gtipoincidencia
        {
            get { return tipoincidencia; }
            set { tipoincidencia = value; }
        }
        
        //PRIVADAS

        private string descripcion;
        private string idtipoincidencia;
        private string tipoincidencia;

        //Constructores
        public TSdkIncidencias()
        {
            // mnemonico is aliased to descripcion, so both the ORDER BY and getValores use that
            // alias and not the column name.
            query = "SELECT idtipoincidencia,mnemonico as descripcion,tipoincidencia FROM nom10022 ORDER BY descripcion";
        }

        /// <summary>
        /// Runs only after the base class has moved to a row. A missing column sends it to the
        /// catch, which blanks the description and the id.
        /// </summary>
        protected override void getValores()
        {
            if (resultSet != null)
            {
                try
                {
                    descripcion = resultSet.getString("descripcion");
                    idtipoincidencia = resultSet.getString("idtipoincidencia");
                    tipoincidencia = resultSet.getString("tipoincidencia");
                }
                catch (Exception)
                {
                    descripcion = "";
                    idtipoincidencia = "";
                }
            }
        }

        //Métodos obligatorios para manejar la clase
        int ISdkIncidencias.buscaPrimero()
        {
            // These explicit implementations forward the COM interface calls to the protected base
            // methods, which callers could not reach otherwise.
            return buscaPrimero();
        }

        int ISdkIncidencias.buscaSiguiente()
        {
            return buscaSiguiente();
        }

        void ISdkIncidencias.setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword)
        {
            setSesion(aBDD, aServer, aNombreUsuario, aPassword);
        }

}

}
