using System;
using System.Data.SqlClient;
using System.Globalization;
using Newtonsoft.Json;

namespace SdkHojaElectronica
{
    public partial class TSdkHojaElectronica
    {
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

        partial void initEscrituras()
        {
            sqlExisteConcepto = new SentenciaPreparada(
                "SELECT idempleado, idperiodo, idconcepto FROM @tabla WHERE idempleado IN (@idempleado)" +
                " AND idperiodo IN (@idperiodo) AND idconcepto IN (@idconcepto)");
            sqlExisteConcepto.setIndices(new string[] { "idempleado", "idperiodo", "idconcepto" });

            sqlTipoConcepto = new SentenciaPreparada(
                "SELECT idconcepto, tipoconcepto FROM nom10004 WHERE idconcepto IN (@idconcepto)");
            sqlTipoConcepto.setIndices(new string[] { "idconcepto" });

            sqlActualizaMovimiento = new SentenciaPreparada(
                "UPDATE @tabla SET @campo = @valor, fechamodificacion = CONVERT(DATETIME, @fecha, 103)" +
                " WHERE idempleado = @idempleado AND idperiodo = @idperiodo AND idconcepto = @idconcepto");
            sqlInsertaMovimiento = new SentenciaPreparada(
                "INSERT INTO @tabla (idempleado, idperiodo, idconcepto, @campo, fechamodificacion)" +
                " VALUES (@idempleado, @idperiodo, @idconcepto, @valor, CONVERT(DATETIME, @fecha, 103))");
            sqlFechasMovimientos = new SentenciaPreparada(
                "UPDATE @tabla SET fechamodificacion = CONVERT(DATETIME, @fecha, 103)");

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
                "SELECT idempleado FROM @tabla WHERE idempleado = @idempleado AND fecha = CONVERT(DATETIME, @fecha, 103)");
            sqlBorraIncidencia = new SentenciaPreparada(
                "DELETE FROM @tabla WHERE idempleado = @idempleado AND fecha = CONVERT(DATETIME, @fecha, 103)");
            sqlInsertaIncidencia = new SentenciaPreparada(
                "INSERT INTO @tabla (idempleado, idperiodo, idtipoincidencia, fecha, valor, timestamp, idtarjetavacaciones)" +
                " VALUES (@idempleado, @idperiodo, @idtipoincidencia, CONVERT(DATETIME, @fecha, 103), @valor, @timestamp, @idtarjetavacaciones)");

            sqlInsertaTarjeta = new SentenciaPreparada(
                "INSERT INTO nom10040 (idempleado, ejercicio, diasvacaciones, fechainicio, fechafin, timestamp)" +
                " VALUES (@idempleado, @ejercicio, @dias, CONVERT(DATETIME, @inicio, 103), CONVERT(DATETIME, @fin, 103), @timestamp)");
            // Cada dia de vacaciones: el periodo del empleado que lo contiene, el tipo VAC y la ultima tarjeta del empleado.
            sqlInsertaDiaVacaciones = new SentenciaPreparada(
                "INSERT INTO nom10010 (idempleado, idperiodo, idtipoincidencia, fecha, valor, timestamp, idtarjetavacaciones)" +
                " VALUES (@idempleado, (SELECT p.idperiodo FROM nom10002 p JOIN nom10001 e ON e.idtipoperiodo = p.idtipoperiodo" +
                " WHERE e.idempleado = @idempleado AND p.fechainicio <= CONVERT(DATETIME, @fecha, 103) AND p.fechafin >= CONVERT(DATETIME, @fecha, 103))," +
                " (SELECT idtipoincidencia FROM nom10022 WHERE mnemonico = 'VAC'), CONVERT(DATETIME, @fecha, 103), @valor, @timestamp," +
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

        /// <summary>
        /// Runs a statement directly, outside the buffer: the rows it read or changed, or -1 when it fails.
        /// </summary>
        private int ejecutaDirecto(SentenciaPreparada aSentencia, Parametros aParams)
        {
            try
            {
                Conexion conexion = PoolConexiones.getConexion((string)sesionActual.get("stringConexion"));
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
                Console.WriteLine(e.Message);
                return -1;
            }
        }

        /// <summary>1 when aTabla holds a movement of the concept for the employee in the period, 0 when not.</summary>
        public double ExisteConcepto(string aTabla, string aIdEmpleado, string aIdConcepto, string aIdPeriodo)
        {
            try
            {
                Parametros p = new Parametros();
                p.setParametro("tabla", new Cadena(aTabla));
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("idperiodo", int.Parse(aIdPeriodo));
                p.setParametro("idconcepto", int.Parse(aIdConcepto));
                ResultSet r = ejecutaQueryBuffer(sqlExisteConcepto, p);
                double existe = r != null && r.next() ? 1 : 0;
                if (r != null)
                    r.close();
                return existe;
            }
            catch (Exception)
            {
                return -1;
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
                p.setParametro("fecha", literal(aCadenaFecha));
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
            p.setParametro("fecha", literal(DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)));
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
                p.setParametro("fecha", literal(aFecha));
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
                DateTime inicio = DateTime.ParseExact(aFechaIncidencia, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                DateTime fin = DateTime.ParseExact(aFinVacaciones, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                Parametros p = new Parametros();
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("ejercicio", inicio.Year);
                p.setParametro("dias", int.Parse(aDiasVacaciones));
                p.setParametro("inicio", literal(aFechaIncidencia));
                p.setParametro("fin", literal(aFinVacaciones));
                p.setParametro("timestamp", literal(aTimeStamp));
                if (ejecutaDirecto(sqlInsertaTarjeta, p) <= 0)
                    return -1;
                for (DateTime dia = inicio; dia <= fin; dia = dia.AddDays(1))
                {
                    Parametros pd = new Parametros();
                    pd.setParametro("idempleado", int.Parse(aIdEmpleado));
                    pd.setParametro("fecha", literal(dia.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)));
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
            try
            {
                Parametros p = new Parametros();
                p.setParametro("idempleado", int.Parse(aIdEmpleado));
                p.setParametro("fechainicio", literal(aFechaInicio));
                ResultSet r = ejecutaQueryBuffer(sqlBuscaVacaciones, p);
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
                r.close();
                return JsonConvert.SerializeObject(t);
            }
            catch (Exception)
            {
                return "";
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
