/*
 * Declares the contracts the SDK exposes to COM callers; each attributed interface has a fixed
 * Guid and is dispatch-only, so a caller reaches every member by its DispId rather than by its
 * position in the declaration. Eight catalog interfaces share one shape: a setSesion method taking
 * connection details, buscaPrimero and buscaSiguiente methods returning int, and properties for
 * record fields. ISdkHojaElectronica and ISdkModificacionSBC take a Sesion object instead of
 * separate strings, and ISesion describes a session contract. ResultSet carries no COM attributes
 * and declares a row-by-row reader with column access by index or by name.
 */
using System.Runtime.InteropServices;

namespace SdkHojaElectronica
{
	//--------------------------------------------------------------------------------------------
	[Guid("0DB93AEB-8A09-4E1B-AB67-545CA7F2135B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkCatalogoSATTipoContrato
	//--------------------------------------------------------------------------------------------
	{
		/// <summary>
		/// DispIds 1 to 3 here, as in the other catalog interfaces, are the numbers dispatch
		/// callers bind to, so renumbering any of them breaks existing callers even if every name
		/// stays the same.
		/// </summary>
		[DispId(1)]
		int buscaPrimero();

		[DispId(2)]
		int buscaSiguiente();

		/// <summary>
		/// This setSesion takes no database name, only server and credentials; ISdkListaEmpresas
		/// uses the same three-argument form, while the other catalog interfaces put aBDD first.
		/// </summary>
		[DispId(3)]
		void setSesion(string aServer, string aNombreUsuario, string aPassword);

		/// <summary>
		/// Both properties here are get-only, whereas the other catalog interfaces declare their
		/// record properties with get and set.
		/// </summary>
		[DispId(4)]
		string nombreTipoContrato { get; }

		[DispId(5)]
		string clave { get; }
	}

	//--------------------------------------------------------------------------------------------
	[Guid("CD9B8073-5527-4ce9-B6CE-5F11050D6B78")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkConceptosIncidencias
	//--------------------------------------------------------------------------------------------
	{
		[DispId(1)]
		int buscaPrimero();

		[DispId(2)]
		int buscaSiguiente();

		/// <summary>
		/// aBDD comes ahead of server and credentials, and callers that pass arguments by position
		/// depend on this order.
		/// </summary>
		[DispId(3)]
		void setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword);

		[DispId(4)]
		string nombreconcepto { get; set; }

		/// <summary>
		/// id is a string here, as in ISdkIncidencias and ISdkTiposPeriodos, while ISdkEmpleados
		/// and ISdkListaEmpresas declare id as int.
		/// </summary>
		[DispId(5)]
		string id { get; set; }
	}

	//--------------------------------------------------------------------------------------------
	[Guid("A772EC39-A2F2-47ed-BDF5-3C3F82CA332D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkDepartamentos
	//--------------------------------------------------------------------------------------------
	{
		[DispId(1)]
		int buscaPrimero();

		[DispId(2)]
		int buscaSiguiente();

		[DispId(3)]
		void setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword);

		[DispId(4)]
		string descripcion { get; set; }
	}

	//--------------------------------------------------------------------------------------------
	[Guid("439D5EE4-B7FC-4168-BE3E-5C330E765B21")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkEmpleados
	//--------------------------------------------------------------------------------------------
	{
		[DispId(1)]
		int buscaPrimero();

		[DispId(2)]
		int buscaSiguiente();

		[DispId(3)]
		void setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword);

		/// <summary>
		/// The employee carries both this int id and the string codigo at DispId 10, so callers
		/// must pick the identifier that a given member expects.
		/// </summary>
		[DispId(4)]
		int id { get; set; }

		[DispId(5)]
		string departamento { get; set; }

		[DispId(6)]
		string tipoperiodo { get; set; }

		[DispId(7)]
		string registroIMSS { get; set; }

		[DispId(8)]
		string estado { get; set; }

		/// <summary>
		/// fechabaja is declared as a string, so any date parsing or formatting rests with whoever
		/// reads or sets it.
		/// </summary>
		[DispId(9)]
		string fechabaja { get; set; }

		[DispId(10)]
		string codigo { get; set; }
	}

	//--------------------------------------------------------------------------------------------
	[Guid("B61B552C-0855-4498-8DAC-E0F718D34FEC")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkHojaElectronica
	//--------------------------------------------------------------------------------------------
	{
		/// <summary>
		/// The parameter type is nested in TSdkHojaElectronica, so this interface and that class
		/// have to be kept in step.
		/// </summary>
		[DispId(1)]
		void setModoEjecucion(TSdkHojaElectronica.modo aModoEjecucion);

		[DispId(2)]
		void cerrar();

		/// <summary>
		/// Periods here are given as a short ejercicio plus a short range of period numbers;
		/// fImporteMovimiento below takes the same six arguments in the same order and then adds
		/// aCampo and aTipoPeriodo.
		/// </summary>
		[DispId(3)]
		double fMovimiento(string aCodigoEmpleado, int aNumeroConcepto, string aTipoConcepto, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal);

		/// <summary>
		/// Unlike the catalog interfaces, the session arrives as a single Sesion object rather than
		/// as server, database and credential strings.
		/// </summary>
		[DispId(4)]
		void setSesion(Sesion aSesion);

		[DispId(5)]
		double fImporteMovimiento(string aCodigoEmpleado, int aNumeroConcepto, string aTipoConcepto, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal, string aCampo, string aTipoPeriodo);

		[DispId(6)]
		string NombreConc(int aNumeroConcepto, string aTipoConcepto);

		[DispId(7)]
		double SBC(string aCodigoEmpleado);

		[DispId(8)]
		double SBCySALDIARIO(string aCodigoEmpleado, string aCampo);

		[DispId(9)]
		string NOMBREEMPLEADO(string aCodigoEmpleado);

		[DispId(10)]
		string ESTADOEMPL(string codigoempleado);

		[DispId(11)]
		string BASECOTIZACION(string codigoempleado);

		[DispId(12)]
		string FECHAALTABAJAREING(string codigoempleado, string aCampo);

		[DispId(13)]
		double ACUMULADO(string codigoempleado, string NombreAcumulado, short Ejercicio, short MesInicial, short MesFinal);

		[DispId(14)]
		double SALARIOMINIMO(string aZONA);

		[DispId(15)]
		string DatoEmpresa(string aCampo);

		/// <summary>
		/// DispId 16 is skipped; gaps are allowed because each caller binds by id, and the unused
		/// number could later be assigned without clashing.
		/// </summary>
		[DispId(17)]
		string DATOEMPLEADO(string codigoempleado, string aCampo);

		[DispId(18)]
		string DATOEMPLEADOPERIODO(string aCodigoEmpleado, string aTipoPeriodo, short aEjercicio, short aNumPeriodo, string aCampo);

		[DispId(19)]
		string DATOPERIODO(string aPeriodo, short aEjercicio, short aNumPeriodo, string aNumCampo);

		[DispId(20)]
		double DIASSEPT(string aCodigoEmpleado, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal);

		[DispId(21)]
		double fCalculaDias(string aCodigoEmpleado, string aTipoDias, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal);

		/// <summary>
		/// MOVIMIENTO_TIPOPER takes a tipo periodo where fMovimiento takes an employee code; the
		/// remaining five arguments match in type and order.
		/// </summary>
		[DispId(22)]
		double MOVIMIENTO_TIPOPER(string aTipoPeriodo, int aNumeroConcepto, string aTipoConcepto, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal);

		[DispId(23)]
		double INCIDENCIA(string aCodigoEmpleado, string aClaveIncidencia, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal);

		[DispId(24)]
		double BUSCAINCIDENCIAS(string aCodigoEmpleado, string aTipoIMSS, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal);

		[DispId(25)]
		double DIASTRABySEPTPRO_HISTORICO(string aCodigoEmpleado, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal, string aCampo);

		[DispId(26)]
		double ACUMULADOPERIODO(string aCodigoEmpleado, string aNombreAcumulado, short aEjercicio, short aPeriodoInicial, short aPeriodoFinal, string aTipoPeriodo);

		[DispId(27)]
		string Foto_Empleado(string aCodigoEmpleado, string temp_path);

		/// <summary>
		/// Here ejercicio and period number are strings, whereas the earlier period members take
		/// them as short, so callers must pass the type each member declares.
		/// </summary>
		[DispId(28)]
		string buscaPeriodo(string aTipoPeriodo, string aEjercicio, string aNumeroPeriodo);

		[DispId(29)]
		string buscaPeriodoActual(string aCampo, int aTipoPeriodo);

		[DispId(30)]
		string DatoEmpleado2(string aCampo, string aCodigoEmpleado);

		[DispId(31)]
		double FechaPeriodo(string aCampo, string aEjercicio, string aNumeroperiodo, string aIdtipoperiodo);

		[DispId(32)]
		double ExisteConcepto(string aTabla, string aIdEmpleado, string aIdConcepto, string aIdPeriodo);

		/// <summary>
		/// All eight arguments are strings, including the ids and the date, so callers send them
		/// already formatted as text.
		/// </summary>
		[DispId(33)]
		double agregaPDO(string aTipoConcepto, string aTipo, string aTabla, string aContenidoCelda, string aCadenaFecha, string aIdEmpleado, string aIdPeriodo, string aIdConcepto);

		[DispId(34)]
		double updateNomDates(string aTabla);

		[DispId(35)]
		string BuscaFechaPeriodo(string aEjercicio, string aNumeroPeriodo, string aIdTipoPeriodo, string aCampo);

		[DispId(36)]
		string DatoEmpleadoPeriodo2(string aIdEmpleado, string cIdPeriodo, string aFecha);

		[DispId(37)]
		double InsertarVaciones(string aIdEmpleado, string aCelda, string aDiasVacaciones, string aFinVacaciones, string aTimeStamp, string aFechaIncidencia);

		[DispId(38)]
		string BuscaVacaciones(string aIdEmpleado, string aFechaInicio);

		[DispId(39)]
		double DatoIncidencia(string aCampo, string aTabla, string aIdEmpleado, string aFecha);

		/// <summary>
		/// This is the only member of the interface whose first parameter is a bool; the rest of
		/// its arguments are strings.
		/// </summary>
		[DispId(40)]
		double InsertarRegistroIncidencias1(bool aReemplazarIncidencia, string aTabla, string aIdTipoIncidencia, string aValor, string aTimeStamp, string aIdPeriodo, string aIdEmpleado, string aFecha, string aIdTarjetaVacaciones);

		/// <summary>
		/// The second variant takes no bool and orders its strings differently from
		/// InsertarRegistroIncidencias1, with aTabla first and aTimeStamp last.
		/// </summary>
		[DispId(41)]
		double InsertarRegistroIncidencias2(string aTabla, string aIdPeriodo, string aIdEmpleado, string aidIncidencia, string aIdTarjetaVacaciones, string aFechaIncidencia, string aValor, string aTimeStamp);

		/// <summary>
		/// SBCVIG and SBCVIGFECHA take the same three strings, period number then employee code
		/// then ejercicio, and differ only in returning double versus string.
		/// </summary>
		[DispId(42)]
		double SBCVIG(string aNumeroPeriodo, string aCodigoEmpleado, string aEjercicio);

		[DispId(43)]
		string SBCVIGFECHA(string aNumeroPeriodo, string aCodigoEmpleado, string aEjercicio);

		[DispId(44)]
		double cambiaEstadoCalculado(string aValor, string aCadenaFecha, string aIdEmpleado, string aTipoPeriodo);

		[DispId(45)]
		string IMSSBAJA(string aCodigoEmpleado, string aCampo);

		[DispId(46)]
		string IMSSBAJAANT(string aCodigoEmpleado, string aCampo);

		[DispId(47)]
		string IMSSREINGRESO(string aCodigoEmpleado, string aCampo);

		[DispId(48)]
		string IMSSREINGRESOANT(string aCodigoEmpleado, string aCampo);

		[DispId(49)]
		string IMSSMODIFICACION(string aCodigoEmpleado, string aCampo);

		[DispId(50)]
		string IMSSMODIFICACIONANT(string aCodigoEmpleado, string aCampo);

		[DispId(51)]
		string SBCANT(string aCodigoEmpleado, string aEjercicio, string aNumeroPeriodo);

		[DispId(52)]
		double FechaEmpPeriodo(string aIdEmpleado, string aIdtipoperiodo);

		/// <summary>
		/// This member returns bool, where most members of the interface return double or string.
		/// </summary>
		[DispId(53)]
		bool fExisteReciboConMovimientoso(string aIdEmpleado, string aIdPeriodo);

		/// <summary>
		/// The CTP variants replace the short ejercicio and period range with aFechaInicio and
		/// aFechaFin strings and add a join string and a filter string for the tipo periodo, as do
		/// fImporteMovimientoCTP, fCalculaDiasCTP, fIncidencia_CTP and fAcumuladoPeriodo_CTP.
		/// </summary>
		[DispId(54)]
		double fMovimientoCTP(string aCodigoEmpleado, int aNumeroConcepto, string aTipoConcepto, string aFechaInicio, string aFechaFin, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo);

		[DispId(55)]
		double fImporteMovimientoCTP(string aCodigoEmpleado, int aNumeroConcepto, string aTipoConcepto, string aFechaInicio, string aFechaFin, string aCampo, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo);

		[DispId(56)]
		double fCalculaDiasCTP(string aCodigoEmpleado, string aTipoDias, string aFechaInicio, string aFechaFin, string aJoinTipoPeriodo, string aFiltroTipoPeriodo);

		[DispId(57)]
		double fMovimientoTipoPerCTP(int aNumeroConcepto, string aTipoConcepto, string aFechaInicio, string aFechaFin, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo);

		/// <summary>
		/// These three take a single aFecha in place of the period number and ejercicio used by
		/// SBCVIG, SBCVIGFECHA and SBCANT; note fSBCAnt_CTP returns double while SBCANT returns
		/// string.
		/// </summary>
		[DispId(58)]
		double fSBCVig_CTP(string aCodigoEmpleado, string aFecha);

		[DispId(59)]
		string fSBCVigFecha_CTP(string aCodigoEmpleado, string aFecha);

		[DispId(60)]
		double fSBCAnt_CTP(string aCodigoEmpleado, string aFecha);

		[DispId(61)]
		double fIncidencia_CTP(string aCodigoEmpleado, string aClaveIncidencia, string aFechaInicio, string aFechaFin, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo);

		[DispId(62)]
		double fAcumuladoPeriodo_CTP(string aCodigoEmpleado, string aNombreAcumulado, string aFechaInicio, string aFechaFin, string aJoinFiltrotipoPeriodo, string aFiltroTipoPeriodo);

		/// <summary>
		/// Both update members take aTabla first and the RFC and postal code strings, with this one
		/// also taking the three name parts.
		/// </summary>
		[DispId(63)]
		double ActualizaNombreCodigoPostal(string aTabla, string aNombre, string aPaterno, string aMaterno, string aRFCEmpleado, string aCP);

		[DispId(64)]
		double ActualizaCodigoPostal34(string aTabla, string aRFCEmpleado, string aCP);
	}

	//--------------------------------------------------------------------------------------------
	[Guid("52C42534-6E2A-4252-A91E-1FED992CD0C4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkIncidencias
	//--------------------------------------------------------------------------------------------
	{
		[DispId(1)]
		int buscaPrimero();

		[DispId(2)]
		int buscaSiguiente();

		[DispId(3)]
		void setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword);

		[DispId(4)]
		string nombreincidencia { get; set; }

		[DispId(5)]
		string id { get; set; }

		[DispId(6)]
		string gtipoincidencia { get; set; }
	}

	//--------------------------------------------------------------------------------------------
	[Guid("CE078715-4124-4bd5-8B6B-DC0759717664")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkListaEmpresas
	//--------------------------------------------------------------------------------------------
	{
		[DispId(1)]
		int buscaPrimero();

		[DispId(2)]
		int buscaSiguiente();

		/// <summary>
		/// id and ejercicio are int here, while nombre and nombrebdd are strings.
		/// </summary>
		[DispId(3)]
		int id { get; set; }

		[DispId(4)]
		string nombre { get; set; }

		[DispId(5)]
		string nombrebdd { get; set; }

		[DispId(6)]
		int ejercicio { get; set; }

		/// <summary>
		/// setSesion sits at DispId 7 in this interface rather than 3, so code that assumes a
		/// shared DispId across the catalog interfaces would call the wrong member.
		/// </summary>
		[DispId(7)]
		void setSesion(string aServer, string aNombreUsuario, string aPassword);

		/// <summary>
		/// LoginHE and RegresaNivel both take two string arguments; one returns int and the other
		/// string.
		/// </summary>
		[DispId(8)]
		int LoginHE(string aCampo, string aCampo2);

		[DispId(9)]
		string RegresaNivel(string aCampo, string aCampo2);
	}

	//--------------------------------------------------------------------------------------------
	[Guid("1052C251-5691-42DA-8CB6-AD6B4A3DD037")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkModificacionSBC
	//--------------------------------------------------------------------------------------------
	{
		[DispId(1)]
		void setSesion(Sesion aSesion);

		/// <summary>
		/// The employee code and an int tipo periodo are passed together in one call.
		/// </summary>
		[DispId(2)]
		void setCodigoEmpleado(string aCodigoEmpleado, int atipoper);

		[DispId(3)]
		double salarioVariable();

		[DispId(4)]
		double salarioIntegrado();

		[DispId(5)]
		string fechaSalarioIntegrado();

		[DispId(6)]
		string fechaSalarioVariable();

		/// <summary>
		/// The modifying members take sueldo as float, so values go in at single precision while
		/// salarioVariable and salarioIntegrado return double.
		/// </summary>
		[DispId(7)]
		int modificaSalInt(float sueldo, string fecha);

		[DispId(8)]
		int modificaSalVar(float sueldo, string fecha);

		/// <summary>
		/// fecha is an int here, unlike the string fecha of modificaSalInt and modificaSalVar.
		/// </summary>
		[DispId(9)]
		int ArchivoNomSalario(string rutaempresa, string NomEmpresa, string NomTipoPer, float sueldo, int fecha);

		/// <summary>
		/// DispId 13 is declared before 10 to 12; binding is by id, not position, so declaration
		/// order does not matter. This member adds tipoSalario after the five arguments of
		/// ArchivoNomSalario.
		/// </summary>
		[DispId(13)]
		int ArchivoNomSalarioGeneral(string rutaempresa, string NomEmpresa, string NomTipoPer, float sueldo, int fecha, string tipoSalario);

		/// <summary>
		/// estaincapacitado takes the employee code and date as strings and returns bool.
		/// </summary>
		[DispId(10)]
		bool estaincapacitado(string codigo, string fecha);

		[DispId(11)]
		int bBorraArchivoCtrlExclusivo(string sBDEmpresaAct);

		[DispId(12)]
		bool validaexclusividad(string sBDEmpresaAct);

		[DispId(12)]
		string unCrip(string PassCrip);
	}

	//--------------------------------------------------------------------------------------------
	[Guid("C69CCE3D-1A6D-4260-846A-46248EE0313F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkRegistrosPatronales
	//--------------------------------------------------------------------------------------------
	{
		[DispId(1)]
		int buscaPrimero();

		[DispId(2)]
		int buscaSiguiente();

		[DispId(3)]
		void setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword);

		[DispId(4)]
		string registroimss { get; set; }
	}

	//--------------------------------------------------------------------------------------------
	[Guid("49132097-AB66-4e46-B264-0D2C1CAA2191")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISdkTiposPeriodos
	//--------------------------------------------------------------------------------------------
	{
		[DispId(1)]
		int buscaPrimero();

		[DispId(2)]
		int buscaSiguiente();

		[DispId(3)]
		void setSesion(string aBDD, string aServer, string aNombreUsuario, string aPassword);

		[DispId(4)]
		string tipoperiodo { get; set; }

		[DispId(5)]
		string id { get; set; }
	}

	//--------------------------------------------------------------------------------------------
	[Guid("F27B94EF-C6FC-457b-8DDF-94726BF80B1D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISesion
	//--------------------------------------------------------------------------------------------
	{
		/// <summary>
		/// The three setters take growing argument lists; in setEmpresaServidorUsuario the server
		/// moves to last place, after user and password, unlike setEmpresaServidor.
		/// </summary>
		[DispId(1)]
		void setEmpresa(string aNombreBD);

		[DispId(2)]
		void setEmpresaServidor(string aNombreBD, string aServidor);

		/// <summary>
		/// bdd and servidor are read-write, so a session's database and server can also be set
		/// directly without the setter methods.
		/// </summary>
		[DispId(3)]
		string bdd { get; set; }

		[DispId(4)]
		string servidor { get; set; }

		[DispId(5)]
		void setEmpresaServidorUsuario(string aNombreBD, string aNombreUsuario, string aPassword, string aServidor);
	}

	//--------------------------------------------------------------------------------------------
	public interface ResultSet
	//--------------------------------------------------------------------------------------------
	{
		/// <summary>
		/// next returns bool, and the getters below read columns of the row the reader is on.
		/// </summary>
		bool next();

		object getObject(int aColumna);

		/// <summary>
		/// getString has two overloads, one keyed by column name and one by column index; getObject
		/// has only the index form.
		/// </summary>
		string getString(string aNombreColumna);

		string getString(int aColumna);

		int getColumnCount();

		/// <summary>
		/// getColumnCount and getColumnName together let a caller list a row's columns by index
		/// without knowing their names beforehand.
		/// </summary>
		string getColumnName(int aColumn);

		/// <summary>
		/// Binary data can be read only by column name; there is no getBytes overload taking an
		/// index.
		/// </summary>
		byte[] getBytes(string aNombreColumna);

		void close();
	}
}
