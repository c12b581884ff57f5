using System;
using Newtonsoft.Json;
using System.Collections;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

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
    public class TSdkHojaElectronica : ISdkHojaElectronica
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

        // Sums of movements, accumulators, days and incidences. Closed periods live in the history tables,
        // the open one in the current tables. The *CTP forms take dd/MM/yyyy dates and two SQL fragments of
        // the caller: aJoin... follows "JOIN nom10002 p" (periods), e.g. "JOIN nom10023 tp ON tp.idtipoperiodo
        // = p.idtipoperiodo", and aFiltro... is an AND condition, e.g. "AND tp.nombretipoperiodo = 'Semanal'";
        // either may be "".
        public SentenciaPreparada sqlMovimiento;
        public SentenciaPreparada sqlImporteMovimiento;
        public SentenciaPreparada sqlMovimientoTipoPer;
        public SentenciaPreparada sqlImporteMovimientoCTP;
        public SentenciaPreparada sqlMovimientoTipoPerCTP;
        public SentenciaPreparada sqlAcumulado;
        public SentenciaPreparada sqlAcumuladoPeriodo;
        public SentenciaPreparada sqlAcumuladoPeriodoCTP;
        public SentenciaPreparada sqlCalculaDias;
        public SentenciaPreparada sqlDiasHistorico;
        public SentenciaPreparada sqlCalculaDiasCTP;
        public SentenciaPreparada sqlIncidencia;
        public SentenciaPreparada sqlBuscaIncidencias;
        public SentenciaPreparada sqlIncidenciaCTP;

        private const string MOVS = "(SELECT * FROM nom10007 UNION ALL SELECT * FROM nom10008) m JOIN nom10001 e ON e.idempleado = m.idempleado " +
            "JOIN nom10004 c ON c.idconcepto = m.idconcepto JOIN nom10002 p ON p.idperiodo = m.idperiodo ";
        private const string CONC = "c.numeroconcepto IN (@numeroconcepto) AND c.tipoconcepto IN (@tipoconcepto) ";
        private const string ACUMS = "(SELECT * FROM nom10012 UNION ALL SELECT * FROM nom10013) a JOIN nom10001 e ON e.idempleado = a.idempleado " +
            "JOIN nom10011 t ON t.idtipoacumulado = a.idtipoacumulado JOIN nom10002 p ON p.idperiodo = a.idperiodo ";
        private const string DIAS = " d JOIN nom10001 e ON e.idempleado = d.idempleado JOIN nom10002 p ON p.idperiodo = d.idperiodo ";
        private const string INCS = "(SELECT idempleado, idperiodo, idtipoincidencia, fecha, valor FROM nom10009 UNION ALL " +
            "SELECT idempleado, idperiodo, idtipoincidencia, fecha, valor FROM nom10010) i JOIN nom10001 e ON e.idempleado = i.idempleado " +
            "JOIN nom10022 t ON t.idtipoincidencia = i.idtipoincidencia JOIN nom10002 p ON p.idperiodo = i.idperiodo ";
        private const string PERIODOS = "AND p.ejercicio = @ejercicio AND p.numeroperiodo BETWEEN @periodoinicial AND @periodofinal ";
        private const string FECHAS = "AND p.fechainicio >= @fechainicio AND p.fechafin <= @fechafin @filtrotipoperiodo ";

        //Sentencias pre compiladas de salarios y movimientos IMSS.
        public SentenciaPreparada sqlSalarioEmpleado;
        public SentenciaPreparada sqlSalarioVigente;
        public SentenciaPreparada sqlSalarioVigenteFecha;
        public SentenciaPreparada sqlSalarioMinimo;
        public SentenciaPreparada sqlMovimientoIMSS;

        //Sentencias pre compiladas de movimientos, incidencias, vacaciones y domicilios.
        public SentenciaPreparada sqlExisteConcepto;
        public SentenciaPreparada sqlTipoConcepto;
        public SentenciaPreparada sqlActualizaMovimiento;
        public SentenciaPreparada sqlInsertaMovimiento;
        public SentenciaPreparada sqlFechasMovimientos;
        public SentenciaPreparada sqlReciboConMovimientos;
        public SentenciaPreparada sqlEstadoCalculado;
        public SentenciaPreparada sqlDatoIncidencia;
        public SentenciaPreparada sqlHayIncidencia;
        public SentenciaPreparada sqlBorraIncidencia;
        public SentenciaPreparada sqlInsertaIncidencia;
        public SentenciaPreparada sqlInsertaTarjeta;
        public SentenciaPreparada sqlInsertaDiaVacaciones;
        public SentenciaPreparada sqlBuscaVacaciones;
        public SentenciaPreparada sqlNombreCodigoPostal;
        public SentenciaPreparada sqlCodigoPostal;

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

            string[] unicos = { "ejercicio", "periodoinicial", "periodofinal" };
            string[] unicosCTP = { "fechainicio", "fechafin", "jointipoperiodo", "filtrotipoperiodo" };
            string[] llaveMov = { "codigoempleado", "numeroconcepto", "tipoconcepto" };

            sqlMovimiento = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, c.numeroconcepto AS numeroconcepto, c.tipoconcepto AS tipoconcepto, IsNull(SUM(m.importetotal), 0) AS importe " +
                "FROM " + MOVS + "WHERE e.codigoempleado IN (@codigoempleado) AND " + CONC + PERIODOS +
                "GROUP BY e.codigoempleado, c.numeroconcepto, c.tipoconcepto");
            sqlMovimiento.setIndices(llaveMov);
            sqlMovimiento.setCamposUnicos(unicos);

            sqlImporteMovimiento = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, c.numeroconcepto AS numeroconcepto, c.tipoconcepto AS tipoconcepto, p.idtipoperiodo AS idtipoperiodo, " +
                "IsNull(SUM(m.@campo), 0) AS importe FROM " + MOVS + "WHERE e.codigoempleado IN (@codigoempleado) AND " + CONC +
                "AND p.idtipoperiodo IN (@idtipoperiodo) " + PERIODOS + "GROUP BY e.codigoempleado, c.numeroconcepto, c.tipoconcepto, p.idtipoperiodo");
            sqlImporteMovimiento.setIndices(new string[] { "codigoempleado", "numeroconcepto", "tipoconcepto", "idtipoperiodo" });
            sqlImporteMovimiento.setCamposUnicos(unicos);

            sqlMovimientoTipoPer = new SentenciaPreparada(
                "SELECT p.idtipoperiodo AS idtipoperiodo, c.numeroconcepto AS numeroconcepto, c.tipoconcepto AS tipoconcepto, IsNull(SUM(m.importetotal), 0) AS importe " +
                "FROM " + MOVS + "WHERE p.idtipoperiodo IN (@idtipoperiodo) AND " + CONC + PERIODOS +
                "GROUP BY p.idtipoperiodo, c.numeroconcepto, c.tipoconcepto");
            sqlMovimientoTipoPer.setIndices(new string[] { "idtipoperiodo", "numeroconcepto", "tipoconcepto" });
            sqlMovimientoTipoPer.setCamposUnicos(unicos);

            sqlImporteMovimientoCTP = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, c.numeroconcepto AS numeroconcepto, c.tipoconcepto AS tipoconcepto, IsNull(SUM(m.@campo), 0) AS importe " +
                "FROM " + MOVS + "@jointipoperiodo WHERE e.codigoempleado IN (@codigoempleado) AND " + CONC + FECHAS +
                "GROUP BY e.codigoempleado, c.numeroconcepto, c.tipoconcepto");
            sqlImporteMovimientoCTP.setIndices(llaveMov);
            sqlImporteMovimientoCTP.setCamposUnicos(unicosCTP);

            sqlMovimientoTipoPerCTP = new SentenciaPreparada(
                "SELECT c.numeroconcepto AS numeroconcepto, c.tipoconcepto AS tipoconcepto, IsNull(SUM(m.importetotal), 0) AS importe " +
                "FROM " + MOVS + "@jointipoperiodo WHERE " + CONC + FECHAS + "GROUP BY c.numeroconcepto, c.tipoconcepto");
            sqlMovimientoTipoPerCTP.setIndices(new string[] { "numeroconcepto", "tipoconcepto" });
            sqlMovimientoTipoPerCTP.setCamposUnicos(unicosCTP);

            sqlAcumulado = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, t.nombreacumulado AS nombreacumulado, IsNull(SUM(a.importe), 0) AS importe FROM " + ACUMS +
                "WHERE e.codigoempleado IN (@codigoempleado) AND t.nombreacumulado IN (@nombreacumulado) " +
                "AND p.ejercicio = @ejercicio AND p.mes BETWEEN @mesinicial AND @mesfinal GROUP BY e.codigoempleado, t.nombreacumulado");
            sqlAcumulado.setIndices(new string[] { "codigoempleado", "nombreacumulado" });
            sqlAcumulado.setCamposUnicos(new string[] { "ejercicio", "mesinicial", "mesfinal" });

            sqlAcumuladoPeriodo = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, t.nombreacumulado AS nombreacumulado, p.idtipoperiodo AS idtipoperiodo, IsNull(SUM(a.importe), 0) AS importe " +
                "FROM " + ACUMS + "WHERE e.codigoempleado IN (@codigoempleado) AND t.nombreacumulado IN (@nombreacumulado) AND p.idtipoperiodo IN (@idtipoperiodo) " +
                PERIODOS + "GROUP BY e.codigoempleado, t.nombreacumulado, p.idtipoperiodo");
            sqlAcumuladoPeriodo.setIndices(new string[] { "codigoempleado", "nombreacumulado", "idtipoperiodo" });
            sqlAcumuladoPeriodo.setCamposUnicos(unicos);

            sqlAcumuladoPeriodoCTP = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, t.nombreacumulado AS nombreacumulado, IsNull(SUM(a.importe), 0) AS importe FROM " + ACUMS +
                "@jointipoperiodo WHERE e.codigoempleado IN (@codigoempleado) AND t.nombreacumulado IN (@nombreacumulado) " + FECHAS +
                "GROUP BY e.codigoempleado, t.nombreacumulado");
            sqlAcumuladoPeriodoCTP.setIndices(new string[] { "codigoempleado", "nombreacumulado" });
            sqlAcumuladoPeriodoCTP.setCamposUnicos(unicosCTP);

            sqlCalculaDias = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, IsNull(SUM(d.@tipodias), 0) AS dias FROM (SELECT * FROM nom10014 UNION ALL SELECT * FROM nom10015)" + DIAS +
                "WHERE e.codigoempleado IN (@codigoempleado) " + PERIODOS + "GROUP BY e.codigoempleado");
            sqlCalculaDias.setIndices(new string[] { "codigoempleado" });
            sqlCalculaDias.setCamposUnicos(unicos);

            sqlDiasHistorico = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, IsNull(SUM(d.@tipodias), 0) AS dias FROM nom10014" + DIAS +
                "WHERE e.codigoempleado IN (@codigoempleado) " + PERIODOS + "GROUP BY e.codigoempleado");
            sqlDiasHistorico.setIndices(new string[] { "codigoempleado" });
            sqlDiasHistorico.setCamposUnicos(unicos);

            sqlCalculaDiasCTP = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, IsNull(SUM(d.@tipodias), 0) AS dias FROM (SELECT * FROM nom10014 UNION ALL SELECT * FROM nom10015)" + DIAS +
                "@jointipoperiodo WHERE e.codigoempleado IN (@codigoempleado) " + FECHAS + "GROUP BY e.codigoempleado");
            sqlCalculaDiasCTP.setIndices(new string[] { "codigoempleado" });
            sqlCalculaDiasCTP.setCamposUnicos(unicosCTP);

            sqlIncidencia = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, t.mnemonico AS mnemonico, IsNull(SUM(i.valor), 0) AS valor FROM " + INCS +
                "WHERE e.codigoempleado IN (@codigoempleado) AND t.mnemonico IN (@mnemonico) " + PERIODOS + "GROUP BY e.codigoempleado, t.mnemonico");
            sqlIncidencia.setIndices(new string[] { "codigoempleado", "mnemonico" });
            sqlIncidencia.setCamposUnicos(unicos);

            sqlBuscaIncidencias = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, t.tipoimss AS tipoimss, IsNull(SUM(i.valor), 0) AS valor FROM " + INCS +
                "WHERE e.codigoempleado IN (@codigoempleado) AND t.tipoimss IN (@tipoimss) " + PERIODOS + "GROUP BY e.codigoempleado, t.tipoimss");
            sqlBuscaIncidencias.setIndices(new string[] { "codigoempleado", "tipoimss" });
            sqlBuscaIncidencias.setCamposUnicos(unicos);

            sqlIncidenciaCTP = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, t.mnemonico AS mnemonico, IsNull(SUM(i.valor), 0) AS valor FROM " + INCS +
                "@jointipoperiodo WHERE e.codigoempleado IN (@codigoempleado) AND t.mnemonico IN (@mnemonico) " +
                "AND i.fecha BETWEEN @fechainicio AND @fechafin @filtrotipoperiodo GROUP BY e.codigoempleado, t.mnemonico");
            sqlIncidenciaCTP.setIndices(new string[] { "codigoempleado", "mnemonico" });
            sqlIncidenciaCTP.setCamposUnicos(unicosCTP);

            sqlSalarioEmpleado = new SentenciaPreparada(
                "SELECT codigoempleado, @campo AS valor FROM nom10001 WHERE codigoempleado IN (@codigoempleado)");
            sqlSalarioEmpleado.setIndices(new string[] { "codigoempleado" });
            sqlSalarioEmpleado.setCamposUnicos(new string[] { "campo" });

            sqlSalarioVigente = salarioVigente(", p.numeroperiodo AS numeroperiodo, p.ejercicio AS ejercicio",
                " JOIN nom10002 p ON p.idtipoperiodo = e.idtipoperiodo", "p.fechafin",
                " AND p.numeroperiodo IN (@numeroperiodo) AND p.ejercicio IN (@ejercicio)");
            sqlSalarioVigente.setIndices(new string[] { "codigoempleado", "numeroperiodo", "ejercicio" });

            sqlSalarioVigenteFecha = salarioVigente("", "", "@fecha", "");
            sqlSalarioVigenteFecha.setIndices(new string[] { "codigoempleado" });
            sqlSalarioVigenteFecha.setCamposUnicos(new string[] { "fecha" });

            sqlSalarioMinimo = new SentenciaPreparada(
                "SELECT zona, salariominimo FROM nom10051 WHERE zona IN (@zona)");
            sqlSalarioMinimo.setIndices(new string[] { "zona" });

            // @posteriores: cuantos movimientos del mismo tipo son posteriores (0 el ultimo, 1 el anterior).
            sqlMovimientoIMSS = new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado, m.tipomovimiento AS tipomovimiento, @campo AS valor" +
                " FROM nom10001 e JOIN nom10050 m ON m.idempleado = e.idempleado" +
                " WHERE (SELECT COUNT(*) FROM nom10050 x WHERE x.idempleado = m.idempleado" +
                " AND x.tipomovimiento = m.tipomovimiento AND x.fecha > m.fecha) = @posteriores" +
                " AND e.codigoempleado IN (@codigoempleado) AND m.tipomovimiento IN (@tipomovimiento)");
            sqlMovimientoIMSS.setIndices(new string[] { "codigoempleado", "tipomovimiento" });
            sqlMovimientoIMSS.setCamposUnicos(new string[] { "campo", "posteriores" });

            sqlExisteConcepto = new SentenciaPreparada(
                "SELECT idempleado, idperiodo, idconcepto FROM @tabla WHERE idempleado IN (@idempleado)" +
                " AND idperiodo IN (@idperiodo) AND idconcepto IN (@idconcepto)");
            sqlExisteConcepto.setIndices(new string[] { "idempleado", "idperiodo", "idconcepto" });

            sqlTipoConcepto = new SentenciaPreparada(
                "SELECT idconcepto, tipoconcepto FROM nom10004 WHERE idconcepto IN (@idconcepto)");
            sqlTipoConcepto.setIndices(new string[] { "idconcepto" });

            sqlActualizaMovimiento = new SentenciaPreparada(
                "UPDATE @tabla SET @campo = @valor, fechamodificacion = @fecha" +
                " WHERE idempleado = @idempleado AND idperiodo = @idperiodo AND idconcepto = @idconcepto");
            sqlInsertaMovimiento = new SentenciaPreparada(
                "INSERT INTO @tabla (idempleado, idperiodo, idconcepto, @campo, fechamodificacion)" +
                " VALUES (@idempleado, @idperiodo, @idconcepto, @valor, @fecha)");
            sqlFechasMovimientos = new SentenciaPreparada(
                "UPDATE @tabla SET fechamodificacion = @fecha");

            sqlReciboConMovimientos = new SentenciaPreparada(
                "SELECT idempleado, idperiodo, COUNT(*) AS movimientos FROM nom10008" +
                " WHERE idempleado IN (@idempleado) AND idperiodo IN (@idperiodo) GROUP BY idempleado, idperiodo");
            sqlReciboConMovimientos.setIndices(new string[] { "idempleado", "idperiodo" });

            sqlEstadoCalculado = new SentenciaPreparada(
                "UPDATE nom10034 SET calculado = @valor WHERE idempleado = @idempleado AND cidperiodo IN" +
                " (SELECT idperiodo FROM nom10002 WHERE idtipoperiodo = @idtipoperiodo AND fechainicio <= @fecha AND fechafin >= @fecha)");

            sqlDatoIncidencia = new SentenciaPreparada(
                "SELECT idempleado, CONVERT(varchar(10), fecha, 112) AS fecha, MAX(@campo) AS valor FROM @tabla" +
                " WHERE idempleado IN (@idempleado) AND CONVERT(varchar(10), fecha, 112) IN (@fecha) GROUP BY idempleado, fecha");
            sqlDatoIncidencia.setIndices(new string[] { "idempleado", "fecha" });

            sqlHayIncidencia = new SentenciaPreparada(
                "SELECT idempleado FROM @tabla WHERE idempleado = @idempleado AND fecha = @fecha");
            sqlBorraIncidencia = new SentenciaPreparada(
                "DELETE FROM @tabla WHERE idempleado = @idempleado AND fecha = @fecha");
            sqlInsertaIncidencia = new SentenciaPreparada(
                "INSERT INTO @tabla (idempleado, idperiodo, idtipoincidencia, fecha, valor, timestamp, idtarjetavacaciones)" +
                " VALUES (@idempleado, @idperiodo, @idtipoincidencia, @fecha, @valor, @timestamp, @idtarjetavacaciones)");

            sqlInsertaTarjeta = new SentenciaPreparada(
                "INSERT INTO nom10040 (idempleado, ejercicio, diasvacaciones, fechainicio, fechafin, timestamp)" +
                " VALUES (@idempleado, @ejercicio, @dias, @inicio, @fin, @timestamp)");
            // Cada dia de vacaciones: el periodo del empleado que lo contiene, el tipo VAC y la ultima tarjeta del empleado.
            sqlInsertaDiaVacaciones = new SentenciaPreparada(
                "INSERT INTO nom10010 (idempleado, idperiodo, idtipoincidencia, fecha, valor, timestamp, idtarjetavacaciones)" +
                " VALUES (@idempleado, (SELECT p.idperiodo FROM nom10002 p JOIN nom10001 e ON e.idtipoperiodo = p.idtipoperiodo" +
                " WHERE e.idempleado = @idempleado AND p.fechainicio <= @fecha AND p.fechafin >= @fecha)," +
                " (SELECT idtipoincidencia FROM nom10022 WHERE mnemonico = 'VAC'), @fecha, @valor, @timestamp," +
                " (SELECT MAX(idtcontrolvacaciones) FROM nom10040 WHERE idempleado = @idempleado))");
            sqlBuscaVacaciones = new SentenciaPreparada(
                "SELECT idtcontrolvacaciones, idempleado, ejercicio, diasvacaciones, IsNull(diasprimavacacional, 0) AS diasprimavacacional," +
                " CONVERT(varchar(10), fechainicio, 103) AS fechainicio, CONVERT(varchar(10), fechafin, 103) AS fechafin," +
                " IsNull(diasdescanso, '') AS diasdescanso, timestamp," +
                " IsNull(CONVERT(varchar(10), fechapago, 103), '') AS fechapago FROM nom10040" +
                " WHERE idempleado IN (@idempleado) AND CONVERT(varchar(10), fechainicio, 103) IN (@fechainicio)");
            sqlBuscaVacaciones.setIndices(new string[] { "idempleado", "fechainicio" });

            sqlNombreCodigoPostal = new SentenciaPreparada(
                "UPDATE @tabla SET nombre = @nombre, apellidopaterno = @paterno, apellidomaterno = @materno," +
                " nombrelargo = @nombrelargo, codigopostal = @cp WHERE rfc = @rfc");
            sqlCodigoPostal = new SentenciaPreparada("UPDATE @tabla SET codigopostal = @cp WHERE rfc = @rfc");
        }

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
        /// Called by BufferDatos when a buffered read finds nothing it was asked for; ejecutaQueryBuffer
        /// answers such a read (it gets null) with a direct query.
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
            Conexion conexion = null;
            try
            {
                BufferBD buffer = (BufferBD)gBuffers[sesionActual];
                if (buffer != null && (modoEjecucion == modo.MODO_ANALISIS || modoEjecucion == modo.MODO_CALCULO))
                {
                    ResultSet rb = buffer.ejecutar(aSentencia, aParams);
                    if (buffer.getAnalisis() || rb != null)
                        return rb;
                }
                conexion = PoolConexiones.getConexion((string)sesionActual.get("stringConexion"));
                ResultSet r = conexion.ejecutaQueryEmpresa(aSentencia.getSQL(aParams));
                conexion.cerrar();
                return r;
            }
            catch (Exception e)
            {
                if (conexion != null) conexion.cerrar();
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
            ResultSet r = null;
            try
            {
                r = ejecutaQueryBuffer(aSentencia, aParams);
                if (r != null && r.next())
                    valor = r.getString(aColumna);
            }
            catch (Exception)
            {
                valor = "";
            }
            finally
            {
                if (r != null)
                    r.close();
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
            return DateTime.TryParseExact(aFecha, FuncionesInternas.FormatDateIn, CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha) ? fecha.ToOADate() : 0;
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
            ResultSet r = null;
            try
            {
                r = ejecutaQueryBuffer(sqlFotoEmpleado, p);
                byte[] foto = (r != null && r.next()) ? r.getBytes("foto") : null;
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
            finally
            {
                if (r != null)
                    r.close();
            }
            return ruta;
        }

        private static Parametros paramsPeriodos(string aCodigoEmpleado, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal)
        {
            Parametros p = new Parametros();
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("ejercicio", aEjercicio);
            p.setParametro("periodoinicial", aPeriodoInicial);
            p.setParametro("periodofinal", aPeriodoFinal);
            return p;
        }

        private static Parametros paramsFechas(string aFechaInicio, string aFechaFin, string aJoin, string aFiltro)
        {
            Parametros p = new Parametros();
            p.setParametro("fechainicio", literal(FuncionesInternas.formatDateSQL(aFechaInicio)));
            p.setParametro("fechafin", literal(FuncionesInternas.formatDateSQL(aFechaFin)));
            p.setParametro("jointipoperiodo", new Cadena(aJoin));
            p.setParametro("filtrotipoperiodo", new Cadena(aFiltro));
            return p;
        }

        private static void concepto(Parametros p, int aNumeroConcepto, string aTipoConcepto)
        {
            p.setParametro("numeroconcepto", aNumeroConcepto);
            p.setParametro("tipoconcepto", literal(aTipoConcepto));
        }

        /// <summary>Sum of importetotal of the employee's movements of the concept in periods aPeriodoInicial to aPeriodoFinal of aEjercicio (history and current).</summary>
        public double fMovimiento(string aCodigoEmpleado, int aNumeroConcepto, string aTipoConcepto, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal)
        {
            Parametros p = paramsPeriodos(aCodigoEmpleado, aEjercicio, aPeriodoInicial, aPeriodoFinal);
            concepto(p, aNumeroConcepto, aTipoConcepto);
            return leeNumero(sqlMovimiento, p, "importe");
        }

        /// <summary>Sum of column aCampo of the employee's movements of the concept in periods aPeriodoInicial to aPeriodoFinal of aEjercicio of period type aTipoPeriodo (an idtipoperiodo; history and current).</summary>
        public double fImporteMovimiento(string aCodigoEmpleado, int aNumeroConcepto, string aTipoConcepto, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal, string aCampo, string aTipoPeriodo)
        {
            Parametros p = paramsPeriodos(aCodigoEmpleado, aEjercicio, aPeriodoInicial, aPeriodoFinal);
            concepto(p, aNumeroConcepto, aTipoConcepto);
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("idtipoperiodo", literal(aTipoPeriodo));
            return leeNumero(sqlImporteMovimiento, p, "importe");
        }

        /// <summary>Sum of importetotal of every employee's movements of the concept in periods aPeriodoInicial to aPeriodoFinal of aEjercicio of period type aTipoPeriodo (an idtipoperiodo; history and current).</summary>
        public double MOVIMIENTO_TIPOPER(string aTipoPeriodo, int aNumeroConcepto, string aTipoConcepto, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal)
        {
            Parametros p = new Parametros();
            p.setParametro("idtipoperiodo", literal(aTipoPeriodo));
            p.setParametro("ejercicio", aEjercicio);
            p.setParametro("periodoinicial", aPeriodoInicial);
            p.setParametro("periodofinal", aPeriodoFinal);
            concepto(p, aNumeroConcepto, aTipoConcepto);
            return leeNumero(sqlMovimientoTipoPer, p, "importe");
        }

        /// <summary>Sum of importetotal of the employee's movements of the concept in the periods lying between aFechaInicio and aFechaFin that the fragments let through (history and current).</summary>
        public double fMovimientoCTP(string aCodigoEmpleado, int aNumeroConcepto, string aTipoConcepto, string aFechaInicio, string aFechaFin, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo)
        {
            return fImporteMovimientoCTP(aCodigoEmpleado, aNumeroConcepto, aTipoConcepto, aFechaInicio, aFechaFin, "importetotal", aJoinFiltrotipoPeriodo, aFiltroTipoPeriodo);
        }

        /// <summary>Sum of column aCampo of the employee's movements of the concept in the periods lying between aFechaInicio and aFechaFin that the fragments let through (history and current).</summary>
        public double fImporteMovimientoCTP(string aCodigoEmpleado, int aNumeroConcepto, string aTipoConcepto, string aFechaInicio, string aFechaFin, string aCampo, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo)
        {
            Parametros p = paramsFechas(aFechaInicio, aFechaFin, aJoinFiltrotipoPeriodo, aFiltroTipoPeriodo);
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            concepto(p, aNumeroConcepto, aTipoConcepto);
            p.setParametro("campo", new Cadena(aCampo));
            return leeNumero(sqlImporteMovimientoCTP, p, "importe");
        }

        /// <summary>Sum of importetotal of every employee's movements of the concept in the periods lying between aFechaInicio and aFechaFin that the fragments let through (history and current).</summary>
        public double fMovimientoTipoPerCTP(int aNumeroConcepto, string aTipoConcepto, string aFechaInicio, string aFechaFin, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo)
        {
            Parametros p = paramsFechas(aFechaInicio, aFechaFin, aJoinFiltrotipoPeriodo, aFiltroTipoPeriodo);
            concepto(p, aNumeroConcepto, aTipoConcepto);
            return leeNumero(sqlMovimientoTipoPerCTP, p, "importe");
        }

        /// <summary>Sum of the employee's accumulator NombreAcumulado in the periods of months MesInicial to MesFinal of Ejercicio (history and current).</summary>
        public double ACUMULADO(string codigoempleado, string NombreAcumulado, short Ejercicio, short MesInicial, short MesFinal)
        {
            Parametros p = new Parametros();
            p.setParametro("codigoempleado", literal(codigoempleado));
            p.setParametro("nombreacumulado", literal(NombreAcumulado));
            p.setParametro("ejercicio", Ejercicio);
            p.setParametro("mesinicial", MesInicial);
            p.setParametro("mesfinal", MesFinal);
            return leeNumero(sqlAcumulado, p, "importe");
        }

        /// <summary>Sum of the employee's accumulator aNombreAcumulado in periods aPeriodoInicial to aPeriodoFinal of aEjercicio of period type aTipoPeriodo (an idtipoperiodo; history and current).</summary>
        public double ACUMULADOPERIODO(string aCodigoEmpleado, string aNombreAcumulado, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal, string aTipoPeriodo)
        {
            Parametros p = paramsPeriodos(aCodigoEmpleado, aEjercicio, aPeriodoInicial, aPeriodoFinal);
            p.setParametro("nombreacumulado", literal(aNombreAcumulado));
            p.setParametro("idtipoperiodo", literal(aTipoPeriodo));
            return leeNumero(sqlAcumuladoPeriodo, p, "importe");
        }

        /// <summary>Sum of the employee's accumulator aNombreAcumulado in the periods lying between aFechaInicio and aFechaFin that the fragments let through (history and current).</summary>
        public double fAcumuladoPeriodo_CTP(string aCodigoEmpleado, string aNombreAcumulado, string aFechaInicio, string aFechaFin, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo)
        {
            Parametros p = paramsFechas(aFechaInicio, aFechaFin, aJoinFiltrotipoPeriodo, aFiltroTipoPeriodo);
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("nombreacumulado", literal(aNombreAcumulado));
            return leeNumero(sqlAcumuladoPeriodoCTP, p, "importe");
        }

        /// <summary>Sum of the employee's seventh days (diasseptimo) in periods aPeriodoInicial to aPeriodoFinal of aEjercicio (history and current).</summary>
        public double DIASSEPT(string aCodigoEmpleado, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal)
        {
            return fCalculaDias(aCodigoEmpleado, "diasseptimo", aEjercicio, aPeriodoInicial, aPeriodoFinal);
        }

        /// <summary>Sum of the employee's days column aTipoDias (diastrabajados, diasseptimo, septimoproporcional) in periods aPeriodoInicial to aPeriodoFinal of aEjercicio (history and current).</summary>
        public double fCalculaDias(string aCodigoEmpleado, string aTipoDias, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal)
        {
            Parametros p = paramsPeriodos(aCodigoEmpleado, aEjercicio, aPeriodoInicial, aPeriodoFinal);
            p.setParametro("tipodias", new Cadena(aTipoDias));
            return leeNumero(sqlCalculaDias, p, "dias");
        }

        /// <summary>Sum of the employee's days column aCampo (diastrabajados or septimoproporcional) in closed periods aPeriodoInicial to aPeriodoFinal of aEjercicio (history only).</summary>
        public double DIASTRABySEPTPRO_HISTORICO(string aCodigoEmpleado, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal, string aCampo)
        {
            Parametros p = paramsPeriodos(aCodigoEmpleado, aEjercicio, aPeriodoInicial, aPeriodoFinal);
            p.setParametro("tipodias", new Cadena(aCampo));
            return leeNumero(sqlDiasHistorico, p, "dias");
        }

        /// <summary>Sum of the values of the employee's incidences with mnemonic aClaveIncidencia in periods aPeriodoInicial to aPeriodoFinal of aEjercicio (history and current).</summary>
        public double INCIDENCIA(string aCodigoEmpleado, string aClaveIncidencia, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal)
        {
            Parametros p = paramsPeriodos(aCodigoEmpleado, aEjercicio, aPeriodoInicial, aPeriodoFinal);
            p.setParametro("mnemonico", literal(aClaveIncidencia));
            return leeNumero(sqlIncidencia, p, "valor");
        }

        /// <summary>Sum of the values of the employee's incidences of IMSS type aTipoIMSS in periods aPeriodoInicial to aPeriodoFinal of aEjercicio (history and current).</summary>
        public double BUSCAINCIDENCIAS(string aCodigoEmpleado, string aTipoIMSS, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal)
        {
            Parametros p = paramsPeriodos(aCodigoEmpleado, aEjercicio, aPeriodoInicial, aPeriodoFinal);
            p.setParametro("tipoimss", literal(aTipoIMSS));
            return leeNumero(sqlBuscaIncidencias, p, "valor");
        }

        /// <summary>Sum of the employee's days column aTipoDias in the periods lying between aFechaInicio and aFechaFin that the fragments let through (history and current).</summary>
        public double fCalculaDiasCTP(string aCodigoEmpleado, string aTipoDias, string aFechaInicio, string aFechaFin, string aJoinTipoPeriodo, string aFiltroTipoPeriodo)
        {
            Parametros p = paramsFechas(aFechaInicio, aFechaFin, aJoinTipoPeriodo, aFiltroTipoPeriodo);
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("tipodias", new Cadena(aTipoDias));
            return leeNumero(sqlCalculaDiasCTP, p, "dias");
        }

        /// <summary>Sum of the values of the employee's incidences with mnemonic aClaveIncidencia dated aFechaInicio to aFechaFin, in periods that the fragments let through (history and current).</summary>
        public double fIncidencia_CTP(string aCodigoEmpleado, string aClaveIncidencia, string aFechaInicio, string aFechaFin, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo)
        {
            Parametros p = paramsFechas(aFechaInicio, aFechaFin, aJoinFiltrotipoPeriodo, aFiltroTipoPeriodo);
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("mnemonico", literal(aClaveIncidencia));
            return leeNumero(sqlIncidenciaCTP, p, "valor");
        }

        /// <summary>
        /// Salary in force at aFin: the latest of the history rows 'I' (nom10019) and the current
        /// one (nom10001) dated on or before it, with its date and the history salary before it.
        /// </summary>
        private static SentenciaPreparada salarioVigente(string aCampos, string aJoin, string aFin, string aWhere)
        {
            string vigente = "IsNull(h.fecha, e.fechasueldointegrado)";
            return new SentenciaPreparada(
                "SELECT e.codigoempleado AS codigoempleado" + aCampos + ", IsNull(h.sueldo, e.sueldointegrado) AS sueldo," +
                " IsNull(CONVERT(varchar(10), h.fecha, 103), CONVERT(varchar(10), e.fechasueldointegrado, 103)) AS fecha," +
                " a.sueldo AS sueldoanterior FROM nom10001 e" + aJoin +
                " LEFT JOIN nom10019 h ON h.idempleado = e.idempleado AND h.tiposueldo = 'I' AND e.fechasueldointegrado > " + aFin +
                " AND h.fecha = (SELECT MAX(x.fecha) FROM nom10019 x WHERE x.idempleado = e.idempleado" +
                " AND x.tiposueldo = 'I' AND x.fecha <= " + aFin + ")" +
                " LEFT JOIN nom10019 a ON a.idempleado = e.idempleado AND a.tiposueldo = 'I'" +
                " AND a.fecha = (SELECT MAX(y.fecha) FROM nom10019 y WHERE y.idempleado = e.idempleado" +
                " AND y.tiposueldo = 'I' AND y.fecha < " + vigente + ")" +
                " WHERE " + vigente + " <= " + aFin + " AND e.codigoempleado IN (@codigoempleado)" + aWhere);
        }

        private Parametros parametrosVigente(string aNumeroPeriodo, string aCodigoEmpleado, string aEjercicio)
        {
            Parametros p = new Parametros();
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("numeroperiodo", literal(aNumeroPeriodo));
            p.setParametro("ejercicio", literal(aEjercicio));
            return p;
        }

        private Parametros parametrosVigenteFecha(string aCodigoEmpleado, string aFecha)
        {
            Parametros p = new Parametros();
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("fecha", literal(FuncionesInternas.formatDateSQL(aFecha)));
            return p;
        }

        /// <summary>The employee's integrated salary (sueldointegrado).</summary>
        public double SBC(string aCodigoEmpleado)
        {
            return SBCySALDIARIO(aCodigoEmpleado, "sueldointegrado");
        }

        /// <summary>The employee's salary column aCampo of nom10001 (sueldodiario, sueldointegrado...).</summary>
        public double SBCySALDIARIO(string aCodigoEmpleado, string aCampo)
        {
            Parametros p = new Parametros();
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("campo", new Cadena(aCampo));
            return leeNumero(sqlSalarioEmpleado, p, "valor");
        }

        /// <summary>The integrated salary in force at the end of period aNumeroPeriodo of year aEjercicio.</summary>
        public double SBCVIG(string aNumeroPeriodo, string aCodigoEmpleado, string aEjercicio)
        {
            return leeNumero(sqlSalarioVigente, parametrosVigente(aNumeroPeriodo, aCodigoEmpleado, aEjercicio), "sueldo");
        }

        /// <summary>The date (dd/MM/yyyy) of the integrated salary in force at the end of the period.</summary>
        public string SBCVIGFECHA(string aNumeroPeriodo, string aCodigoEmpleado, string aEjercicio)
        {
            return leeCadena(sqlSalarioVigente, parametrosVigente(aNumeroPeriodo, aCodigoEmpleado, aEjercicio), "fecha");
        }

        /// <summary>The integrated salary before the one in force at the end of the period.</summary>
        public string SBCANT(string aCodigoEmpleado, string aEjercicio, string aNumeroPeriodo)
        {
            return leeCadena(sqlSalarioVigente, parametrosVigente(aNumeroPeriodo, aCodigoEmpleado, aEjercicio), "sueldoanterior");
        }

        /// <summary>The integrated salary in force on the date aFecha (dd/MM/yyyy).</summary>
        public double fSBCVig_CTP(string aCodigoEmpleado, string aFecha)
        {
            return leeNumero(sqlSalarioVigenteFecha, parametrosVigenteFecha(aCodigoEmpleado, aFecha), "sueldo");
        }

        /// <summary>The date (dd/MM/yyyy) of the integrated salary in force on the date aFecha.</summary>
        public string fSBCVigFecha_CTP(string aCodigoEmpleado, string aFecha)
        {
            return leeCadena(sqlSalarioVigenteFecha, parametrosVigenteFecha(aCodigoEmpleado, aFecha), "fecha");
        }

        /// <summary>The integrated salary before the one in force on the date aFecha.</summary>
        public double fSBCAnt_CTP(string aCodigoEmpleado, string aFecha)
        {
            return leeNumero(sqlSalarioVigenteFecha, parametrosVigenteFecha(aCodigoEmpleado, aFecha), "sueldoanterior");
        }

        /// <summary>The minimum wage of zone aZONA.</summary>
        public double SALARIOMINIMO(string aZONA)
        {
            Parametros p = new Parametros();
            p.setParametro("zona", literal(aZONA));
            return leeNumero(sqlSalarioMinimo, p, "salariominimo");
        }

        /// <summary>
        /// The column aCampo of the employee's IMSS movement of type aTipo (nom10050) that has
        /// aPosteriores later ones of that type.
        /// </summary>
        private string movimientoIMSS(string aCodigoEmpleado, string aTipo, string aCampo, int aPosteriores)
        {
            Parametros p = new Parametros();
            p.setParametro("codigoempleado", literal(aCodigoEmpleado));
            p.setParametro("tipomovimiento", literal(aTipo));
            p.setParametro("campo", new Cadena(aCampo));
            p.setParametro("posteriores", aPosteriores);
            return leeCadena(sqlMovimientoIMSS, p, "valor");
        }

        /// <summary>The column aCampo of the employee's latest termination (IMSS movement 'B').</summary>
        public string IMSSBAJA(string aCodigoEmpleado, string aCampo)
        {
            return movimientoIMSS(aCodigoEmpleado, "B", aCampo, 0);
        }

        /// <summary>The column aCampo of the employee's termination before the latest.</summary>
        public string IMSSBAJAANT(string aCodigoEmpleado, string aCampo)
        {
            return movimientoIMSS(aCodigoEmpleado, "B", aCampo, 1);
        }

        /// <summary>The column aCampo of the employee's latest re-entry (IMSS movement 'R').</summary>
        public string IMSSREINGRESO(string aCodigoEmpleado, string aCampo)
        {
            return movimientoIMSS(aCodigoEmpleado, "R", aCampo, 0);
        }

        /// <summary>The column aCampo of the employee's re-entry before the latest.</summary>
        public string IMSSREINGRESOANT(string aCodigoEmpleado, string aCampo)
        {
            return movimientoIMSS(aCodigoEmpleado, "R", aCampo, 1);
        }

        /// <summary>The column aCampo of the employee's latest salary change (IMSS movement 'M').</summary>
        public string IMSSMODIFICACION(string aCodigoEmpleado, string aCampo)
        {
            return movimientoIMSS(aCodigoEmpleado, "M", aCampo, 0);
        }

        /// <summary>The column aCampo of the employee's salary change before the latest.</summary>
        public string IMSSMODIFICACIONANT(string aCodigoEmpleado, string aCampo)
        {
            return movimientoIMSS(aCodigoEmpleado, "M", aCampo, 1);
        }

        /// <summary>
        /// Runs a statement directly, outside the buffer: the rows it read or changed, or -1 when it fails.
        /// </summary>
        private int ejecutaDirecto(SentenciaPreparada aSentencia, Parametros aParams)
        {
            Conexion conexion = null;
            try
            {
                conexion = PoolConexiones.getConexion((string)sesionActual.get("stringConexion"));
                SqlDataReader r = conexion.ejecutaQuery(aSentencia.getSQL(aParams));
                int filas = 0;
                while (r.Read())
                    filas++;
                r.Close();
                conexion.cerrar();
                return Math.Max(filas, r.RecordsAffected);
            }
            catch (Exception e)
            {
                if (conexion != null) conexion.cerrar();
                Console.WriteLine(e.Message);
                return -1;
            }
        }

        /// <summary>1 when aTabla holds a movement of the concept for the employee in the period, 0 when not.</summary>
        public double ExisteConcepto(string aTabla, string aIdEmpleado, string aIdConcepto, string aIdPeriodo)
        {
            ResultSet r = null;
            try
            {
                Parametros p = new Parametros();
                p.setParametro("tabla", new Cadena(aTabla));
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("idperiodo", int.Parse(aIdPeriodo));
                p.setParametro("idconcepto", int.Parse(aIdConcepto));
                r = ejecutaQueryBuffer(sqlExisteConcepto, p);
                return r != null && r.next() ? 1 : 0;
            }
            catch (Exception)
            {
                return -1;
            }
            finally
            {
                if (r != null)
                    r.close();
            }
        }

        /// <summary>
        /// Writes the cell's number as the employee's movement of a concept of type aTipoConcepto (P, D, O) in
        /// the period of aTabla: valor when aTipo is "V", else importetotal, dated aCadenaFecha; updated when it
        /// exists, else inserted. 0 when the concept is not of that type.
        /// </summary>
        public double agregaPDO(string aTipoConcepto, string aTipo, string aTabla, string aContenidoCelda, string aCadenaFecha, string aIdEmpleado, string aIdPeriodo, string aIdConcepto)
        {
            try
            {
                Parametros pc = new Parametros();
                pc.setParametro("idconcepto", int.Parse(aIdConcepto));
                if (!string.Equals(leeCadena(sqlTipoConcepto, pc, "tipoconcepto"), aTipoConcepto, StringComparison.OrdinalIgnoreCase))
                    return 0;
                Parametros p = new Parametros();
                p.setParametro("tabla", new Cadena(aTabla));
                p.setParametro("campo", new Cadena(aTipo == "V" ? "valor" : "importetotal"));
                p.setParametro("valor", double.Parse(aContenidoCelda, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                p.setParametro("fecha", literal(FuncionesInternas.formatDateSQL(aCadenaFecha)));
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("idperiodo", int.Parse(aIdPeriodo));
                p.setParametro("idconcepto", int.Parse(aIdConcepto));
                int filas = ejecutaDirecto(sqlActualizaMovimiento, p);
                if (filas == 0)
                    filas = ejecutaDirecto(sqlInsertaMovimiento, p);
                return Math.Sign(filas);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>Sets today as fechamodificacion of every row of aTabla: 1 when rows changed, 0 when none.</summary>
        public double updateNomDates(string aTabla)
        {
            Parametros p = new Parametros();
            p.setParametro("tabla", new Cadena(aTabla));
            p.setParametro("fecha", literal(DateTime.Today.ToString(FuncionesInternas.FormatDateSQL, CultureInfo.InvariantCulture)));
            return Math.Sign(ejecutaDirecto(sqlFechasMovimientos, p));
        }

        /// <summary>True when the employee's receipt for the period has movements (nom10008).</summary>
        public bool fExisteReciboConMovimientoso(string aIdEmpleado, string aIdPeriodo)
        {
            try
            {
                Parametros p = new Parametros();
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("idperiodo", int.Parse(aIdPeriodo));
                return leeNumero(sqlReciboConMovimientos, p, "movimientos") > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets calculado (aValor 1 or 0) of the employee in the period of type aTipoPeriodo that holds the
        /// date: 1 when done, 0 when no such period.
        /// </summary>
        public double cambiaEstadoCalculado(string aValor, string aCadenaFecha, string aIdEmpleado, string aTipoPeriodo)
        {
            try
            {
                Parametros p = new Parametros();
                p.setParametro("valor", int.Parse(aValor));
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("idtipoperiodo", int.Parse(aTipoPeriodo));
                p.setParametro("fecha", literal(FuncionesInternas.formatDateSQL(aCadenaFecha)));
                return Math.Sign(ejecutaDirecto(sqlEstadoCalculado, p));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>The column aCampo of the employee's incidence on the date in aTabla; 0 when none.</summary>
        public double DatoIncidencia(string aCampo, string aTabla, string aIdEmpleado, string aFecha)
        {
            try
            {
                Parametros p = new Parametros();
                p.setParametro("campo", new Cadena(aCampo));
                p.setParametro("tabla", new Cadena(aTabla));
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("fecha", literal(FuncionesInternas.formatDateSQL(aFecha)));
                return leeNumero(sqlDatoIncidencia, p, "valor");
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes the employee's incidence on the date in aTabla; one already on that date is replaced only when
        /// aReemplazarIncidencia, else left (0).
        /// </summary>
        public double InsertarRegistroIncidencias1(bool aReemplazarIncidencia, string aTabla, string aIdTipoIncidencia, string aValor, string aTimeStamp, string aIdPeriodo, string aIdEmpleado, string aFecha, string aIdTarjetaVacaciones)
        {
            try
            {
                Parametros p = new Parametros();
                p.setParametro("tabla", new Cadena(aTabla));
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("fecha", literal(FuncionesInternas.formatDateSQL(aFecha)));
                int filas = ejecutaDirecto(sqlHayIncidencia, p);
                if (filas > 0 && !aReemplazarIncidencia)
                    return 0;
                if (filas > 0)
                    filas = ejecutaDirecto(sqlBorraIncidencia, p);
                if (filas < 0)
                    return -1;
                p.setParametro("idperiodo", int.Parse(aIdPeriodo));
                p.setParametro("idtipoincidencia", int.Parse(aIdTipoIncidencia));
                p.setParametro("valor", double.Parse(aValor, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                p.setParametro("timestamp", literal(aTimeStamp));
                p.setParametro("idtarjetavacaciones", string.IsNullOrEmpty(aIdTarjetaVacaciones) ? "NULL" : "" + int.Parse(aIdTarjetaVacaciones));
                return Math.Sign(ejecutaDirecto(sqlInsertaIncidencia, p));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>Writes the employee's incidence on the date in aTabla, as InsertarRegistroIncidencias1 without replacing.</summary>
        public double InsertarRegistroIncidencias2(string aTabla, string aIdPeriodo, string aIdEmpleado, string aidIncidencia, string aIdTarjetaVacaciones, string aFechaIncidencia, string aValor, string aTimeStamp)
        {
            return InsertarRegistroIncidencias1(false, aTabla, aidIncidencia, aValor, aTimeStamp, aIdPeriodo, aIdEmpleado, aFechaIncidencia, aIdTarjetaVacaciones);
        }

        /// <summary>
        /// Writes the employee's vacation card of aDiasVacaciones days from aFechaIncidencia to aFinVacaciones
        /// (nom10040), and a VAC incidence of value aCelda on each of those days in nom10010.
        /// </summary>
        public double InsertarVaciones(string aIdEmpleado, string aCelda, string aDiasVacaciones, string aFinVacaciones, string aTimeStamp, string aFechaIncidencia)
        {
            try
            {
                DateTime inicio = DateTime.ParseExact(aFechaIncidencia, FuncionesInternas.FormatDateIn, CultureInfo.InvariantCulture);
                DateTime fin = DateTime.ParseExact(aFinVacaciones, FuncionesInternas.FormatDateIn, CultureInfo.InvariantCulture);
                Parametros p = new Parametros();
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("ejercicio", inicio.Year);
                p.setParametro("dias", int.Parse(aDiasVacaciones));
                p.setParametro("inicio", literal(FuncionesInternas.formatDateSQL(aFechaIncidencia)));
                p.setParametro("fin", literal(FuncionesInternas.formatDateSQL(aFinVacaciones)));
                p.setParametro("timestamp", literal(aTimeStamp));
                if (ejecutaDirecto(sqlInsertaTarjeta, p) <= 0)
                    return -1;
                for (DateTime dia = inicio; dia <= fin; dia = dia.AddDays(1))
                {
                    Parametros pd = new Parametros();
                    pd.setParametro("idempleado", int.Parse(aIdEmpleado));
                    pd.setParametro("fecha", literal(dia.ToString(FuncionesInternas.FormatDateSQL, CultureInfo.InvariantCulture)));
                    pd.setParametro("valor", double.Parse(aCelda, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                    pd.setParametro("timestamp", literal(aTimeStamp));
                    if (ejecutaDirecto(sqlInsertaDiaVacaciones, pd) <= 0)
                        return -1;
                }
                return 1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>The employee's vacation card that starts on aFechaInicio, as JsonTarjetaVacaciones; "" when none.</summary>
        public string BuscaVacaciones(string aIdEmpleado, string aFechaInicio)
        {
            ResultSet r = null;
            try
            {
                Parametros p = new Parametros();
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("fechainicio", literal(aFechaInicio));
                r = ejecutaQueryBuffer(sqlBuscaVacaciones, p);
                if (r == null || !r.next())
                    return "";
                JsonTarjetaVacaciones t = new JsonTarjetaVacaciones
                {
                    idtcontrolvacaciones = int.Parse(r.getString("idtcontrolvacaciones")),
                    idempleado = int.Parse(r.getString("idempleado")),
                    ejercicio = int.Parse(r.getString("ejercicio")),
                    diasvacaciones = int.Parse(r.getString("diasvacaciones")),
                    diasprimavacacional = float.Parse(r.getString("diasprimavacacional")),
                    fechainicio = r.getString("fechainicio"),
                    fechafin = r.getString("fechafin"),
                    diasdescanso = r.getString("diasdescanso"),
                    timestamp = r.getString("timestamp"),
                    fechapago = r.getString("fechapago")
                };
                return JsonConvert.SerializeObject(t);
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                if (r != null)
                    r.close();
            }
        }

        /// <summary>Gives the employee found by RFC in aTabla the names and postal code: the rows changed.</summary>
        public double ActualizaNombreCodigoPostal(string aTabla, string aNombre, string aPaterno, string aMaterno, string aRFCEmpleado, string aCP)
        {
            Parametros p = new Parametros();
            p.setParametro("tabla", new Cadena(aTabla));
            p.setParametro("nombre", literal(aNombre));
            p.setParametro("paterno", literal(aPaterno));
            p.setParametro("materno", literal(aMaterno));
            p.setParametro("nombrelargo", literal(aPaterno + " " + aMaterno + " " + aNombre));
            p.setParametro("cp", literal(aCP));
            p.setParametro("rfc", literal(aRFCEmpleado));
            return ejecutaDirecto(sqlNombreCodigoPostal, p);
        }

        /// <summary>Gives the employee found by RFC in aTabla the postal code: the rows changed.</summary>
        public double ActualizaCodigoPostal34(string aTabla, string aRFCEmpleado, string aCP)
        {
            Parametros p = new Parametros();
            p.setParametro("tabla", new Cadena(aTabla));
            p.setParametro("cp", literal(aCP));
            p.setParametro("rfc", literal(aRFCEmpleado));
            return ejecutaDirecto(sqlCodigoPostal, p);
        }
    }
}
