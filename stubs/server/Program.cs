// Stand-in for the messenger's server (not the real one): the TCP side that the kmxcommon stand-in
// talks to, one JSON line per call, and the HTTPS REST side at talk.hospital.example. In memory,
// loopback only; seed data from seed.json.
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;

var argMap = new Dictionary<string, string>();
for (int i = 0; i + 1 < args.Length; i += 2) argMap[args[i]] = args[i + 1];
string Arg(string key, string fallback) => argMap.TryGetValue(key, out var v) ? v : fallback;

var hub = new Hub(Arg("--seed", Path.Combine(AppContext.BaseDirectory, "seed.json")), Arg("--files", Path.Combine(Path.GetTempPath(), "um001-files")));
int kmxPort = int.Parse(Arg("--kmx-port", "7100"));
int httpsPort = int.Parse(Arg("--https-port", "443"));
string pfx = Arg("--cert", "/etc/um001/server.pfx");

var listener = new TcpListener(IPAddress.Loopback, kmxPort);
listener.Start();
_ = Task.Run(async () =>
{
    while (true)
    {
        var client = await listener.AcceptTcpClientAsync();
        var session = hub.Open(client);
        new Thread(() => hub.Serve(session)) { IsBackground = true }.Start();
    }
});

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, httpsPort, o => o.UseHttps(X509CertificateLoader.LoadPkcs12FromFile(pfx, null))));
var app = builder.Build();
foreach (var method in typeof(Hub).GetMethods())
{
    var route = method.GetCustomAttribute<HttpAttribute>();
    if (route == null) continue;
    app.MapGet(route.Path, (HttpContext ctx) =>
    {
        var query = ctx.Request.Query.ToDictionary(p => p.Key, p => p.Value.ToString());
        object result;
        lock (hub.Lock) result = method.Invoke(hub, new object[] { query });
        return result is byte[] bytes ? Results.Bytes(bytes, "application/octet-stream")
            : Results.Text(result?.ToString() ?? "", "application/json; charset=utf-8", Encoding.UTF8);
    });
}
Console.WriteLine($"UM001 stand-in server: kmx 127.0.0.1:{kmxPort}, https 127.0.0.1:{httpsPort}");
app.Run();
