using System;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace SdkHojaElectronica.Tests
{
    public class HojaEscriturasTests : IClassFixture<StandIn>
    {
        readonly StandIn standIn;
        readonly ISdkHojaElectronica h;
        public HojaEscriturasTests(StandIn s)
        {
            standIn = s;
            h = s.Hoja(TSdkHojaElectronica.modo.MODO_CELDA);
        }

        /// <summary>
        /// Opens a fresh connection from a new session's connection string, reads only the first
        /// row and joins all its fields with single spaces. For example, four columns give "1 4
        /// 120.5 21/01/2026".
        /// </summary>
        string Lee(string sql)
        {
            using (var c = new SqlConnection((string)standIn.NuevaSesion().get("stringConexion")))
            {
                c.Open();
                var r = new SqlCommand(sql, c).ExecuteReader();
                r.Read();
                return string.Join(" ", Enumerable.Range(0, r.FieldCount).Select(i => r[i]));
            }
        }

        [Fact]
        public void MovimientosDelRecibo()
        {
            // Employee 3 has no movement in period 5; concept 2 is a perception (P).
            Assert.False(h.fExisteReciboConMovimientoso("3", "5"));
            // Type D does not match perception concept 2, so nothing is added and ExisteConcepto
            // stays 0.
            Assert.Equal(0, h.agregaPDO("D", "I", "nom10008", "120.5", "20/01/2026", "3", "5", "2"));
            Assert.Equal(0, h.ExisteConcepto("nom10008", "3", "2", "5"));
            Assert.Equal(1, h.agregaPDO("P", "I", "nom10008", "120.5", "20/01/2026", "3", "5", "2"));
            Assert.Equal(1, h.agregaPDO("P", "V", "nom10008", "4", "21/01/2026", "3", "5", "2"));
            Assert.Equal(1, h.ExisteConcepto("nom10008", "3", "2", "5"));
            Assert.True(h.fExisteReciboConMovimientoso("3", "5"));
            Assert.Equal("1 4 120.5 21/01/2026", Lee("SELECT COUNT(*), MAX(valor), MAX(importetotal), MAX(CONVERT(varchar(10), fechamodificacion, 103))" +
                " FROM nom10008 WHERE idempleado = 3 AND idperiodo = 5"));

            // Afterwards the query expects five rows of nom10008 dated today. Today's date is
            // formatted dd/MM/yyyy to match CONVERT style 103.
            Assert.Equal(1, h.updateNomDates("nom10008"));
            Assert.Equal("5", Lee("SELECT COUNT(*) FROM nom10008 WHERE CONVERT(varchar(10), fechamodificacion, 103) = '" + DateTime.Today.ToString("dd/MM/yyyy") + "'"));

            // 10/01/2026 is in weekly period 2 (idperiodo 2) of employee 1.
            Assert.Equal(1, h.cambiaEstadoCalculado("1", "10/01/2026", "1", "1"));
            Assert.Equal("True", Lee("SELECT calculado FROM nom10034 WHERE idempleado = 1 AND cidperiodo = 2"));
            // No period contains a 2030 date, so nothing is marked and the result is 0.
            Assert.Equal(0, h.cambiaEstadoCalculado("1", "10/01/2030", "1", "1"));
        }

        [Fact]
        public void IncidenciaSoloSeReemplazaCuandoSePide()
        {
            Assert.Equal(1, h.InsertarRegistroIncidencias1(false, "nom10010", "2", "0.5", "2026-01-12 08:00:00", "2", "1", "12/01/2026", ""));
            // Without the replace flag, a second incidence for the same employee and day is
            // refused. The first one's value 0.5 and type 2 remain.
            Assert.Equal(0, h.InsertarRegistroIncidencias1(false, "nom10010", "1", "1", "2026-01-12 09:00:00", "2", "1", "12/01/2026", ""));
            Assert.Equal(0.5, h.DatoIncidencia("valor", "nom10010", "1", "12/01/2026"));
            Assert.Equal(2, h.DatoIncidencia("idtipoincidencia", "nom10010", "1", "12/01/2026"));

            // With the flag true, the same call replaces the day's incidence, so its type becomes
            // 1.
            Assert.Equal(1, h.InsertarRegistroIncidencias1(true, "nom10010", "1", "1", "2026-01-12 09:00:00", "2", "1", "12/01/2026", ""));
            Assert.Equal(1, h.DatoIncidencia("idtipoincidencia", "nom10010", "1", "12/01/2026"));

            Assert.Equal(1, h.InsertarRegistroIncidencias2("nom10010", "2", "1", "2", "", "13/01/2026", "1", "2026-01-13 08:00:00"));
            // InsertarRegistroIncidencias2 also refuses a second incidence on 13/01/2026, keeping
            // type 2.
            Assert.Equal(0, h.InsertarRegistroIncidencias2("nom10010", "2", "1", "1", "", "13/01/2026", "1", "2026-01-13 09:00:00"));
            Assert.Equal(2, h.DatoIncidencia("idtipoincidencia", "nom10010", "1", "13/01/2026"));
            // A day without an incidence reads as 0.
            Assert.Equal(0, h.DatoIncidencia("valor", "nom10010", "1", "14/01/2026"));
        }

        [Fact]
        public void TarjetaDeVacacionesYSusDias()
        {
            // Employee 1's vacation card runs from 19/01 to 20/01. BuscaVacaciones returns it as
            // JSON for a day inside that range and also adds one incidence per day to nom10010.
            Assert.Equal(1, h.InsertarVaciones("1", "1", "2", "20/01/2026", "2026-01-10 08:00:00", "19/01/2026"));
            Assert.Equal("{\"idtcontrolvacaciones\":2,\"idempleado\":1,\"ejercicio\":2026,\"diasvacaciones\":2,\"diasprimavacacional\":0.0," +
                "\"fechainicio\":\"19/01/2026\",\"fechafin\":\"20/01/2026\",\"diasdescanso\":\"\",\"timestamp\":\"2026-01-10 08:00:00\",\"fechapago\":\"\"}",
                h.BuscaVacaciones("1", "19/01/2026"));
            // Both days are vacation (VAC, 3) of card 2 in weekly period 3.
            foreach (string dia in new[] { "19/01/2026", "20/01/2026" })
                Assert.Equal(new double[] { 3, 2, 3, 1 }, new[] { "idtipoincidencia", "idtarjetavacaciones", "idperiodo", "valor" }
                    .Select(c => h.DatoIncidencia(c, "nom10010", "1", dia)));
            // 21/01/2026 lies outside the card, so the result is an empty string.
            Assert.Equal("", h.BuscaVacaciones("1", "21/01/2026"));
            Assert.Equal("Perez Lopez Juan", h.NOMBREEMPLEADO("001"));
        }

        [Fact]
        public void LecturasEnAnalisisYCalculo()
        {
            var b = standIn.Hoja(TSdkHojaElectronica.modo.MODO_ANALISIS);
            Func<object[]> lee = () => new object[] { b.ExisteConcepto("nom10008", "1", "2", "2"), b.ExisteConcepto("nom10007", "1", "2", "2"),
                b.fExisteReciboConMovimientoso("2", "2"), b.DatoIncidencia("valor", "nom10009", "1", "05/01/2026"), b.BuscaVacaciones("2", "19/01/2026").Contains("0.75,\"fechainicio\":\"19/01/2026\",\"fechafin\":\"21/01/2026\"") };
            // The first call runs in analysis and only records the reads; the second, in
            // calculation, is the one checked.
            lee();
            b.setModoEjecucion(TSdkHojaElectronica.modo.MODO_CALCULO);
            // Employee 2's card must carry 0.75 followed by the range 19/01 to 21/01/2026.
            Assert.Equal(new object[] { 1.0, 0.0, true, 1.0, true }, lee());
        }

        [Fact]
        public void NombreYCodigoPostalPorRFC()
        {
            // The employee is found by RFC, and the name is rebuilt as surnames then given name.
            Assert.Equal(1, h.ActualizaNombreCodigoPostal("nom10001", "Juana", "Perez", "Lara", "PELJ800101AB1", "44110"));
            Assert.Equal("Perez Lara Juana", h.NOMBREEMPLEADO("001"));
            Assert.Equal(1, h.ActualizaCodigoPostal34("nom10001", "GORM850202CD2", "64010"));
            // A self-join of nom10001 returns both employees' postal codes in one row for Lee.
            Assert.Equal("44110 64010", Lee("SELECT a.codigopostal, b.codigopostal FROM nom10001 a, nom10001 b WHERE a.idempleado = 1 AND b.idempleado = 2"));
            // An RFC that matches nobody updates nothing and gives 0.
            Assert.Equal(0, h.ActualizaCodigoPostal34("nom10001", "XXXX000000XX0", "00000"));
        }
    }
}
