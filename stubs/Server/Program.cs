// Stand-in for the app's backend and CDN: hosting, CDN files and request routing.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;

string? portArg = null, contentArg = null;
for (int k = 0; k + 1 < args.Length; k++)
{
    if (args[k] == "--port") portArg = args[++k];
    else if (args[k] == "--content") contentArg = args[++k];
}
int port = int.Parse(portArg ?? Environment.GetEnvironmentVariable("SERVER_PORT") ?? "8765");
string content = Path.GetFullPath(contentArg ?? Environment.GetEnvironmentVariable("SERVER_CONTENT") ?? FindContent());

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
builder.Logging.ClearProviders();
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
var app = builder.Build();
var bundlePath = new Regex(@"^(ios_bundle|ios_bundle_low|android_bundle|android_bundle_low)/([^/]+)\.assetbundle$");
var configPath = new Regex(@"^config/([^/]+)\.csv$");

app.Run(async ctx =>
{
    var req = ctx.Request;
    var res = ctx.Response;
    string path = req.Path.Value ?? "";
    Console.WriteLine($"server: {req.Method} {path}");

    if (path.StartsWith("/moe/version/") && (req.Method == "GET" || req.Method == "HEAD"))
    {
        string rest = path.Substring("/moe/version/".Length);
        Match m;
        if (rest == "config.csv" || rest == "bundle.csv") await SendFile(res, Path.Combine(content, rest), false);
        else if ((m = configPath.Match(rest)).Success && SafeName(m.Groups[1].Value))
            await SendFile(res, Path.Combine(content, "config", m.Groups[1].Value + ".csv"), false);
        else if ((m = bundlePath.Match(rest)).Success && SafeName(m.Groups[2].Value))
            await SendFile(res, Path.Combine(content, "bundle", m.Groups[2].Value + ".prefab"), true);
        else res.StatusCode = 404;
        return;
    }

    if (!path.StartsWith("/moe/api/")) { res.StatusCode = 404; return; }
    IFormCollection? form = req.HasFormContentType ? await req.ReadFormAsync() : null;
    byte[]? face = null;
    var file = form?.Files.GetFile("face");
    if (file != null && file.Length > 0)
    {
        using var ms = new MemoryStream();
        await file.CopyToAsync(ms);
        face = ms.ToArray();
    }
    string P(string key) =>
        form != null && form.TryGetValue(key, out var v) ? v.ToString() : req.Query[key].ToString();

    object? reply;
    lock (Store.Lock) reply = Api.Handle(path.Substring("/moe/api/".Length), P, face);

    if (reply is byte[] png) { res.ContentType = "image/png"; await res.Body.WriteAsync(png); }
    else if (reply is JsonObject json)
    {
        res.ContentType = "application/json; charset=utf-8";
        await res.WriteAsync(json.ToJsonString(Api.JsonOptions));
    }
    else res.StatusCode = 404;
});

await app.StartAsync();
Console.WriteLine($"server: listening on 127.0.0.1:{port}");
await app.WaitForShutdownAsync();

static bool SafeName(string name) => name.Length > 0 && name != "." && name != ".." && !name.Contains('\\');

static async Task SendFile(HttpResponse res, string file, bool compress)
{
    if (!File.Exists(file)) { res.StatusCode = 404; return; }
    byte[] data = await File.ReadAllBytesAsync(file);
    if (compress) data = CLZF2.Compress(data);
    res.ContentType = compress ? "application/octet-stream" : "text/csv; charset=utf-8";
    res.ContentLength = data.Length;
    await res.Body.WriteAsync(data);
}

static string FindContent()
{
    foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "src", "version")))
                return Path.Combine(d.FullName, "src", "version");
    return Path.Combine(Directory.GetCurrentDirectory(), "src", "version");
}
