using System;

namespace SdkHojaElectronica
{
    public partial class TSdkHojaElectronica
    {
        //Sentencias pre compiladas de salarios y movimientos IMSS.
        public SentenciaPreparada sqlSalarioEmpleado;
        public SentenciaPreparada sqlSalarioVigente;
        public SentenciaPreparada sqlSalarioVigenteFecha;
        public SentenciaPreparada sqlSalarioMinimo;
        public SentenciaPreparada sqlMovimientoIMSS;

        partial void initSalarios()
        {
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
    }
}
