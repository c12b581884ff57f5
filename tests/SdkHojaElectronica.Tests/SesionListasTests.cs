/*
 * Tests the Sesion connection setters and the list classes against the StandIn fixture's server.
 * The registry test writes a properties file, points a registry value at its folder, and checks
 * that the password passed in comes out decoded in the connection string, while the shorter
 * setters build integrated-security strings. Filas walks any list, so each expected string gives
 * the rows in the order the list returns them. Other tests cover the country filter, a failed
 * query, an empty result, and the LoginHE and RegresaNivel return codes together with connection
 * reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Xunit;

namespace SdkHojaElectronica.Tests
{
    // The registry key that SesionDescifraPasswordSegunPropertiesYCadenasDeConexion installs is read by every Sesion of the process: run alone.
    [CollectionDefinition("Registro", DisableParallelization = true)]
    public class Registro { }

    /// <summary>
    /// Membership in the non-parallel collection keeps these tests from running alongside other
    /// collections while the key exists.
    /// </summary>
    [Collection("Registro")]
    public class SesionListasTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// Under HKEY_LOCAL_MACHINE; the test creates this key and later deletes its parent tree,
        /// which needs write access to that hive.
        /// </summary>
        const string Clave = "Software\\Computación en Acción, SA CV\\CONTPAQ I NÓMINAS";
        readonly string srv;
        /// <summary>
        /// Only the server address is kept, because each test builds its own sessions and lists.
        /// </summary>
        public SesionListasTests(StandIn s) { srv = s.Servidor; }

        /// <summary>
        /// It stops at the first result other than 1, so a list with no rows (0) and a failed query
        /// (-1) both give "". For two rows the sequence is primero 1, siguiente 1, siguiente 0,
        /// which yields "row1|row2".
        /// </summary>
        static string Filas(Func<int> primero, Func<int> siguiente, Func<string> fila)
        {
            var filas = new List<string>();
            for (int r = primero(); r == 1; r = siguiente()) filas.Add(fila());
            return string.Join("|", filas);
        }

        [Fact]
        public void SesionDescifraPasswordSegunPropertiesYCadenasDeConexion()
        {
            // Demo.2026 with each char XOR 1011 at indexes 2,4,7,11,16,22,29,37,46.
            const string cifrado = "xxOxnxxfxxxdxxxx%xxxxx9xxxxxx;xxxxxxx9xxxxxxxx=";
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            // With encripPassword=true in the folder named by the registry value, the session
            // decodes the password before it goes into the connection string.
            File.WriteAllText(Path.Combine(dir, "BriteVexNOMINAS.properties"), "# nominas\nencripPassword=true\n");
            Registry.LocalMachine.CreateSubKey(Clave).SetValue("DirectorioDatosSQL", dir);
            ISesion s = new Sesion();
            ISdkEmpleados e = new TSdkEmpleados();
            try
            {
                // Both setups run inside the try so that the registry tree is removed even if one
                // throws; the assertions run after the key is gone, so decoding must happen during
                // these calls.
                s.setEmpresaServidorUsuario("EmpresaDemo", StandIn.Usuario, cifrado, srv);
                e.setSesion("EmpresaDemo", srv, StandIn.Usuario, cifrado);
            }
            finally { Registry.LocalMachine.DeleteSubKeyTree("Software\\Computación en Acción, SA CV"); }
            Assert.Equal("database= EmpresaDemo;server = " + srv + ";Uid = sa ;Pwd=Demo.2026;", ((Sesion)s).get("stringConexion"));
            // TSdkEmpleados decodes the password as well: its first query succeeds and returns 1.
            Assert.Equal(1, e.buscaPrimero());

            s.setEmpresa("EmpresaDemo");
            // With no server given, setEmpresa uses localhost with integrated security.
            Assert.Equal("database= EmpresaDemo;server = localhost;Integrated Security= True", ((Sesion)s).get("stringConexion"));
            s.setEmpresaServidor("nomGenerales", srv);
            Assert.Equal("database= nomGenerales;server = " + srv + ";Integrated Security= True", ((Sesion)s).get("stringConexion"));
            // bdd and servidor hold the values from the last setter called.
            Assert.Equal("nomGenerales," + srv, s.bdd + "," + s.servidor);

            // A late-bound caller reaches each setter by its own DispId.
            var ids = typeof(ISesion).GetMembers().Select(m => m.GetCustomAttributes(typeof(DispIdAttribute), false)).Where(a => a.Length > 0).Select(a => ((DispIdAttribute)a[0]).Value);
            // Members without the attribute are skipped; the values that remain must all be
            // different.
            Assert.Equal(ids.Count(), ids.Distinct().Count());
        }

        [Fact]
        public void CadaListaRecorreSusFilas()
        {
            string u = StandIn.Usuario, p = StandIn.Password, bd = "EmpresaDemo";
            ISdkListaEmpresas em = new TSdkListaEmpresas(); em.setSesion(srv, u, p);
            ISdkEmpleados e = new TSdkEmpleados(); e.setSesion(bd, srv, u, p);
            ISdkDepartamentos d = new TSdkDepartamentos(); d.setSesion(bd, srv, u, p);
            ISdkRegistrosPatronales r = new TSdkRegistrosPatronales(); r.setSesion(bd, srv, u, p);
            ISdkTiposPeriodos t = new TSdkTiposPeriodos(); t.setSesion(bd, srv, u, p);
            ISdkConceptosIncidencias c = new TSdkConceptosIncidencias(); c.setSesion(bd, srv, u, p);
            ISdkIncidencias i = new TSdkIncidencias(); i.setSesion(bd, srv, u, p);
            ISdkCatalogoSATTipoContrato tc = new TSdkCatalogoSATTipoContrato(); tc.setSesion(srv, u, p);
            ISdkCatalogoSATFormaPago fp = new TSdkCatalogoSATFormaPago(); fp.setSesion(srv, u, p);
            ISdkCatalogoSATEntidadFederativa ef = new TSdkCatalogoSATEntidadFederativa(); ef.setSesion(srv, u, p);

            Assert.Equal("2,Comercial del Norte SA,ComercialNorte,2026|1,Empresa Demo SA,EmpresaDemo,2026",
                Filas(em.buscaPrimero, em.buscaSiguiente, () => $"{em.id},{em.nombre},{em.nombrebdd},{em.ejercicio}"));
            // The active employee 001 (estado A) has an empty fechabaja, while 002 and 003 carry
            // their dates.
            Assert.Equal("1,001,Administracion,Semanal,Y1234567100,A,|2,002,Produccion,Semanal,Y1234567100,R,20240531|3,003,Produccion,Quincenal,Y7654321100,B,20251231",
                Filas(e.buscaPrimero, e.buscaSiguiente, () => $"{e.id},{e.codigo},{e.departamento},{e.tipoperiodo},{e.registroIMSS},{e.estado},{e.fechabaja}"));
            Assert.Equal("Administracion|Produccion", Filas(d.buscaPrimero, d.buscaSiguiente, () => d.descripcion));
            Assert.Equal("Y1234567100|Y7654321100", Filas(r.buscaPrimero, r.buscaSiguiente, () => r.registroimss));
            Assert.Equal("2 Quincenal|1 Semanal", Filas(t.buscaPrimero, t.buscaSiguiente, () => t.id + " " + t.tipoperiodo));
            Assert.Equal("2 Horas extra|3 I.M.S.S.|1 Sueldo", Filas(c.buscaPrimero, c.buscaSiguiente, () => c.id + " " + c.nombreconcepto));
            Assert.Equal("2 FINJ D|1 INC D|3 VAC D", Filas(i.buscaPrimero, i.buscaSiguiente, () => $"{i.id} {i.nombreincidencia} {i.gtipoincidencia}"));
            Assert.Equal("01 Contrato de trabajo por tiempo indeterminado|02 Contrato de trabajo para obra determinada|03 Contrato de trabajo por tiempo determinado",
                Filas(tc.buscaPrimero, tc.buscaSiguiente, () => tc.clave + " " + tc.nombreTipoContrato));
            Assert.Equal("01 Efectivo|02 Cheque nominativo|03 Transferencia electronica de fondos",
                Filas(fp.buscaPrimero, fp.buscaSiguiente, () => fp.clave + " " + fp.nombreFormaPago));
            // Without a country filter, every entity is listed, including those of USA.
            Assert.Equal("AGU MEX Aguascalientes|CA USA California|JAL MEX Jalisco|NLE MEX Nuevo Leon|TX USA Texas",
                Filas(ef.buscaPrimero, ef.buscaSiguiente, () => $"{ef.claveEntidadFederativa} {ef.clavePaisEntidadFederativa} {ef.nombreEntidadFederativa}"));
        }

        [Fact]
        public void FiltroDePaisConsultaFallidaYSinFilas()
        {
            ISdkCatalogoSATEntidadFederativa ef = new TSdkCatalogoSATEntidadFederativa();
            ef.setSesion(srv, StandIn.Usuario, StandIn.Password);
            // The lowercase "usa" still matches USA, which gives CA and TX.
            ef.clavePaisEntidadFederativa = "usa";
            Assert.Equal("CA|TX", Filas(ef.buscaPrimero, ef.buscaSiguiente, () => ef.claveEntidadFederativa));
            ef.clavePaisEntidadFederativa = "CAN";
            // A country that has no entities makes buscaPrimero return 0.
            Assert.Equal(0, ef.buscaPrimero());

            ISdkDepartamentos d = new TSdkDepartamentos();
            // The wrong password "otra" makes the query fail, so buscaPrimero returns -1.
            d.setSesion("EmpresaDemo", srv, StandIn.Usuario, "otra");
            Assert.Equal(-1, d.buscaPrimero());
        }

        [Fact]
        public void LoginHEYRegresaNivel()
        {
            ISdkListaEmpresas em = new TSdkListaEmpresas();
            em.setSesion(srv, StandIn.Usuario, StandIn.Password);
            Assert.Equal(1, em.buscaPrimero()); // the list stays open on its first row
            // Connection creation appears on the console as "Creando conexion", so output is sent
            // to salida and restored in finally even when an assertion fails.
            var consola = Console.Out;
            var salida = new StringWriter();
            Console.SetOut(salida);
            try
            {
                // Running the six calls twice shows that their results do not depend on the calls
                // made before them.
                for (int i = 0; i < 2; i++)
                {
                    // The codes are 1 for SUPERVISOR with its own password, -1 for the CAPTURA
                    // login, and -2 for SUPERVISOR with another password.
                    Assert.Equal(new[] { 1, -1, -2 }, new[] { em.LoginHE("SUPERVISOR", "secreto"), em.LoginHE("CAPTURA", "captura"), em.LoginHE("SUPERVISOR", "captura") });
                    // Level "1" gives "1" on Empresa Demo SA and "0" on Comercial del Norte SA,
                    // and level "3" gives "".
                    Assert.Equal(new[] { "1", "0", "" }, new[] { em.RegresaNivel("1", "Empresa Demo SA"), em.RegresaNivel("1", "Comercial del Norte SA"), em.RegresaNivel("3", "Empresa Demo SA") });
                }
            }
            finally { Console.SetOut(consola); }
            // Each call hands its connection back to the pool: one connection serves them all.
            Assert.InRange(Regex.Matches(salida.ToString(), "Creando conexion").Count, 0, 1);
        }
    }
}
