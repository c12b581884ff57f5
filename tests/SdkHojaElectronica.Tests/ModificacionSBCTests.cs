/*
 * Tests drive TSdkModificacionSBC through ISdkModificacionSBC on a fresh Sesion from the class's
 * StandIn fixture. Each test selects an employee with setCodigoEmpleado, makes a salary change or
 * calls a file, incapacity or exclusivity method, then selects the employee again. The checks then
 * compare the reloaded fields, or query the tables directly through the same session's connection
 * string.
 */
using System;
using System.IO;
using Xunit;

namespace SdkHojaElectronica.Tests
{
    public class ModificacionSBCTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// One StandIn instance is shared by every test in this class, so rows that one test writes
        /// stay in the database for the others.
        /// </summary>
        readonly StandIn standIn;
        public ModificacionSBCTests(StandIn s) { standIn = s; }

        /// <summary>
        /// The session leaves through s so that a test can run its own SQL on the same database the
        /// object uses.
        /// </summary>
        ISdkModificacionSBC Modificacion(out Sesion s)
        {
            ISdkModificacionSBC m = new TSdkModificacionSBC();
            m.setSesion(s = standIn.NuevaSesion());
            return m;
        }

        /// <summary>
        /// The four loaded values are joined by single spaces in a fixed order: integrated salary,
        /// its date, variable salary, its date.
        /// </summary>
        static string Datos(ISdkModificacionSBC m) =>
            $"{m.salarioIntegrado()} {m.fechaSalarioIntegrado()} {m.salarioVariable()} {m.fechaSalarioVariable()}";

        /// <summary>
        /// Returns the first column of the first row as text, or "" when there is no row; INSERT
        /// and CREATE calls use it too and ignore the result.
        /// </summary>
        static string Sql(Sesion s, string sql)
        {
            using (var r = PoolConexiones.getConexion((string)s.get("stringConexion")).ejecutaQuery(sql))
                return r.Read() ? r.GetValue(0).ToString() : "";
        }

        [Fact]
        public void SetCodigoEmpleadoCargaSalariosYFechas()
        {
            var m = Modificacion(out _);
            m.setCodigoEmpleado("003", 2);
            Assert.Equal("262 01/01/2024 0 10/01/2018", Datos(m));
            m.setCodigoEmpleado("999", 2);
            // An unknown code leaves zero salaries and empty dates, which gives "0  0 " with two
            // spaces between the zeros.
            Assert.Equal("0  0 ", Datos(m));
        }

        [Fact]
        public void ModificaSalariosConHistoria()
        {
            var m = Modificacion(out var s);
            m.setCodigoEmpleado("001", 1);
            // 0 means success; the new integrated salary starts on 01/02/2026.
            Assert.Equal(0, m.modificaSalInt(330.75f, "01/02/2026"));
            m.setCodigoEmpleado("001", 1);
            Assert.Equal("330.75 01/02/2026 0 01/03/2020", Datos(m));
            // The replaced salary 315.5 goes into nom10019 under its old date 20250101, as exactly
            // one row.
            Assert.Equal("1", Sql(s, "SELECT COUNT(*) FROM nom10019 WHERE idempleado = 1 AND fecha = '20250101' AND tiposueldo = 'I' AND sueldo = 315.5"));

            // Mixed base: the old variable and mixed salaries both go into the history.
            m.setCodigoEmpleado("002", 1);
            Assert.Equal(0, m.modificaSalVar(60f, "01/02/2026"));
            m.setCodigoEmpleado("002", 1);
            Assert.Equal("470.25 01/02/2025 60 01/02/2026", Datos(m));
            Assert.Equal("2", Sql(s, "SELECT COUNT(*) FROM nom10019 WHERE idempleado = 2 AND fecha = '20250201' AND (tiposueldo = 'V' AND sueldo = 50 OR tiposueldo = 'M' AND sueldo = 520.25)"));
            // The mixed salary is integrated plus variable: 470.25 + 60 = 530.25, just as the old
            // 520.25 in the history is 470.25 + 50.
            Assert.Equal("530.25", Sql(s, "SELECT csueldomixto FROM nom10001 WHERE idempleado = 2"));
        }

