using System;
using System.Diagnostics;
using System.IO;

namespace SdkHojaElectronica.Tests
{
    /// <summary>The SQL Server stand-in, started on a free port with fresh data for each test class that takes it as IClassFixture&lt;StandIn&gt;.</summary>
    public sealed class StandIn : IDisposable
    {
        public const string Usuario = "sa", Password = "Demo.2026";
        /// <summary>Server as Sesion takes it: "127.0.0.1,port".</summary>
        public readonly string Servidor;
        readonly Process proceso;

        public StandIn()
        {
            string bin = AppContext.BaseDirectory, cfg = new DirectoryInfo(bin).Parent.Name;
            string dll = Path.Combine(bin, "../../../../../stubs/SqlServerStandIn/bin", cfg, "net10.0/SqlServerStandIn.dll");
            proceso = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.GetFullPath(dll) + "\" 0") { UseShellExecute = false, RedirectStandardOutput = true });
            string linea;
            while ((linea = proceso.StandardOutput.ReadLine()) != null && !linea.StartsWith("listening on ")) { }
            if (linea == null) throw new Exception("the SQL Server stand-in did not start: " + dll);
            Servidor = linea.Substring(13).Replace(':', ',');
        }

        /// <summary>A Sesion on the given database of the stand-in, logged in as sa.</summary>
        public Sesion NuevaSesion(string bd = "EmpresaDemo")
        {
            var s = new Sesion();
            s.setEmpresaServidorUsuario(bd, Usuario, Password, Servidor);
            return s;
        }

        /// <summary>A TSdkHojaElectronica as a spreadsheet reaches it: through ISdkHojaElectronica, in the mode, on the session.</summary>
        public ISdkHojaElectronica Hoja(TSdkHojaElectronica.modo modo, Sesion sesion = null)
        {
            ISdkHojaElectronica h = new TSdkHojaElectronica();
            h.setModoEjecucion(modo);
            h.setSesion(sesion ?? NuevaSesion());
            return h;
        }

        public void Dispose()
        {
            proceso.Kill();
        }
    }
}
