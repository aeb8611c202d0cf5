// Stand-in for the TELRANOR REST backend (Setting.apiURI and the media paths beside it): a loopback
// HTTP server that answers a request to path P with the reply file DIR/P or DIR/P.json (every path
// segment matched without regard to case), whatever the method, and with 404 and an empty body when
// there is no such file. It holds no logic of the backend and no built-in answers: every reply is a
// file that the run supplies. It records every request (method, path and query, body).
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Stubs;

/// <summary>One request the app sent: method, path with query (as sent), body (UTF-8 text) and the status replied.</summary>
public sealed class ApiRequest
{
    public int Number { get; init; }
    public string Method { get; init; }
    public string PathAndQuery { get; init; }
    public string Body { get; init; }
    public int Status { get; internal set; }
    /// <summary>The reply file served, relative to the data folder; null for a 404.</summary>
    public string File { get; internal set; }

    public string Path => PathAndQuery.Split('?')[0];
    public string Query => PathAndQuery.Contains('?') ? PathAndQuery.Substring(PathAndQuery.IndexOf('?') + 1) : "";

    public override string ToString() => Method + " " + PathAndQuery + " -> " + Status;
}

public sealed class ApiServer : IDisposable
{
    private readonly List<ApiRequest> _requests = new();
    private HttpListener _listener;
    private int _inFlight;
    private int _count;

    public ApiServer(string dataDir)
    {
        DataDir = System.IO.Path.GetFullPath(dataDir);
    }

    /// <summary>The folder of reply files.</summary>
    public string DataDir { get; }

    /// <summary>"http://127.0.0.1:PORT/" once started.</summary>
    public string BaseAddress { get; private set; }

    public int Port { get; private set; }

    /// <summary>Requests received whose reply is not yet fully sent.</summary>
    public int InFlight => Volatile.Read(ref _inFlight);

    /// <summary>Every request so far, in the order they arrived (a copy).</summary>
    public IReadOnlyList<ApiRequest> Requests
    {
        get { lock (_requests) return _requests.ToArray(); }
    }

    public void ClearRequests()
    {
        lock (_requests) _requests.Clear();
    }

    /// <summary>Starts listening on 127.0.0.1 at a free port and returns the base address.</summary>
    public string Start()
    {
        if (_listener != null) return BaseAddress;
        for (int attempt = 0; ; attempt++)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException) when (attempt < 20)
            {
                listener.Close();
                continue;
            }
            _listener = listener;
            Port = port;
            BaseAddress = "http://127.0.0.1:" + port + "/";
            break;
        }
        _ = AcceptLoop(_listener);
        return BaseAddress;
    }

    private async Task AcceptLoop(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = await listener.GetContextAsync().ConfigureAwait(false);
            }
            catch (Exception)
            {
                return; // stopped
            }
            Interlocked.Increment(ref _inFlight);
            _ = Task.Run(() => Handle(ctx));
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        try
        {
            string body = "";
            if (ctx.Request.HasEntityBody)
            {
                using var reader = new StreamReader(ctx.Request.InputStream, ctx.Request.ContentEncoding ?? Encoding.UTF8);
                body = reader.ReadToEnd();
            }
            var request = new ApiRequest
            {
                Number = Interlocked.Increment(ref _count),
                Method = ctx.Request.HttpMethod,
                PathAndQuery = ctx.Request.RawUrl,
                Body = body,
            };
            string file = Resolve(ctx.Request.Url.AbsolutePath);
            request.Status = file == null ? 404 : 200;
            request.File = file == null ? null : System.IO.Path.GetRelativePath(DataDir, file);
            lock (_requests) _requests.Add(request);

            var response = ctx.Response;
            if (file == null)
            {
                response.StatusCode = 404;
                response.ContentLength64 = 0;
            }
            else
            {
                byte[] bytes = File.ReadAllBytes(file);
                response.StatusCode = 200;
                response.ContentType = ContentType(file);
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }
        catch (Exception)
        {
            try { ctx.Response.Abort(); } catch { }
        }
        finally
        {
            Interlocked.Decrement(ref _inFlight);
        }
    }

    /// <summary>The reply file for a request path: DIR/P, else DIR/P.json, each segment matched
    /// without regard to case; null when there is none.</summary>
    public string Resolve(string path)
    {
        var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries)
            .Select(Uri.UnescapeDataString).ToArray();
        if (segments.Length == 0 || segments.Any(s => s == "." || s == ".." || s.Contains('/') || s.Contains('\\')))
            return null;
        string dir = DataDir;
        for (int i = 0; i < segments.Length - 1; i++)
        {
            dir = Match(dir, segments[i], directory: true);
            if (dir == null) return null;
        }
        string last = segments[^1];
        return Match(dir, last, directory: false) ?? Match(dir, last + ".json", directory: false);
    }

    private static string Match(string dir, string name, bool directory)
    {
        string exact = System.IO.Path.Combine(dir, name);
        if (directory ? Directory.Exists(exact) : File.Exists(exact)) return exact;
        if (!Directory.Exists(dir)) return null;
        var entries = directory ? Directory.EnumerateDirectories(dir) : Directory.EnumerateFiles(dir);
        return entries.OrderBy(e => e, StringComparer.Ordinal)
            .FirstOrDefault(e => string.Equals(System.IO.Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase));
    }

    private static string ContentType(string file)
    {
        switch (System.IO.Path.GetExtension(file).ToLowerInvariant())
        {
            case ".json": return "application/json; charset=utf-8";
            case ".htm":
            case ".html": return "text/html; charset=utf-8";
            case ".txt": return "text/plain; charset=utf-8";
            case ".xml": return "application/xml; charset=utf-8";
            case ".css": return "text/css; charset=utf-8";
            case ".js": return "text/javascript; charset=utf-8";
            case ".png": return "image/png";
            case ".jpg":
            case ".jpeg": return "image/jpeg";
            case ".gif": return "image/gif";
            case ".svg": return "image/svg+xml";
            case ".pdf": return "application/pdf";
            case ".mp4": return "video/mp4";
            case ".mp3": return "audio/mpeg";
            default: return "application/octet-stream";
        }
    }

    public void Dispose()
    {
        var listener = _listener;
        _listener = null;
        if (listener == null) return;
        try { listener.Stop(); } catch { }
        try { listener.Close(); } catch { }
    }
}
