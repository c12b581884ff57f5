using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LoginBriteVexNube;
using LoginBriteVexNube.Clases;
using Newtonsoft.Json.Linq;
using Xunit;

// Hace la parte del programa de escritorio: LoginColabora a traves de ILoginColabora.
public class LoginColaboraTests : IDisposable
{
    // tests/LoginBriteVexNube.Tests/bin/<Configuracion>/net48
    static readonly DirectoryInfo bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
    /// <summary>
    /// Five parents up from the net48 output folder is the repository root, which holds the stubs
    /// folder.
    /// </summary>
    static readonly string standIn = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "SettingsApiStandIn");
    readonly List<Process> servidores = new List<Process>();

    /// <summary>
    /// Binding to port 0 lets the OS choose a free port. The listener stops at once so that the
    /// number can be handed on.
    /// </summary>
    static int PuertoLibre()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int puerto = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return puerto;
    }

    // Arranca la api de configuracion con el archivo dado y regresa su url.
    string Servidor(string settings)
    {
        var dll = Path.Combine(standIn, "bin", bin.Parent.Name, "net10.0", "SettingsApiStandIn.dll");
        int puerto = PuertoLibre();
        var p = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {puerto} \"{settings}\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        });
        servidores.Add(p);
        p.StandardOutput.ReadLine(); // "listening on ..." ya con el puerto abierto
        return "http://127.0.0.1:" + puerto;
    }

    public void Dispose()
    {
        foreach (var p in servidores) { p.Kill(); p.WaitForExit(); }
    }

    [Fact]
    public void Authenticate_LeeConfiguracionYSeDetieneEnElPasoInteractivo()
    {
        ILoginColabora login = new LoginColabora();
        // Authenticate stops at the interactive step, so IsOk is false, Token is JSON null and
        // Error carries text.
        var r = JObject.Parse(login.Authenticate(Servidor(Path.Combine(standIn, "settings.json"))));
        Assert.False((bool)r["IsOk"]);
        Assert.Equal(JTokenType.Null, r["Token"].Type);
        Assert.NotEqual("", (string)r["Error"]);
    }

    [Fact]
    public void RefreshToken_SinLoginEsErrorYTrasLoginFallidoDiceElError()
    {
        ILoginColabora login = new LoginColabora();
        Assert.StartsWith("error: ", login.RefreshToken());
        login.Authenticate(Servidor(Path.Combine(standIn, "settings.json")));
        var r = JObject.Parse(login.RefreshToken());
        Assert.False((bool)r["IsOk"]);
        Assert.NotEqual("", (string)r["Error"]);
    }

    [Fact]
    public void IsTokenExpired_SinTokenYConVencimientoPasadoYFuturo()
    {
        var colabora = new LoginColabora();
        ILoginColabora login = colabora;
        Assert.False(login.IsTokenExpired());
        // The token is set on loginResult directly, with no login. One minute in the past counts
        // as expired; one hour ahead does not.
        colabora.loginResult.Token = new TokenResponse { access_token = "t", expires_on = DateTimeOffset.Now.AddMinutes(-1) };
        Assert.True(login.IsTokenExpired());
        colabora.loginResult.Token.expires_on = DateTimeOffset.Now.AddHours(1);
        Assert.False(login.IsTokenExpired());
    }

    [Fact]
    public void Authenticate_SinServidorOSinData_DevuelveError()
    {
        ILoginColabora login = new LoginColabora();
        // Nothing listens on a freshly freed port, so the connection fails. A settings file
        // holding only {} also ends in an error string.
        Assert.StartsWith("error: ", login.Authenticate("http://127.0.0.1:" + PuertoLibre()));
        var sinData = Path.GetTempFileName();
        File.WriteAllText(sinData, "{}");
        Assert.StartsWith("error: ", login.Authenticate(Servidor(sinData)));
        File.Delete(sinData);
    }
}
