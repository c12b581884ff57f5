/*
 * Checks the salary functions (SBC, historical salary by date, IMSS movements, minimum wage) first
 * by direct reads in MODO_IGNORAR. Then it checks that reads recorded in MODO_ANALISIS are
 * answered in MODO_CALCULO with the direct values.
 */
using Xunit;

namespace SdkHojaElectronica.Tests
{
    public class HojaSalariosTests : IClassFixture<StandIn>
    {
        readonly StandIn standIn;
        public HojaSalariosTests(StandIn s) { standIn = s; }

        [Fact]
        public void SalarioVigenteYAnteriorDirectoYBuffer()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_IGNORAR);
            // 003: history 240 (2022), 251 (2023); current 262 (2024). Period 1/2026 ends 15/01/2026.
            Assert.Equal(262, h.SBCVIG("1", "003", "2026"));
            Assert.Equal("01/01/2024", h.SBCVIGFECHA("1", "003", "2026"));
            Assert.Equal(251, double.Parse(h.SBCANT("003", "2026", "1")));
            // On 30/06/2023 the 2023 salary of 251 is in force and 240 is the one before it.
            Assert.Equal(251, h.fSBCVig_CTP("003", "30/06/2023"));
            Assert.Equal("01/01/2023", h.fSBCVigFecha_CTP("003", "30/06/2023"));
            Assert.Equal(240, h.fSBCAnt_CTP("003", "30/06/2023"));
            // On 30/06/2022 the 240 is in force and nothing precedes it, so the previous salary is
            // 0.
            Assert.Equal(0, h.fSBCAnt_CTP("003", "30/06/2022"));
            // 001 has no salary history at that date, so the result is 0.
            Assert.Equal(0, h.fSBCVig_CTP("001", "30/06/2023"));
            Assert.Equal(300, h.SBCySALDIARIO("001", "sueldodiario"));
            Assert.Equal(315.04, h.SALARIOMINIMO("A"));

            // A new hoja in analysis only records these reads; the values are checked after the
            // switch.
            h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_ANALISIS);
            h.SBCVIG("2", "001", "2026"); h.SBCANT("001", "2026", "2"); h.SBC("002"); h.fSBCVig_CTP("003", "30/06/2023");
            h.setModoEjecucion(TSdkHojaElectronica.modo.MODO_CALCULO);
            Assert.Equal(315.5, h.SBCVIG("2", "001", "2026"));
            Assert.Equal(290, double.Parse(h.SBCANT("001", "2026", "2")));
            Assert.Equal(470.25, h.SBC("002"));
            Assert.Equal(251, h.fSBCVig_CTP("003", "30/06/2023"));
        }

        [Fact]
        public void MovimientoUltimoYAnterior()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_IGNORAR);
            Assert.Equal(420, double.Parse(h.IMSSBAJA("002", "salario")));
            Assert.Equal(400, double.Parse(h.IMSSBAJAANT("002", "salario")));
            Assert.Equal(262, double.Parse(h.IMSSMODIFICACION("003", "salario")));
            Assert.Equal(251, double.Parse(h.IMSSMODIFICACIONANT("003", "salario")));
            // 001 has no baja movement, and 003 has no earlier reingreso, so both give empty
            // strings.
            Assert.Equal("", h.IMSSBAJA("001", "salario"));
            Assert.Equal("", h.IMSSREINGRESOANT("003", "salario"));

            h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_ANALISIS);
            h.IMSSREINGRESO("002", "salario"); h.IMSSREINGRESOANT("002", "salario"); h.IMSSBAJA("001", "salario");
            h.setModoEjecucion(TSdkHojaElectronica.modo.MODO_CALCULO);
            Assert.Equal(470.25, double.Parse(h.IMSSREINGRESO("002", "salario")));
            Assert.Equal(410, double.Parse(h.IMSSREINGRESOANT("002", "salario")));
            Assert.Equal("", h.IMSSBAJA("001", "salario"));
        }
    }
}
