/*
 * Checks sums of movements, accumulations, days and incidences over period ranges against
 * 20_sumas.sql, plus their CTP forms that take date ranges. The CTP forms also take SQL fragments
 * that filter by period type. The last test compares a direct sum with the same sum recorded in
 * analysis and answered in calculation.
 */
using Xunit;

namespace SdkHojaElectronica.Tests
{
    // Rows of 20_sumas.sql: weekly periods 1 (history) and 2 (current) of 2026 for 001 and 002,
    // fortnightly period 4 (01/01-15/01/2026, current) for 003.
    public class HojaSumasTests : IClassFixture<StandIn>
    {
        readonly StandIn standIn;
        public HojaSumasTests(StandIn s) { standIn = s; }

        /// <summary>
        /// SQL fragments handed to the CTP functions. One joins the period type table and the other
        /// keeps only the Semanal type; empty strings apply no filter.
        /// </summary>
        const string Join = "JOIN nom10023 tp ON tp.idtipoperiodo = p.idtipoperiodo", Semanal = "AND tp.nombretipoperiodo = 'Semanal'";

        [Fact]
        public void MovimientosDeDosPeriodos()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_IGNORAR);
            // The calls differ only in the argument after the year: 1 gives 4200 and 2 gives 2100.
            Assert.Equal(4200, h.fMovimiento("001", 1, "P", 2026, 1, 2));
            Assert.Equal(2100, h.fMovimiento("001", 1, "P", 2026, 2, 2));
            Assert.Equal(5, h.fImporteMovimiento("001", 5, "P", 2026, 1, 2, "valor", "1"));
            Assert.Equal(0, h.fImporteMovimiento("001", 5, "P", 2026, 1, 2, "valor", "2"));
            Assert.Equal(10500, h.MOVIMIENTO_TIPOPER("1", 1, "P", 2026, 1, 2));
            // Type 1 sums 001's 4200 and 002's 6300 to 10500. Type 2 holds only 003's fortnightly
            // 3750.
            Assert.Equal(3750, h.MOVIMIENTO_TIPOPER("2", 1, "P", 2026, 1, 2));
        }

        [Fact]
        public void AcumuladosDeDosPeriodos()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_IGNORAR);
            Assert.Equal(4450, h.ACUMULADO("001", "Percepciones", 2026, 1, 1));
            Assert.Equal(0, h.ACUMULADO("001", "Percepciones", 2026, 2, 12));
            Assert.Equal(6300, h.ACUMULADOPERIODO("002", "Percepciones", 2026, 1, 2, "1"));
            Assert.Equal(180, h.ACUMULADOPERIODO("001", "ISR", 2026, 1, 2, "1"));
        }

        [Fact]
        public void DiasEIncidenciasDeDosPeriodos()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_IGNORAR);
            Assert.Equal(2, h.DIASSEPT("001", 2026, 1, 2));
            Assert.Equal(11, h.fCalculaDias("001", "diastrabajados", 2026, 1, 2));
            Assert.Equal(5, h.DIASTRABySEPTPRO_HISTORICO("001", 2026, 1, 2, "diastrabajados"));
            Assert.Equal(2, h.INCIDENCIA("002", "INC", 2026, 1, 2));
            Assert.Equal(1, h.BUSCAINCIDENCIAS("001", "F", 2026, 1, 2));
            Assert.Equal(0, h.INCIDENCIA("001", "INC", 2026, 2, 2));
        }

        [Fact]
        public void CTP_ElFiltroDeTipoDePeriodoCambiaLaSuma()
        {
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_IGNORAR);
            Assert.Equal(14250, h.fMovimientoTipoPerCTP(1, "P", "01/01/2026", "31/01/2026", "", ""));
            // The weekly filter drops 003's fortnightly 3750: 14250 - 3750 = 10500.
            Assert.Equal(10500, h.fMovimientoTipoPerCTP(1, "P", "01/01/2026", "31/01/2026", Join, Semanal));
            // 003 has only fortnightly periods, so the weekly filter leaves nothing.
            Assert.Equal(0, h.fMovimientoCTP("003", 1, "P", "01/01/2026", "31/01/2026", Join, Semanal));
            Assert.Equal(3750, h.fImporteMovimientoCTP("003", 1, "P", "01/01/2026", "31/01/2026", "importetotal", "", ""));
            Assert.Equal(2250, h.fAcumuladoPeriodo_CTP("001", "Percepciones", "01/01/2026", "07/01/2026", Join, Semanal));
            Assert.Equal(0, h.fCalculaDiasCTP("003", "diasseptimo", "01/01/2026", "31/01/2026", Join, Semanal));
            Assert.Equal(2, h.fIncidencia_CTP("002", "INC", "01/01/2026", "31/01/2026", Join, Semanal));
        }

        [Fact]
        public void BufferIgualADirecto()
        {
            double directo = standIn.Hoja(TSdkHojaElectronica.modo.MODO_IGNORAR).fMovimiento("002", 1, "P", 2026, 1, 2);
            var h = standIn.Hoja(TSdkHojaElectronica.modo.MODO_ANALISIS);
            // In analysis a numeric read answers 0 while the call is recorded.
            Assert.Equal(0, h.fMovimiento("002", 1, "P", 2026, 1, 2));
            h.fMovimiento("001", 1, "P", 2026, 1, 2);
            h.setModoEjecucion(TSdkHojaElectronica.modo.MODO_CALCULO);
            Assert.Equal(6300, directo);
            Assert.Equal(directo, h.fMovimiento("002", 1, "P", 2026, 1, 2));
            Assert.Equal(4200, h.fMovimiento("001", 1, "P", 2026, 1, 2));
        }
    }
}
