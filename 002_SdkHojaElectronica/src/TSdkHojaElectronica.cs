using System;
using System.IO;
using System.Globalization;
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
        public SentenciaPreparada sqlDatoEmpleado;
        public SentenciaPreparada sqlFechaEmpleado;
        public SentenciaPreparada sqlDatoEmpleadoPeriodo;
        public SentenciaPreparada sqlFechaEmpleadoPeriodo;
        public SentenciaPreparada sqlFechaEmpPeriodo;
        public SentenciaPreparada sqlDatoPeriodo;
        public SentenciaPreparada sqlPeriodoActual;
        public SentenciaPreparada sqlFechaPeriodo;
        public SentenciaPreparada sqlDatoEmpresa;
        public SentenciaPreparada sqlNombreConc;
        public SentenciaPreparada sqlFotoEmpleado;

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

            sqlDatoEmpleado = new SentenciaPreparada(
                "SELECT codigoempleado, @campo AS valor FROM nom10001 WHERE codigoempleado IN (@codigoempleado)");
            sqlDatoEmpleado.setIndices(new string[] { "codigoempleado" });

            sqlFechaEmpleado = new SentenciaPreparada(
                "SELECT codigoempleado, CONVERT(varchar(10), @campo, 103) AS valor FROM nom10001 WHERE codigoempleado IN (@codigoempleado)");
            sqlFechaEmpleado.setIndices(new string[] { "codigoempleado" });

            sqlDatoEmpleadoPeriodo = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, p.idtipoperiodo AS idtipoperiodo, p.ejercicio AS ejercicio," +
                " p.numeroperiodo AS numeroperiodo, ep.@campo AS valor" +
                " FROM nom10034 ep JOIN nom10001 e ON e.idempleado = ep.idempleado JOIN nom10002 p ON p.idperiodo = ep.cidperiodo" +
                " WHERE e.codigoempleado IN (@codigoempleado) AND p.idtipoperiodo IN (@idtipoperiodo)" +
                " AND p.ejercicio IN (@ejercicio) AND p.numeroperiodo IN (@numeroperiodo)");
            sqlDatoEmpleadoPeriodo.setIndices(new string[] { "codigoempleado", "idtipoperiodo", "ejercicio", "numeroperiodo" });

            sqlFechaEmpleadoPeriodo = new SentenciaPreparada(
                "SELECT idempleado, cidperiodo, CONVERT(varchar(10), @campo, 103) AS valor FROM nom10034" +
                " WHERE idempleado IN (@idempleado) AND cidperiodo IN (@cidperiodo)");
            sqlFechaEmpleadoPeriodo.setIndices(new string[] { "idempleado", "cidperiodo" });

            sqlFechaEmpPeriodo = new SentenciaPreparada(
                "SELECT ep.idempleado AS idempleado, p.idtipoperiodo AS idtipoperiodo, CONVERT(varchar(10), MAX(p.fechafin), 103) AS valor" +
                " FROM nom10034 ep JOIN nom10002 p ON p.idperiodo = ep.cidperiodo" +
                " WHERE ep.idempleado IN (@idempleado) AND p.idtipoperiodo IN (@idtipoperiodo) GROUP BY ep.idempleado, p.idtipoperiodo");
            sqlFechaEmpPeriodo.setIndices(new string[] { "idempleado", "idtipoperiodo" });

            sqlDatoPeriodo = new SentenciaPreparada(
                "SELECT idtipoperiodo, ejercicio, numeroperiodo, @campo AS valor FROM nom10002" +
                " WHERE idtipoperiodo IN (@idtipoperiodo) AND ejercicio IN (@ejercicio) AND numeroperiodo IN (@numeroperiodo)");
            sqlDatoPeriodo.setIndices(new string[] { "idtipoperiodo", "ejercicio", "numeroperiodo" });

            sqlPeriodoActual = new SentenciaPreparada(
                "SELECT tp.idtipoperiodo AS idtipoperiodo, p.@campo AS valor FROM nom10023 tp" +
                " JOIN nom10002 p ON p.idtipoperiodo = tp.idtipoperiodo AND p.ejercicio = tp.ejercicio AND p.numeroperiodo = tp.periodotrabajo" +
                " WHERE tp.idtipoperiodo IN (@idtipoperiodo)");
            sqlPeriodoActual.setIndices(new string[] { "idtipoperiodo" });

            sqlFechaPeriodo = new SentenciaPreparada(
                "SELECT idtipoperiodo, ejercicio, numeroperiodo, CONVERT(varchar(10), @campo, 103) AS valor FROM nom10002" +
                " WHERE idtipoperiodo IN (@idtipoperiodo) AND ejercicio IN (@ejercicio) AND numeroperiodo IN (@numeroperiodo)");
            sqlFechaPeriodo.setIndices(new string[] { "idtipoperiodo", "ejercicio", "numeroperiodo" });

            sqlDatoEmpresa = new SentenciaPreparada(
                "SELECT rutaempresa, @campo AS valor FROM nomGenerales..nom10000 WHERE rutaempresa IN (@rutaempresa)");
            sqlDatoEmpresa.setIndices(new string[] { "rutaempresa" });

            sqlNombreConc = new SentenciaPreparada(
                "SELECT numeroconcepto, tipoconcepto, descripcion FROM nom10004" +
                " WHERE numeroconcepto IN (@numeroconcepto) AND tipoconcepto IN (@tipoconcepto)");
            sqlNombreConc.setIndices(new string[] { "numeroconcepto", "tipoconcepto" });

            // ResultSetImpl.getBytes reads the photo from column index 1 and its size from "tamano".
            sqlFotoEmpleado = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, f.foto AS foto, f.tamano AS tamano" +
                " FROM nom10077 f JOIN nom10001 e ON e.idempleado = f.idempleado WHERE e.codigoempleado IN (@codigoempleado)");
            sqlFotoEmpleado.setIndices(new string[] { "codigoempleado" });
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
            // Entering analysis again starts a fresh buffer for the session already set.
            if (aModoEjecucion == modo.MODO_ANALISIS && modoEjecucion != modo.MODO_ANALISIS && gBuffers.ContainsKey(sesionActual))
            {
                gBuffers[sesionActual] = new BufferBD(sesionActual);
                ((BufferBD)gBuffers[sesionActual]).setAnalisis(true);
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

        /// <summary>The employee's status (estadoempleado).</summary>
        public string ESTADOEMPL(string codigoempleado)
        {
            return DATOEMPLEADO(codigoempleado, "estadoempleado");
        }

        /// <summary>The employee's IMSS contribution base (basecotizacionimss).</summary>
        public string BASECOTIZACION(string codigoempleado)
        {
            return DATOEMPLEADO(codigoempleado, "basecotizacionimss");
        }

        /// <summary>The employee's date column aCampo (fechaalta, fechabaja, fechareingreso) as dd/MM/yyyy.</summary>
        public string FECHAALTABAJAREING(string codigoempleado, string aCampo)
        {
            Parametros p = new Parametros();
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("codigoempleado", literal(codigoempleado));
            return leeCadena(sqlFechaEmpleado, p, "valor");
        }

        /// <summary>The column aCampo of the employee (nom10001).</summary>
        public string DATOEMPLEADO(string codigoempleado, string aCampo)
        {
            Parametros p = new Parametros();
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("codigoempleado", literal(codigoempleado));
            return leeCadena(sqlDatoEmpleado, p, "valor");
        }

        /// <summary>The column aCampo of the employee (nom10001).</summary>
        public string DatoEmpleado2(string aCampo, string aCodigoEmpleado)
        {
            return DATOEMPLEADO(aCodigoEmpleado, aCampo);
        }

        /// <summary>The column aCampo of the employee's row (nom10034) for the period of type aTipoPeriodo (its id), year and number.</summary>
        public string DATOEMPLEADOPERIODO(string aCodigoEmpleado, string aTipoPeriodo, short aEjercicio, short aNumPeriodo, string aCampo)
        {
            Parametros p = new Parametros();
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("idtipoperiodo", literal(aTipoPeriodo));
            p.setParametro("ejercicio", aEjercicio);
            p.setParametro("numeroperiodo", aNumPeriodo);
            return leeCadena(sqlDatoEmpleadoPeriodo, p, "valor");
        }

        /// <summary>The date column aFecha of the employee's row (nom10034) for period cIdPeriodo, as dd/MM/yyyy.</summary>
        public string DatoEmpleadoPeriodo2(string aIdEmpleado, string cIdPeriodo, string aFecha)
        {
            Parametros p = new Parametros();
            p.setParametro("campo", new Cadena(aFecha));
            p.setParametro("idempleado", literal(aIdEmpleado));
            p.setParametro("cidperiodo", literal(cIdPeriodo));
            return leeCadena(sqlFechaEmpleadoPeriodo, p, "valor");
        }

        /// <summary>End date of the last period of type aIdtipoperiodo in which the employee has a row (nom10034), as a spreadsheet date.</summary>
        public double FechaEmpPeriodo(string aIdEmpleado, string aIdtipoperiodo)
        {
            Parametros p = new Parametros();
            p.setParametro("idempleado", literal(aIdEmpleado));
            p.setParametro("idtipoperiodo", literal(aIdtipoperiodo));
            return fechaSerial(leeCadena(sqlFechaEmpPeriodo, p, "valor"));
        }

        /// <summary>The column aNumCampo of the period of type aPeriodo (its id), year and number.</summary>
        public string DATOPERIODO(string aPeriodo, short aEjercicio, short aNumPeriodo, string aNumCampo)
        {
            return datoPeriodo(aPeriodo, aEjercicio, aNumPeriodo, aNumCampo);
        }

        /// <summary>The id (idperiodo) of the period of type aTipoPeriodo (its id), year and number.</summary>
        public string buscaPeriodo(string aTipoPeriodo, string aEjercicio, string aNumeroPeriodo)
        {
            return datoPeriodo(aTipoPeriodo, literal(aEjercicio), literal(aNumeroPeriodo), "idperiodo");
        }

        private string datoPeriodo(string aTipoPeriodo, object aEjercicio, object aNumeroPeriodo, string aCampo)
        {
            Parametros p = new Parametros();
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("idtipoperiodo", literal(aTipoPeriodo));
            p.setParametro("ejercicio", aEjercicio);
            p.setParametro("numeroperiodo", aNumeroPeriodo);
            return leeCadena(sqlDatoPeriodo, p, "valor");
        }

        /// <summary>The column aCampo of the current period (periodotrabajo of ejercicio) of period type aTipoPeriodo.</summary>
        public string buscaPeriodoActual(string aCampo, int aTipoPeriodo)
        {
            Parametros p = new Parametros();
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("idtipoperiodo", aTipoPeriodo);
            return leeCadena(sqlPeriodoActual, p, "valor");
        }

        /// <summary>The period's date column aCampo (fechainicio, fechafin) as a spreadsheet date.</summary>
        public double FechaPeriodo(string aCampo, string aEjercicio, string aNumeroperiodo, string aIdtipoperiodo)
        {
            return fechaSerial(BuscaFechaPeriodo(aEjercicio, aNumeroperiodo, aIdtipoperiodo, aCampo));
        }

        /// <summary>The period's date column aCampo (fechainicio, fechafin) as dd/MM/yyyy.</summary>
        public string BuscaFechaPeriodo(string aEjercicio, string aNumeroPeriodo, string aIdTipoPeriodo, string aCampo)
        {
            Parametros p = new Parametros();
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("idtipoperiodo", literal(aIdTipoPeriodo));
            p.setParametro("ejercicio", literal(aEjercicio));
            p.setParametro("numeroperiodo", literal(aNumeroPeriodo));
            return leeCadena(sqlFechaPeriodo, p, "valor");
        }

        /// <summary>
        /// A dd/MM/yyyy date as the serial number a spreadsheet keeps for it, or 0 when there is none.
        /// </summary>
        private static double fechaSerial(string aFecha)
        {
            DateTime fecha;
            return DateTime.TryParseExact(aFecha, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha) ? fecha.ToOADate() : 0;
        }

        /// <summary>The column aCampo of the session's company (nomGenerales nom10000, by rutaempresa).</summary>
        public string DatoEmpresa(string aCampo)
        {
            Parametros p = new Parametros();
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("rutaempresa", literal(sesionActual.bdd));
            return leeCadena(sqlDatoEmpresa, p, "valor");
        }

        /// <summary>The name (descripcion) of the concept by number and type.</summary>
        public string NombreConc(int aNumeroConcepto, string aTipoConcepto)
        {
            Parametros p = new Parametros();
            p.setParametro("numeroconcepto", aNumeroConcepto);
            p.setParametro("tipoconcepto", literal(aTipoConcepto));
            return leeCadena(sqlNombreConc, p, "descripcion");
        }

        /// <summary>Writes the employee's photo to a file in temp_path and answers its path; "" when there is none.</summary>
        public string Foto_Empleado(string aCodigoEmpleado, string temp_path)
        {
            Parametros p = new Parametros();
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            string ruta = "";
            try
            {
                ResultSet r = ejecutaQueryBuffer(sqlFotoEmpleado, p);
                byte[] foto = (r != null && r.next()) ? r.getBytes("foto") : null;
                if (r != null)
                    r.close();
                if (foto != null)
                {
                    ruta = Path.Combine(temp_path, aCodigoEmpleado + ".jpg");
                    File.WriteAllBytes(ruta, foto);
                }
            }
            catch (Exception)
            {
                ruta = "";
            }
            return ruta;
        }
    }
}
