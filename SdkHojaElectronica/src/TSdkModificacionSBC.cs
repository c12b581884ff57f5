/*
 * Loads one employee's salary data and rewrites it for COM callers. setCodigoEmpleado must run
 * first: it caches the employee and period ids, the basecotizacionimss value, and the integrated,
 * variable and mixed salaries with their dates. modificaSalInt, modificaSalVar and the
 * nomSalario.ini writers build their SQL or ini entries from those cached fields. Each query
 * borrows a pooled connection through the session in sesionActual and returns it before its rows
 * are read. The remaining methods look for rows whose incident type has tipoimss 'I', and drop or
 * detect the ##nomExcEmpresa global temp tables.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace SdkHojaElectronica
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0289D335-882A-4FAD-8ED5-6B90F7B826D3")]
    [ProgId("TSdkModificacionSBC")]
    public class TSdkModificacionSBC : ISdkModificacionSBC
    {
        //Variables privadas;
        public Sesion sesionActual;
        /// <summary>
        /// Keyed by Sesion. setSesion adds each session once: a BufferBD in analysis mode under
        /// MODO_ANALISIS, and a null value otherwise.
        /// </summary>
        public Hashtable gBuffers;
        public enum modo { MODO_IGNORAR, MODO_ANALISIS, MODO_CALCULO, MODO_CELDA };
        /// <summary>
        /// Starts as MODO_IGNORAR. setSesion tests only for MODO_ANALISIS, so the mode must be set
        /// before the session for it to take effect.
        /// </summary>
        public modo modoEjecucion = modo.MODO_IGNORAR;
        protected bool enModoEmergencia;
        protected static bool bCalcularDependiente;
    
        //Sentencias pre compiladas. 
        public SentenciaPreparada sqlSalariosFechas;
        public SentenciaPreparada sqlIncapHist;
        public SentenciaPreparada sqlIncapVig;
        public SentenciaPreparada sqlBuscaTabExc;

        /// <summary>
        /// These are filled by setCodigoEmpleado from the first matching row, or reset to 0 and ""
        /// when there is none. The modifica and Archivo methods read them, so they act on whichever
        /// employee was loaded last.
        /// </summary>
        private int gidTipoPeriodo;
        private int gcidPeriodo;
        private int gidEmpleado;
        private float gSalInt;
        private float gSalVar;
        private float gSalMix;
        private string gFecSalInt;
        private string gFecSalVar;
        private string gFecSalMix;
        /// <summary>
        /// Compared with 'M' inside the update batches to choose the mixed-salary path.
        /// </summary>
        private string gBaseCot;

        //Declaracion de WritePrivateProfileString de la Dll kernel32            
        [DllImport("kernel32.dll")]
        private static extern bool WritePrivateProfileString (string lpAppName, string lpKeyName, string lpString,string lpFileName );
        //Constructores
        public TSdkModificacionSBC()
        {
            gBuffers = new Hashtable();
            sesionActual = new Sesion();
            // init builds the statements that every query method below depends on, so it runs
            // before any of them can be used.
            init();
        }

        public void init()
        {
            // Finds the employee by code, together with the period whose number equals the period
            // type's periodotrabajo in the same ejercicio. Dates come out as style 103
            // (dd/mm/yyyy) text, so the update batches can feed them back through
            // convert(DATETIME, ..., 103). @codigoempleado sits inside quotes and is escaped by
            // the caller; @tipoper stands bare because it receives an int.
            sqlSalariosFechas = new SentenciaPreparada(
            "select idperiodo, idempleado, e.idtipoperiodo,basecotizacionimss, sueldovariable, sueldointegrado," +
            " csueldomixto , convert(varchar(10),fechasueldovariable,103) as fechasueldovariable ,"+ 
            " convert(varchar(10),fechasueldointegrado,103) as fechasueldointegrado ,"+ 
            " convert(varchar(10),cfechasueldomixto,103) as cfechasueldomixto "+ 
            " from nom10001 e " +
            " join nom10023 tp on e.idtipoperiodo = tp.idtipoperiodo " +
            " join nom10002 p on tp.ejercicio = p.ejercicio and tp.periodotrabajo = p.numeroperiodo " +
            "  WHERE codigoEmpleado = '@codigoempleado' AND p.idtipoperiodo= @tipoper");

            sqlSalariosFechas.setIndices(new string[] { "codigoempleado" });

            // Matches a nom10009 row for the employee on the given date, counting only incident
            // types with tipoimss 'I'. @fecha is not quoted here, so estaincapacitado adds the
            // quotes. The selected fecha becomes yyyymmdd text by removing the dashes of style
            // 120.
            sqlIncapHist = new SentenciaPreparada(
              "SELECT e.CodigoEmpleado,Cast(Replace(Convert(varchar(10),fecha, 120), '-', '') as varchar(10)) as fecha"
            + " FROM nom10009 dyh"
            + " JOIN nom10001 e ON e.idempleado = DYH.idEmpleado"
            + " join nom10022 ti ON dyh.idtipoincidencia = ti.idtipoincidencia"
            + " WHERE codigoEmpleado = '@codigo' "
            + " AND dyh.Fecha = @fecha and ti.tipoimss = 'I'"
            + " ORDER BY CodigoEmpleado");

            // Same check as sqlIncapHist, made against nom10010.
            sqlIncapVig = new SentenciaPreparada(
              "SELECT e.CodigoEmpleado,Cast(Replace(Convert(varchar(10),fecha, 120), '-', '') as varchar(10)) as fecha"
            + " FROM nom10010 dyh"
            + " JOIN nom10001 e ON e.idempleado = DYH.idEmpleado"
            + " join nom10022 ti ON dyh.idtipoincidencia = ti.idtipoincidencia"
            + " WHERE codigoEmpleado = '@codigo' "
            + " AND dyh.Fecha = @fecha and ti.tipoimss = 'I'"
            + " ORDER BY CodigoEmpleado");

            // validaexclusividad passes the pattern with its quotes and LIKE escapes already
            // applied.
            sqlBuscaTabExc = new SentenciaPreparada(
                "SELECT name FROM tempdb..sysobjects WHERE name LIKE @nomtabla ");
        }

        private static string escapaSql(string aValor)
        {
            return aValor == null ? null : aValor.Replace("'", "''");
        }

        /// <summary>
        /// Returns the rows after giving the connection back to the pool. A failure is written to
        /// the console and rethrown as a new exception that names the statement, so callers get an
        /// exception and never null.
        /// </summary>
        protected ResultSet ejecutaQueryBuffer(SentenciaPreparada aSentencia, Parametros aParams)
        {
            Conexion conexion = null;
            try
            {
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

        public void setSesion(Sesion aSesion)
        {
            sesionActual = aSesion;
            // sesionActual is replaced even by null, but only a session not yet in gBuffers is
            // registered. A failed Add is ignored, and the new session still stays current.
            if (aSesion != null && gBuffers.ContainsKey(aSesion) == false)
            {
                try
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
                catch (Exception) { }
            }
        }

        public void cerrar()
        {
            // cerrarPools is called on the pool class itself, not on a connection held by this
            // object.
            PoolConexiones.cerrarPools();
        }

        //Nombre de los métodos existentes
        public void setCodigoEmpleado(string aCodigoEmpleado, int atipoper)
        {
            ResultSet r;
            Parametros p = new Parametros ();
            // The code is quote-escaped because the statement places it inside a SQL literal.
            // tipoper is an int and goes in as it is.
            p.setParametro("codigoempleado", escapaSql(aCodigoEmpleado) );
            p.setParametro("tipoper", atipoper );
            r = ejecutaQueryBuffer(sqlSalariosFechas, p);
            // Only the first row is read. Each column is parsed in its own try, so one bad value
            // falls back to 0 or "" without touching the others. For example, a null
            // sueldointegrado, or one that float.Parse rejects, leaves gSalInt at 0.
            if (r != null && r.next() )
            {
               try
               {
                    gcidPeriodo = Int32.Parse(r.getString("idperiodo"));
               }
               catch
               {
                    gcidPeriodo = 0;
               }
               try
               {
                    gidEmpleado = Int32.Parse(r.getString("idempleado"));
               }
               catch
               {
                    gidEmpleado = 0;
               }
               try
               {
                    gidTipoPeriodo = Int32.Parse(r.getString("idtipoperiodo"));
               }
               catch
               {
                    gidTipoPeriodo = 0;
               }
               try
               {
                    gBaseCot = r.getString("basecotizacionimss");
               }
               catch
               {
                    gBaseCot = "";
               }
               try
               {
                    gSalInt = float.Parse(r.getString("sueldointegrado"));
               }
               catch
               {
                    gSalInt = 0;
               }
               try
               {
                    gSalVar = float.Parse(r.getString("sueldovariable"));
               }
               catch
               {
                    gSalVar = 0;
               }
               try
               {
                    gSalMix = float.Parse(r.getString("csueldoMixto"));
               }
               catch
               {
                    gSalMix = 0;
               }
               try
               {
                    gFecSalInt = r.getString("fechasueldointegrado");
               }
               catch
               {
                    gFecSalInt = "";
               }
               try
               {
                    gFecSalVar = r.getString("fechasueldovariable");
               }
               catch
               {
                    gFecSalVar = "";
               }
               try
               {
                    gFecSalMix = r.getString("cfechasueldomixto");
               }
               catch
               {
                    gFecSalMix = "";
               }
            }
            else
            {
                // No row: nothing of the previous employee is kept for the salary changes.
                gcidPeriodo = gidEmpleado = gidTipoPeriodo = 0;
                gSalInt = gSalVar = gSalMix = 0;
                gBaseCot = gFecSalInt = gFecSalVar = gFecSalMix = "";
            }
            r.close();
        }

        //Regresa el salario variable obtenido de la ultima consulta de empleado
        public double salarioVariable()
        {
            // Widened from the float cached by setCodigoEmpleado, so it reflects the last employee
            // loaded, or 0.
            return gSalVar;
        }

        //Regresa el salario integrado obtenido de la ultima consulta de empleado
        public double salarioIntegrado()
        {
            return gSalInt;
        }

        //Regresa la fecha del salario integrado obtenido de la ultima consulta de empleado
        public string fechaSalarioIntegrado()
        {
            // dd/mm/yyyy text, as produced by the style 103 conversion in sqlSalariosFechas.
            return gFecSalInt;
        }

        //Regresa la fecha del salario variable obtenido de la ultima consulta de empleado
        public string fechaSalarioVariable()
        {
            return gFecSalVar;
        }

        public int modificaSalInt(float sueldo, string fecha)
        {
            Conexion conexion = null;
            try
            {
                // Only fecha is escaped; the cached values come from the employee query. fecha
                // must be dd/mm/yyyy text, because it goes through convert style 103 and is
                // compared as text with the cached date.
                fecha = escapaSql(fecha);
                conexion = PoolConexiones.getConexion((string)sesionActual.get("stringConexion"));
                string eje = ("BEGIN TRAN " +
                    "if '" + gFecSalInt + "' != '" + fecha + "' " +
                    "begin " +
                    "	INSERT INTO NOM10019 VALUES (" + gidEmpleado + " ,convert(DATETIME,'" + gFecSalInt + "',103) ,'I', " + gSalInt + " , " + gcidPeriodo + " , " + gidTipoPeriodo + "); " +
                    "	IF @@Error <> 0 GOTO TRATARERROR; " +
                    "	if '" + gBaseCot + "' = 'M' " +
                    "	begin " +
                    "		if (select COUNT(*) from nom10019 WHERE idempleado = " + gidEmpleado + " and fecha = convert(DATETIME,'" + gFecSalMix + "',103) and tiposueldo = 'M' ) >0 " +
                    "			begin " +
                    "				UPDATE NOM10019 SET sueldo = " + gSalMix + " WHERE idempleado = " + gidEmpleado + " and fecha = convert(DATETIME, '" + gFecSalMix + "', 103) and tiposueldo =  'M'; " +
                    "				IF @@Error <> 0 GOTO TRATARERROR; " +
                    "			end " +
                    "		else " +
                    "			begin " +
                    "               if (select cfechasueldomixto from nom10001 WHERE idempleado = "+ gidEmpleado + ") <> convert(DATETIME,'" + fecha + "', 103) " +
                    "               begin " +
                    "				    INSERT INTO NOM10019 VALUES (" + gidEmpleado + ", convert(DATETIME,'" + gFecSalMix + "', 103) ,'M'," + gSalMix + "," + gcidPeriodo + "," + gidTipoPeriodo + "); " +
                    "				    IF @@Error <> 0 GOTO TRATARERROR;" +
                    "               end; " +
                    "			end; " +
                    "	end; " +
                    "end;    " +
                    "if '" + gBaseCot + "'= 'M' " +
                    "		begin " +
                    "			UPDATE NOM10001 SET sueldointegrado = " + sueldo + ", fechasueldointegrado= convert(DATETIME,'" + fecha + "',103), csueldomixto = " + (sueldo + gSalVar) + " , cfechasueldomixto= convert(DATETIME,'" + fecha + "',103) WHERE idempleado = " + gidEmpleado + "; " +
                    "			IF @@Error <> 0 GOTO TRATARERROR; " +
                    "			UPDATE NOM10034 SET sueldointegrado = " + sueldo + ", fechasueldointegrado= convert(DATETIME,'" + fecha + "',103), csueldomixto = " + (sueldo + gSalVar) + ", cfechasueldomixto= convert(DATETIME,'" + fecha + "',103) WHERE idempleado = " + gidEmpleado + "  and cidperiodo = " + gcidPeriodo + "; " +
                    "			IF @@Error <> 0 GOTO TRATARERROR; " +
                    "		end " +
                    "   else " +
                    "		begin " +
                    "			UPDATE NOM10001 SET sueldointegrado = " + sueldo + ", fechasueldointegrado= convert(DATETIME,'" + fecha + "',103) WHERE idempleado = " + gidEmpleado + "; " +
                    "			IF @@Error <> 0 GOTO TRATARERROR; " +
                    "			UPDATE NOM10034 SET sueldointegrado = " + sueldo + ", fechasueldointegrado= convert(DATETIME,'" + fecha + "',103) WHERE idempleado = " + gidEmpleado + "  and cidperiodo = " + gcidPeriodo + "; " +
                    "			IF @@Error <> 0 GOTO TRATARERROR; " +
                    "		end; " +
                    "UPDATE NOM10001 SET calculado = 'false' WHERE idempleado = " + gidEmpleado + "; " +
                    "IF @@Error <> 0 GOTO TRATARERROR; " +
                    "COMMIT TRAN " +
                    "GOTO SALIR " +
                    
                    "TRATARERROR: " +
                    "		ROLLBACK TRAN " +
                    
                    "SALIR: ");                
                // Nothing from the batch is read, so its reader is closed at once, before the
                // connection goes back to the pool.
                conexion.ejecutaQuery(eje).Close();
                conexion.cerrar();
            }
            catch (Exception w)
            {
                if (conexion != null) conexion.cerrar();
                // An error whose message contains "duplicate" gives -2, and any other error gives
                // -1. Success gives 0.
                if (w.Message.Contains("duplicate"))
                {
                    return -2;
                }
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Same batch as modificaSalInt, applied to the variable salary. The old values are
        /// archived as a 'V' row, the sueldovariable columns are updated, and under base 'M' mixed
        /// becomes sueldo + gSalInt.
        /// </summary>
        public int modificaSalVar(float sueldo, string fecha)
        {
            Conexion conexion = null;
            try
            {
                fecha = escapaSql(fecha);
                conexion = PoolConexiones.getConexion((string)sesionActual.get("stringConexion"));
                string eje = ("BEGIN TRAN " +
                    "if '" + gFecSalVar + "' != '" + fecha + "' " +
                    "begin " +
                    "	INSERT INTO NOM10019 VALUES (" + gidEmpleado + " ,convert(DATETIME,'" + gFecSalVar + "',103) ,'V', " + gSalVar + " , " + gcidPeriodo + " , " + gidTipoPeriodo + "); " +
                    "	IF @@Error <> 0 GOTO TRATARERROR; " +
                    "	if '" + gBaseCot + "' = 'M' " +
                    "	begin " +
                    "		if (select COUNT(*) from nom10019 WHERE idempleado = " + gidEmpleado + " and fecha = convert(DATETIME,'" + gFecSalMix + "',103) and tiposueldo = 'M' ) >0 " +
                    "			begin " +
                    "				UPDATE NOM10019 SET sueldo = " + gSalMix + " WHERE idempleado = " + gidEmpleado + " and fecha = convert(DATETIME, '" + gFecSalMix + "', 103) and tiposueldo =  'M'; " +
                    "				IF @@Error <> 0 GOTO TRATARERROR; " +
                    "			end " +
                    "		else " +
                    "			begin " +
                    "               if (select cfechasueldomixto from nom10001 WHERE idempleado = "+ gidEmpleado + ") <> convert(DATETIME, '" + fecha + "', 103) " +
                    "               begin " +
                    "				    INSERT INTO NOM10019 VALUES (" + gidEmpleado + ", convert(DATETIME,'" + gFecSalMix + "', 103) ,'M'," + gSalMix + "," + gcidPeriodo + "," + gidTipoPeriodo + "); " +
                    "				    IF @@Error <> 0 GOTO TRATARERROR;" +
                    "                end; " +
                    "			end; " +
                    "	end; " +
                    "end;    " +
                    "if '" + gBaseCot + "'= 'M' " +
                    "		begin " +
                    "			UPDATE NOM10001 SET sueldovariable = " + sueldo + ", fechasueldovariable= convert(DATETIME,'" + fecha + "',103), csueldomixto = " + (sueldo + gSalInt) + " , cfechasueldomixto= convert(DATETIME,'" + fecha + "',103) WHERE idempleado = " + gidEmpleado + "; " +
                    "			IF @@Error <> 0 GOTO TRATARERROR; " +
                    "			UPDATE NOM10034 SET sueldovariable = " + sueldo + ", fechasueldovariable= convert(DATETIME,'" + fecha + "',103), csueldomixto = " + (sueldo + gSalInt) + ", cfechasueldomixto= convert(DATETIME,'" + fecha + "',103) WHERE idempleado = " + gidEmpleado + "  and cidperiodo = " + gcidPeriodo + "; " +
                    "			IF @@Error <> 0 GOTO TRATARERROR; " +
                    "		end " +
                    "   else " +
                    "		begin " +
                    "			UPDATE NOM10001 SET sueldovariable = " + sueldo + ", fechasueldovariable= convert(DATETIME,'" + fecha + "',103) WHERE idempleado = " + gidEmpleado + "; " +
                    "			IF @@Error <> 0 GOTO TRATARERROR; " +
                    "			UPDATE NOM10034 SET sueldovariable = " + sueldo + ", fechasueldovariable= convert(DATETIME,'" + fecha + "',103) WHERE idempleado = " + gidEmpleado + "  and cidperiodo = " + gcidPeriodo + "; " +
                    "			IF @@Error <> 0 GOTO TRATARERROR; " +
                    "		end; " +
                    "UPDATE NOM10001 SET calculado = 'false' WHERE idempleado = " + gidEmpleado + "; " +
                    "IF @@Error <> 0 GOTO TRATARERROR; " +
                    "COMMIT TRAN " +
                    "GOTO SALIR " +
                        
                    "TRATARERROR: " +
                    "		ROLLBACK TRAN " +

                    "SALIR: ");
                conexion.ejecutaQuery(eje).Close();
                conexion.cerrar();
            }
            catch (Exception w)
            {
                if (conexion != null) conexion.cerrar();
                // Return codes match modificaSalInt: -2 for a "duplicate" message and -1 for any
                // other error.
                if (w.Message.Contains("duplicate"))
                {
                    return -2;
                }
                return -1;
            }
            return 0;
        }

        public int ArchivoNomSalario(string rutaempresa, string NomEmpresa, string NomTipoPer, float sueldo, int fecha)
        {
          try
          {
            //Se guarda el nuevo salario en el archivo nomsalario.ini
            if (!WritePrivateProfileString(NomTipoPer + "__I", gidEmpleado.ToString(), fecha + ",I," + sueldo, rutaempresa + "nomSalario.ini"))
                return -1;
            if (!WritePrivateProfileString("Empresa", "Nombre", NomEmpresa , rutaempresa + "nomSalario.ini"))
                return -1;
          }
          catch
          {
            return -1;
          }
          return 0;
        }

        public int ArchivoNomSalarioGeneral(string rutaempresa, string NomEmpresa, string NomTipoPer, float sueldo, int fecha, string tipoSalario)
        {
            //Se guarda el nuevo salario en el archivo nomsalario.ini

            string mantipo;
            // Only "I" and "V" are accepted; anything else returns -1 before the file is touched.
            // The section is NomTipoPer plus "__I" or "__V", and the value puts tipoSalario
            // between fecha and sueldo.
            if (tipoSalario == "I")
            {
                mantipo = NomTipoPer + "__I";
            }
            else if (tipoSalario == "V")
            {
                mantipo = NomTipoPer + "__V";
            }
            else
            {
                return -1;
            }
            try
            {
                if (!WritePrivateProfileString(mantipo, gidEmpleado.ToString(), fecha + "," + tipoSalario + "," + sueldo, rutaempresa + "nomSalario.ini"))
                    return -1;
                if (!WritePrivateProfileString("Empresa", "Nombre", NomEmpresa, rutaempresa + "nomSalario.ini"))
                    return -1;
            }
            catch
            {
                return -1;
            }
            return 0;
        }

        public bool estaincapacitado(string codigo, string fecha)
        {
            bool regresa = false;
            Parametros p = new Parametros ();
            p.setParametro ("codigo", escapaSql(codigo) );
            p.setParametro ("fecha", "'" + escapaSql(fecha) + "'" );
            ResultSet c = ejecutaQueryBuffer(sqlIncapHist, p);
            if (c != null && c.next())
            {
                regresa = true;
            }

            if (regresa == false) 
            {
                c.close();
                c = ejecutaQueryBuffer(sqlIncapVig, p);
                if (c != null && c.next())
                {
                    regresa = true;
                }
            }
            c.close();
            return regresa;
        }


        /// <summary>
        /// Drops the global temp table for this company and machine, then the one with no suffix.
        /// The company name is escaped two ways: quotes are doubled for the OBJECT_ID string
        /// literal, and ] is doubled for the bracketed name. So a]b on machine PC becomes
        /// [##nomExcEmpresaa]]b_PC]. Any failure returns the connection and gives -1.
        /// </summary>
        public int bBorraArchivoCtrlExclusivo(string sBDEmpresaAct)
        {
            Conexion conexion = null;
            try
            {
                string w;
                string compname = System.Environment.MachineName;
                string bddTexto = escapaSql(sBDEmpresaAct);
                string bddTabla = sBDEmpresaAct == null ? null : sBDEmpresaAct.Replace("]", "]]");
                conexion = PoolConexiones.getConexion((string)sesionActual.get("stringConexion"));
                w = "IF OBJECT_ID('tempdb..##nomExcEmpresa" + bddTexto + "_" + compname + "') IS NOT NULL Drop Table [##nomExcEmpresa" + bddTabla + "_" + compname + "] ";
                conexion.ejecutaQuery(w).Close();
                w = "IF OBJECT_ID('tempdb..##nomExcEmpresa') IS NOT NULL Drop Table [##nomExcEmpresa]";
                conexion.ejecutaQuery(w).Close();
                conexion.cerrar();
           }
           catch (Exception)
           {
               if (conexion != null) conexion.cerrar();
               return -1;
           }
            return 0;
        }

        /// <summary>
        /// True if the company's global temp table exists, whichever machine created it: the name
        /// is matched as text, then "_" and any machine name.
        /// </summary>
        public bool validaexclusividad(string sBDEmpresaAct)
        {
            Parametros p = new Parametros ();
            // Quotes are doubled first, then [, _ and % are bracketed so LIKE takes them
            // literally. The trailing [_]% matches the underscore and any machine name, so Emp_1
            // gives '##nomExcEmpresaEmp[_]1[_]%'. Concatenating with "" turns a null name into an
            // empty one.
            p.setParametro ("nomtabla","'##nomExcEmpresa" + escapaSql("" + sBDEmpresaAct).Replace("[", "[[]").Replace("_", "[_]").Replace("%", "[%]") + "[_]%'" );
            ResultSet rValExc = ejecutaQueryBuffer(sqlBuscaTabExc, p);
            if (rValExc != null && rValExc.next())
            {
                rValExc.close();
                return true;
            }
            rValExc.close();
            return false;
        }

        public string unCrip (string PassCrip)
        {
            // Delegates to the current session's desencriptar, so it throws a
            // NullReferenceException after setSesion was given null.
            return sesionActual.desencriptar(PassCrip);
        }
    }
}
