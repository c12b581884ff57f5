// Stand-in for the settings web API behind the url given to LoginColabora.Authenticate: serves
// GET /api/session with the content of a settings file (shaped like ApiConfigB2C), 404 elsewhere.
// Usage: SettingsApiStandIn <port> <settings.json>
using System.Net;
using System.Text;

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
listener.Start();
Console.WriteLine($"listening on http://127.0.0.1:{args[0]}/");
while (true)
{
    var ctx = listener.GetContext();
    if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url!.AbsolutePath == "/api/session")
    {
        var body = Encoding.UTF8.GetBytes(File.ReadAllText(args[1]));
        ctx.Response.ContentType = "application/json";
        ctx.Response.OutputStream.Write(body);
    }
    else
        ctx.Response.StatusCode = 404;
    ctx.Response.Close();
}
