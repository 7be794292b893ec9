// Stand-in for the maker's web services (CLI release info, definition catalog and bundles, firmware
// releases and files, telemetry). Not the real service: it serves the files of a folder on a
// loopback port and appends each POST to a log file.
// Usage: WebServer <folder> <port, 0 = a free one> <post-log-file>; prints "Serving <folder> at <url>".
// GET /path   -> the file <folder>/path (JSON for .json files and files without an extension), with
//                Content-Disposition: attachment; filename="NAME"; 404 when there is no such file.
// POST /path  -> appends "path<TAB>body" as one line to the log file; answers 200.
using System.Net;
using System.Net.Sockets;
using System.Text;

var folder = Path.GetFullPath(args[0]);
var port = int.Parse(args[1]);
if (port == 0)
{
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
}

var prefix = $"http://127.0.0.1:{port}/";
var postLog = Path.GetFullPath(args[2]);
var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"Serving {folder} at {prefix}");

while (true)
{
    var context = await listener.GetContextAsync();
    var request = context.Request;
    using var response = context.Response;
    var path = Uri.UnescapeDataString(request.Url!.AbsolutePath).TrimStart('/');
    if (request.HttpMethod == "POST")
    {
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        var body = (await reader.ReadToEndAsync()).ReplaceLineEndings(" ");
        await File.AppendAllTextAsync(postLog, $"/{path}\t{body}\n");
        continue;
    }

    var file = Path.GetFullPath(Path.Combine(folder, path));
    if (request.HttpMethod != "GET" || !file.StartsWith(folder + Path.DirectorySeparatorChar) || !File.Exists(file))
    {
        response.StatusCode = 404;
        continue;
    }

    var extension = Path.GetExtension(file);
    response.ContentType = extension is "" or ".json" ? "application/json" : "application/octet-stream";
    response.AddHeader("Content-Disposition", $"attachment; filename=\"{Path.GetFileName(file)}\"");
    var bytes = await File.ReadAllBytesAsync(file);
    response.ContentLength64 = bytes.Length;
    await response.OutputStream.WriteAsync(bytes);
}
