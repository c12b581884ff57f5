/*
 * Lists employees from nom10001 with their pay-period type, department and employer IMSS
 * registration joined in, and exposes selected columns of the current row through settable
 * properties. getValores copies each column from resultSet into its own field inside a separate
 * try. A column that cannot be read therefore falls back to 0 or an empty string without affecting
 * the others. The explicit interface members forward to the inherited search and session methods.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("TSdkEmpleados")]
    [Guid("3A17B931-5539-43b7-BFFE-4EB2B89BEB0F")]
    public class TSdkEmpleados: TSdkListaGeneral, ISdkEmpleados
    {
        /// <summary>
        /// Set from idempleado; 0 means the column was missing or was not a whole number.
        /// </summary>
        private int gId;
        private String gDepartamento;
        private String gTipoPeriodo;
        private String gRegistroIMSS;
        private String gEstado;
        private String gFechaBaja;
        private String gCodigo;

        public TSdkEmpleados() : base() 
        {
            // The left joins keep employees who lack a period type, department or registration.
            // CONVERT style 112 renders fechabaja as yyyymmdd text, aliased as fechabajaF. The
            // columns idempleado, estadoempleado and codigoempleado come from e.*, and rows are
            // ordered by employee code.
            query = "select tp.nombretipoperiodo, d.descripcion departamento, rp.cregistroimss, convert(varchar(10),e.fechabaja,112) as fechabajaF, e.* from nom10001 e left join nom10023 tp on e.idtipoperiodo = tp.idtipoperiodo left join nom10003 d on e.iddepartamento = d.iddepartamento left join nom10035 rp on e.cidregistropatronal = rp.cidregistropatronal order by codigoempleado";
        }
        /*******************************************************************/
        protected override void getValores()
        {
            // If resultSet is null, every field keeps its value from the previous row.
            if (resultSet != null)
            {
                try
                {
                    // Int32.Parse throws on null, empty or non-numeric text and on values outside
                    // the int range; the catch turns each of these into 0.
                    gId = Int32.Parse(resultSet.getString("idempleado"));
                }
                catch (Exception e)
                {
                    gId = 0;
                }

                try
                {
                    // Reads the alias departamento, which is the description joined from nom10003.
                    gDepartamento = resultSet.getString("departamento");
                }
                catch (Exception e)
                {
                    gDepartamento = "";
                }

                try
                {
                    gTipoPeriodo = resultSet.getString("nombretipoperiodo");
                }
                catch (Exception e)
                {
                    gTipoPeriodo = "";
                }

                try
                {
                    gRegistroIMSS = resultSet.getString("cregistroimss");
                }
                catch (Exception e)
                {
                    gRegistroIMSS = "";
                }

                try
                {
                    gEstado = resultSet.getString("estadoempleado");
                }
                catch (Exception e)
                {
                    gEstado = "";
                }

                try
                {
                    // Holds the yyyymmdd text produced by the query, not a date object.
                    gFechaBaja = resultSet.getString("fechabajaF");
                }
                catch (Exception e)
                {
                    gFechaBaja = "";
                }

                try
                {
                    gCodigo = resultSet.getString("codigoempleado");
                }
                catch (Exception e)
                {
                    gCodigo = "";
                }
            }
        }

        public int id
        {
            get
            {
                return gId;
            }
            set
            {
                // The setters only change the cached field; nothing is written back, and the next
                // getValores call replaces the value.
                gId = value;
            }
        }

        public String departamento
        {
            get
            {
                return gDepartamento;
            }
            set
            {
                gDepartamento = value;
            }
        }

        public String tipoperiodo
        {
            get
            {
                return gTipoPeriodo;
            }
            set
            {
                gTipoPeriodo = value;
            }
        }

        public String registroIMSS
        {
            get
            {
                return gRegistroIMSS;
            }
            set
            {
                gRegistroIMSS = value;
            }
        }
        public String estado
        {
            get
            {
                return gEstado;
            }
            set
            {
                gEstado = value;
            }
        }
        public String fechabaja
        {
            get
            {
                return gFechaBaja;
            }
            set
            {
                gFechaBaja = value;
            }
        }
        public String codigo
        {
            get
            {
                return gCodigo;
            }
            set
            {
                gCodigo = value;
            }
        }
        int ISdkEmpleados.buscaPrimero()
        {
            return (this.buscaPrimero());
        }
        int ISdkEmpleados.buscaSiguiente()
        {
            return (this.buscaSiguiente());
        }
        void ISdkEmpleados.setSesion(String aBDD, String aServer, String aNombreUsuario, String aPassword)
        {
            // Passes the caller's database name through, as the department and concept lists do.
            this.setSesion(aBDD, aServer, aNombreUsuario, aPassword);
        }
    }
}
