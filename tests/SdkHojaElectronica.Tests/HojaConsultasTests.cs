using System;
using System.IO;
using Xunit;

namespace SdkHojaElectronica.Tests
{
    // Rows of 00_base.sql and 10_empleados.sql: 001 (weekly, photo), 002 (weekly, re-entered), 003 (fortnightly).
    public class HojaConsultasTests : IClassFixture<StandIn>
    {
        readonly StandIn standIn;
        public HojaConsultasTests(StandIn s) { standIn = s; }

        /// <summary>
        /// Ten reads covering employee, period, company and concept lookups for one code, in a
        /// fixed order so that whole result arrays can be compared with Assert.Equal.
        /// </summary>
        static string[] Celdas(ISdkHojaElectronica h, string codigo) => new[] {
            h.NOMBREEMPLEADO(codigo), h.ESTADOEMPL(codigo), h.FECHAALTABAJAREING(codigo, "fechaalta"),
            h.DATOEMPLEADO(codigo, "rfc"), h.DATOEMPLEADOPERIODO(codigo, "1", 2026, 2, "estadoempleado"),
            h.DATOPERIODO("1", 2026, 3, "idperiodo"), h.BuscaFechaPeriodo("2026", "2", "1", "fechafin"),
            h.buscaPeriodoActual("numeroperiodo", 1), h.DatoEmpresa("nombreempresa"), h.NombreConc(52, "D") };

        [Fact]
        public void AnalisisYCalculoRespondenComoLaLecturaDirectaDesdeElBuffer()
        {
            var sesion = standIn.NuevaSesion();
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_IGNORAR, sesion);
            string[] uno = Celdas(h, "001"), dos = Celdas(h, "002");
            Assert.Equal("Gomez Ruiz Maria", dos[0]);
            // Every direct cell of 001 is non-empty, so the empty strings expected in analysis
            // cannot be mistaken for real values.
            Assert.DoesNotContain("", uno);

            h.setModoEjecucion(TSdkHojaElectronica.modo.MODO_ANALISIS);
            Assert.All(Celdas(h, "001"), c => Assert.Equal("", c));
            Assert.All(Celdas(h, "002"), c => Assert.Equal("", c));
            h.setModoEjecucion(TSdkHojaElectronica.modo.MODO_CALCULO);
            Assert.Equal(uno, Celdas(h, "001"));
            Assert.Equal(dos, Celdas(h, "002"));
            // With the server out of reach the same cells still come from the buffer.
            sesion.put("stringConexion", "server=127.0.0.1,1;user id=sa;password=x;Connect Timeout=2");
            Assert.Equal(uno, Celdas(h, "001"));
            Assert.Equal(dos, Celdas(h, "002"));
        }

        [Fact]
        public void UnaLecturaNoRegistradaEnAnalisisSeRespondeEnCalculo()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_ANALISIS);
            h.NOMBREEMPLEADO("001");
            h.setModoEjecucion(TSdkHojaElectronica.modo.MODO_CALCULO);
            Assert.Equal("Perez Lopez Juan", h.NOMBREEMPLEADO("001"));
            // Only 001's name was read during analysis, yet 003's name, and its RFC through
            // DatoEmpleado2, are still answered in calculation.
            Assert.Equal("Sanchez Diaz Pedro", h.NOMBREEMPLEADO("003"));
            Assert.Equal("SADP900303EF3", h.DatoEmpleado2("rfc", "003"));
        }

        [Fact]
        public void DatosDelEmpleado()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_CELDA);
            Assert.Equal("Perez Lopez Juan", h.NOMBREEMPLEADO("001"));
            Assert.Equal("R", h.ESTADOEMPL("002"));
            Assert.Equal("M", h.BASECOTIZACION("002"));
            Assert.Equal("31/05/2024", h.FECHAALTABAJAREING("002", "fechabaja"));
            Assert.Equal("64000", h.DatoEmpleado2("codigopostal", "002"));
            Assert.Equal("B", h.DATOEMPLEADOPERIODO("003", "2", 2026, 1, "estadoempleado"));
            // The same employee and period with "1" instead of "2" as the second argument finds
            // nothing and gives an empty string.
            Assert.Equal("", h.DATOEMPLEADOPERIODO("003", "1", 2026, 1, "estadoempleado"));
            Assert.Equal("01/02/2025", h.DatoEmpleadoPeriodo2("2", "2", "fechasueldointegrado"));
            // Dates come back as OLE Automation doubles, so the expected date is converted with
            // ToOADate.
            Assert.Equal(new DateTime(2026, 1, 14).ToOADate(), h.FechaEmpPeriodo("1", "1"));
            // An unknown employee code gives empty strings.
            Assert.Equal("", h.NOMBREEMPLEADO("999"));
            Assert.Equal("", h.DATOEMPLEADO("999", "rfc"));
        }

        [Fact]
        public void Periodos()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_CELDA);
            Assert.Equal("5", h.DATOPERIODO("2", 2026, 2, "idperiodo"));
            Assert.Equal("3", h.buscaPeriodo("1", "2026", "3"));
            Assert.Equal("4", h.buscaPeriodoActual("idperiodo", 2));
            Assert.Equal(new DateTime(2026, 1, 15).ToOADate(), h.FechaPeriodo("fechafin", "2026", "1", "2"));
            Assert.Equal("08/01/2026", h.BuscaFechaPeriodo("2026", "2", "1", "fechainicio"));
        }

        [Fact]
        public void EmpresaYConceptos()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_CELDA);
            Assert.Equal("Empresa Demo SA", h.DatoEmpresa("nombreempresa"));
            Assert.Equal("I.M.S.S.", h.NombreConc(52, "D"));
            // Concept 52 exists only with type D, so asking for P gives an empty string.
            Assert.Equal("", h.NombreConc(52, "P"));
        }

        [Fact]
        public void FotoDelEmpleadoAUnArchivo()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_CELDA);
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Foto_Empleado writes the photo into dir and returns the path of the file it wrote.
            // That file must equal 001's stored photo byte for byte.
            string ruta = h.Foto_Empleado("001", dir);
            Assert.Equal(dir, Path.GetDirectoryName(ruta));
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10, 0x4A, 0x46, 0x49, 0x46 }, File.ReadAllBytes(ruta));
            // 002 has no photo, so the result is an empty string.
            Assert.Equal("", h.Foto_Empleado("002", dir));
            Directory.Delete(dir, true);
        }
    }
}
