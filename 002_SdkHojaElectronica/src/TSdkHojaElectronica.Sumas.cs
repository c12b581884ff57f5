using System;

namespace SdkHojaElectronica
{
    // Sums of movements, accumulators, days and incidences. Closed periods live in the history tables,
    // the open one in the current tables. The *CTP forms take dd/MM/yyyy dates and two SQL fragments of
    // the caller: aJoin... follows "JOIN nom10002 p" (periods), e.g. "JOIN nom10023 tp ON tp.idtipoperiodo
    // = p.idtipoperiodo", and aFiltro... is an AND condition, e.g. "AND tp.nombretipoperiodo = 'Semanal'";
    // either may be "".
    public partial class TSdkHojaElectronica
    {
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

        partial void initSumas()
        {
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
    }
}
