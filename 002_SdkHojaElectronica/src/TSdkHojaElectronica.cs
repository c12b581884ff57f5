using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace SdkHojaElectronica
{
    /// <summary>
    /// COM class whose members a spreadsheet calls from its cells. In MODO_ANALISIS every read only
    /// registers its parameters in the session's BufferBD and answers empty; MODO_CALCULO then
    /// answers the same reads from one buffered query per statement variation. MODO_IGNORAR and
    /// MODO_CELDA read directly.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("AFB01D74-E145-4035-A96D-EF426602F0BE")]
    [ProgId("TSdkHojaElectronica")]
    public partial class TSdkHojaElectronica
    {
        //Variables privadas;
        public Sesion sesionActual;
        public Hashtable gBuffers;
        public enum modo { MODO_IGNORAR, MODO_ANALISIS, MODO_CALCULO, MODO_CELDA };
        public modo modoEjecucion = modo.MODO_IGNORAR;
        protected static bool bCalcularDependiente;

        //Sentencias pre compiladas.
        public SentenciaPreparada sqlNombreEmpleado;

        //Constructores
        public TSdkHojaElectronica()
        {
            gBuffers = new Hashtable();
            sesionActual = new Sesion();
            init();
        }

        /// <summary>
        /// A buffered statement takes its key parameters in IN (...) lists and names them with
        /// setIndices (each is also a column of its select); a parameter that changes the SQL
        /// itself goes in setCamposUnicos.
        /// </summary>
        public void init()
        {
            sqlNombreEmpleado = new SentenciaPreparada(
                "SELECT codigoempleado, nombrelargo FROM nom10001 WHERE codigoempleado IN (@codigoempleado)");
            sqlNombreEmpleado.setIndices(new string[] { "codigoempleado" });
            initSumas();
            initSalarios();
            initEscrituras();
        }

        partial void initSumas();
        partial void initSalarios();
        partial void initEscrituras();

        private static string escapaSql(string aValor)
        {
            return aValor == null ? null : aValor.Replace("'", "''");
        }

        /// <summary>
        /// A text value as a quoted SQL literal, the form in which the buffer gathers it into an
        /// IN (...) list.
        /// </summary>
        private static string literal(string aValor)
        {
            return "'" + escapaSql(aValor) + "'";
        }

        /// <summary>
        /// Lets a buffered read that found nothing fall back to a direct query.
        /// </summary>
        public static void calcularDependiente()
        {
            bCalcularDependiente = true;
        }

        /// <summary>
        /// Reads through the session's buffer when it has one and the mode is analysis or
        /// calculation; otherwise, or when the buffer holds no answer, queries directly.
        /// </summary>
        protected ResultSet ejecutaQueryBuffer(SentenciaPreparada aSentencia, Parametros aParams)
        {
            try
            {
                BufferBD buffer = (BufferBD)gBuffers[sesionActual];
                if (buffer != null && (modoEjecucion == modo.MODO_ANALISIS || modoEjecucion == modo.MODO_CALCULO))
                {
                    ResultSet rb = buffer.ejecutar(aSentencia, aParams);
                    if (buffer.getAnalisis() || rb != null)
                        return rb;
                }
                Conexion conexion = PoolConexiones.getConexion((string)sesionActual.get("stringConexion"));
                ResultSet r = conexion.ejecutaQueryEmpresa(aSentencia.getSQL(aParams));
                conexion.cerrar();
                return r;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                throw (new Exception("Error en la sentencia " + aSentencia.getIdentificador()));
            }
        }

        /// <summary>
        /// The column of the first row as text, or "" when there is no row or the read fails.
        /// </summary>
        protected string leeCadena(SentenciaPreparada aSentencia, Parametros aParams, string aColumna)
        {
            string valor = "";
            try
            {
                ResultSet r = ejecutaQueryBuffer(aSentencia, aParams);
                if (r != null && r.next())
                    valor = r.getString(aColumna);
                if (r != null)
                    r.close();
            }
            catch (Exception)
            {
                valor = "";
            }
            return valor;
        }

        /// <summary>
        /// The column of the first row as a number, or 0 when there is no row or it is not a number.
        /// </summary>
        protected double leeNumero(SentenciaPreparada aSentencia, Parametros aParams, string aColumna)
        {
            double valor;
            return double.TryParse(leeCadena(aSentencia, aParams, aColumna), out valor) ? valor : 0;
        }

        public void setSesion(Sesion aSesion)
        {
            sesionActual = aSesion;
            // A session is registered only once; the map value is null unless analysis mode is on.
            if (aSesion != null && gBuffers.ContainsKey(aSesion) == false)
            {
                if (modoEjecucion == modo.MODO_ANALISIS)
                {
                    gBuffers.Add(aSesion, new BufferBD(aSesion));
                    ((BufferBD)gBuffers[aSesion]).setAnalisis(true);
                }
                else
                {
                    gBuffers.Add(aSesion, null);
                }
            }
        }

        /// <summary>
        /// Leaving analysis for calculation fires the registered reads that remain and turns
        /// analysis off, so later reads are answered from the buffer.
        /// </summary>
        public void setModoEjecucion(modo aModoEjecucion)
        {
            BufferBD buffer = (BufferBD)gBuffers[sesionActual];
            if (buffer != null && modoEjecucion == modo.MODO_ANALISIS && aModoEjecucion == modo.MODO_CALCULO)
            {
                buffer.llenar();
                buffer.setAnalisis(false);
            }
            modoEjecucion = aModoEjecucion;
        }

        public void cerrar()
        {
            PoolConexiones.cerrarPools();
            gBuffers.Clear();
        }

        /// <summary>The employee's full name (nombrelargo).</summary>
        public string NOMBREEMPLEADO(string aCodigoEmpleado)
        {
            Parametros p = new Parametros();
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            return leeCadena(sqlNombreEmpleado, p, "nombrelargo");
        }
    }
}
