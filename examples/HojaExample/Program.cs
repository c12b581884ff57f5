/*
 * Console example that calls the SDK classes only through their interfaces, in one fixed order,
 * with the connection data taken from the command line. It first walks companies and employees
 * with the buscaPrimero/buscaSiguiente cursor. It then builds one Sesion, shared by the
 * spreadsheet object and the salary object. The employee's idtipoperiodo and the current ejercicio
 * and numeroperiodo, all read as text, feed every later call. When a salary and a date are given,
 * it also calls modificaSalInt and ArchivoNomSalario and prints the ini file written to the
 * temporary folder.
 */
using System;
using System.Globalization;
using System.IO;
using SdkHojaElectronica;

// Hace la parte de la hoja de calculo: crea las clases del SDK y las llama por sus interfaces.
// Uso: mono HojaExample.exe <servidor> <usuario> <password> <base de la empresa> <codigo de empleado> [<nuevo salario integrado> <fecha dd/MM/yyyy>]
class Program
{
    static void Main(string[] args)
    {
        // Fewer than five arguments throws IndexOutOfRangeException here, before any SDK object is
        // created.
        string servidor = args[0], usuario = args[1], password = args[2], bdd = args[3], codigo = args[4];

        ISdkListaEmpresas empresas = new TSdkListaEmpresas();
        empresas.setSesion(servidor, usuario, password);
        // The cursor methods return 1 while a record is current, and any other value ends the
        // loop; each record's fields are read from the object's own properties.
        for (int r = empresas.buscaPrimero(); r == 1; r = empresas.buscaSiguiente())
            Console.WriteLine("Empresa: " + empresas.id + " " + empresas.nombre + " (" + empresas.nombrebdd + ", " + empresas.ejercicio + ")");

        ISdkEmpleados empleados = new TSdkEmpleados();
        empleados.setSesion(bdd, servidor, usuario, password);
        for (int r = empleados.buscaPrimero(); r == 1; r = empleados.buscaSiguiente())
            Console.WriteLine("Empleado: " + empleados.codigo + " " + empleados.departamento + " " + empleados.tipoperiodo + " " + empleados.estado);

        Sesion sesion = new Sesion();
        sesion.setEmpresaServidorUsuario(bdd, usuario, password, servidor);
        ISdkHojaElectronica hoja = new TSdkHojaElectronica();
        hoja.setSesion(sesion);
        // The period type comes back as text and is passed through int.Parse wherever an int is
        // needed, so a non-numeric value throws FormatException at the first such call.
        string tipo = hoja.DATOEMPLEADO(codigo, "idtipoperiodo");

        ISdkModificacionSBC sbc = new TSdkModificacionSBC();
        sbc.setSesion(sesion);
        sbc.setCodigoEmpleado(codigo, int.Parse(tipo));
        // Runs only with seven or more arguments, so a salary given without its date skips the
        // whole branch.
        if (args.Length > 6)
        {
            float sueldo = float.Parse(args[5], CultureInfo.InvariantCulture);
            Console.WriteLine("modificaSalInt: " + sbc.modificaSalInt(sueldo, args[6]));
            sbc.setCodigoEmpleado(codigo, int.Parse(tipo));
            // The same dd/MM/yyyy argument goes to modificaSalInt as text but to ArchivoNomSalario
            // as a yyyyMMdd integer, built by parsing it and formatting it back; a date in any
            // other form throws FormatException here, after modificaSalInt has already run.
            int fecha = int.Parse(DateTime.ParseExact(args[6], "dd/MM/yyyy", CultureInfo.InvariantCulture).ToString("yyyyMMdd"));
            Console.WriteLine("ArchivoNomSalario: " + sbc.ArchivoNomSalario(Path.GetTempPath(), bdd, "Tipo" + tipo, sueldo, fecha));
            // Reads nomSalario.ini from the temporary folder that was handed to ArchivoNomSalario;
            // if no such file is there, File.ReadAllText throws FileNotFoundException.
            Console.WriteLine(File.ReadAllText(Path.Combine(Path.GetTempPath(), "nomSalario.ini")));
        }
        Console.WriteLine("Salario integrado: " + sbc.salarioIntegrado() + " desde " + sbc.fechaSalarioIntegrado());
        Console.WriteLine("Salario variable: " + sbc.salarioVariable() + " desde " + sbc.fechaSalarioVariable());

        string ejercicio = hoja.buscaPeriodoActual("ejercicio", int.Parse(tipo));
        string numero = hoja.buscaPeriodoActual("numeroperiodo", int.Parse(tipo));
        Console.WriteLine("Directo: " + string.Join(" | ", Celdas(hoja, codigo, tipo, ejercicio, numero)));
        ISdkHojaElectronica buffer = new TSdkHojaElectronica();
        // Celdas runs twice on this object: the results of the first pass, in MODO_ANALISIS, are
        // discarded, and only the second pass, in MODO_CALCULO, is printed beside the Directo
        // line.
        buffer.setModoEjecucion(TSdkHojaElectronica.modo.MODO_ANALISIS);
        buffer.setSesion(sesion);
        Celdas(buffer, codigo, tipo, ejercicio, numero);
        buffer.setModoEjecucion(TSdkHojaElectronica.modo.MODO_CALCULO);
        Console.WriteLine("Buffer:  " + string.Join(" | ", Celdas(buffer, codigo, tipo, ejercicio, numero)));

        // ejercicio and numero are parsed to short here and again inside Celdas, so both must be
        // numeric text within the short range.
        short anio = short.Parse(ejercicio), periodo = short.Parse(numero);
        Console.WriteLine("fMovimiento (concepto 1 P, periodos 1-" + periodo + "): " + hoja.fMovimiento(codigo, 1, "P", anio, 1, periodo));
        Console.WriteLine("ACUMULADO (Percepciones, meses 1-12): " + hoja.ACUMULADO(codigo, "Percepciones", anio, 1, 12));
        Console.WriteLine("DIASSEPT (periodos 1-" + periodo + "): " + hoja.DIASSEPT(codigo, anio, 1, periodo));
        Console.WriteLine("SBCVIG: " + hoja.SBCVIG(numero, codigo, ejercicio) + " desde " + hoja.SBCVIGFECHA(numero, codigo, ejercicio) + ", SBCANT: " + hoja.SBCANT(codigo, ejercicio, numero));
        Console.WriteLine("IMSSMODIFICACION salario: " + hoja.IMSSMODIFICACION(codigo, "salario"));

        string idEmpleado = hoja.DATOEMPLEADO(codigo, "idempleado");
        string idPeriodo = hoja.buscaPeriodoActual("idperiodo", int.Parse(tipo));
        // BuscaFechaPeriodo must return the period start as dd/MM/yyyy, or ParseExact throws; dia
        // is that start, and desde and hasta are the two days after it.
        DateTime inicio = DateTime.ParseExact(hoja.BuscaFechaPeriodo(ejercicio, numero, tipo, "fechainicio"), "dd/MM/yyyy", CultureInfo.InvariantCulture);
        string dia = inicio.ToString("dd/MM/yyyy"), desde = inicio.AddDays(1).ToString("dd/MM/yyyy"), hasta = inicio.AddDays(2).ToString("dd/MM/yyyy");
        string ahora = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        Console.WriteLine("InsertarRegistroIncidencias1 (tipo 2, " + dia + "): " + hoja.InsertarRegistroIncidencias1(true, "nom10010", "2", "1", ahora, idPeriodo, idEmpleado, dia, ""));
        Console.WriteLine("DatoIncidencia idtipoincidencia: " + hoja.DatoIncidencia("idtipoincidencia", "nom10010", idEmpleado, dia));
        Console.WriteLine("InsertarVaciones (" + desde + " a " + hasta + "): " + hoja.InsertarVaciones(idEmpleado, "1", "2", hasta, ahora, desde));
        Console.WriteLine("BuscaVacaciones: " + hoja.BuscaVacaciones(idEmpleado, desde));
        hoja.cerrar();
    }

    /// <summary>
    /// Returns six cells in a fixed order (NOMBREEMPLEADO, ESTADOEMPL, fechaalta, sueldodiario,
    /// fechainicio, fechafin), so the Directo and Buffer lines match column by column.
    /// </summary>
    static string[] Celdas(ISdkHojaElectronica h, string codigo, string tipo, string ejercicio, string numero)
    {
        return new[] { h.NOMBREEMPLEADO(codigo), h.ESTADOEMPL(codigo), h.FECHAALTABAJAREING(codigo, "fechaalta"),
            h.DATOEMPLEADOPERIODO(codigo, tipo, short.Parse(ejercicio), short.Parse(numero), "sueldodiario"),
            h.BuscaFechaPeriodo(ejercicio, numero, tipo, "fechainicio"), h.BuscaFechaPeriodo(ejercicio, numero, tipo, "fechafin") };
    }
}