        [Fact]
        public void HistoriaDuplicadaDaMenosDosYNoCambiaNada()
        {
            var m = Modificacion(out var s);
            // Inserting in advance the history row that the change would write (employee 3,
            // 01/01/2024, I, 262) makes the history write collide.
            Sql(s, "INSERT INTO nom10019 VALUES (3, convert(DATETIME, '01/01/2024', 103), 'I', 262, 4, 2)");
            m.setCodigoEmpleado("003", 2);
            Assert.Equal(-2, m.modificaSalInt(270f, "01/03/2026"));
            m.setCodigoEmpleado("003", 2);
            Assert.Equal("262 01/01/2024 0 10/01/2018", Datos(m));
        }

        [Fact]
        public void ArchivoNomSalarioEscribeElIni()
        {
            var m = Modificacion(out _);
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
            Directory.CreateDirectory(dir);
            m.setCodigoEmpleado("003", 2);
            // The only difference from the later call that succeeds is the type "X", so it is that
            // type that gives -1, and no file is created.
            Assert.Equal(-1, m.ArchivoNomSalarioGeneral(dir, "Empresa Demo SA", "Quincenal", 55f, 20260301, "X"));
            Assert.False(File.Exists(dir + "nomSalario.ini"));
            Assert.Equal(0, m.ArchivoNomSalario(dir, "Empresa Demo SA", "Quincenal", 270.5f, 20260301));
            Assert.Equal(0, m.ArchivoNomSalarioGeneral(dir, "Empresa Demo SA", "Quincenal", 55f, 20260301, "V"));
            // Each call adds a section named period__type with the line id=date,type,salary, where
            // code "003" is written as id 3; [Empresa] appears only once, after the first section.
            Assert.Equal("[Quincenal__I]\r\n3=20260301,I,270.5\r\n[Empresa]\r\nNombre=Empresa Demo SA\r\n[Quincenal__V]\r\n3=20260301,V,55\r\n",
                File.ReadAllText(dir + "nomSalario.ini"));
        }

        [Fact]
        public void EstaIncapacitado()
        {
            var m = Modificacion(out _);
            Assert.True(m.estaincapacitado("001", "20260105"));   // history, nom10009
            Assert.True(m.estaincapacitado("002", "20260110"));   // current, nom10010
            Assert.False(m.estaincapacitado("001", "20260106"));  // absence, not sick leave
            Assert.False(m.estaincapacitado("001", "20260107"));  // no incidence
        }

        [Fact]
        public void ExclusividadConTablasGlobalesTemporales()
        {
            var m = Modificacion(out var s);
            // Neither global temporary table exists yet, so the check returns false.
            Assert.False(m.validaexclusividad("EmpresaDemo"));
            Sql(s, "CREATE TABLE [##nomExcEmpresaEmpresaDemo_" + Environment.MachineName + "] (usuario varchar(30))");
            Sql(s, "CREATE TABLE [##nomExcEmpresa] (usuario varchar(30))");
            // Once both tables exist, one of them named after the company and the machine, the
            // company is reported as exclusive.
            Assert.True(m.validaexclusividad("EmpresaDemo"));
            Assert.Equal(0, m.bBorraArchivoCtrlExclusivo("EmpresaDemo"));
            // An empty company name gives false even while the tables exist.
            Assert.False(m.validaexclusividad(""));
        }

        [Fact]
        public void UnCrip()
        {
            // h,o,l,a XOR 1011 are c,d,g,j, read at indexes 2, 4, 7 and 11.
            Assert.Equal("hola", new TSdkModificacionSBC().unCrip("xxcxdxxgxxxj"));
        }
    }
}
