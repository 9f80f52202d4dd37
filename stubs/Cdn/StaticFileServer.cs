// Stand-in for the game's CDN: a plain static file server over a folder, on loopback only.
// Run: mono Cdn.exe FOLDER [PORT]; tests start it in-process. A query string (?_=ticks) is ignored.
using System;
using System.IO;
using System.Net;
using System.Threading;

public class StaticFileServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string root;

    public StaticFileServer(string root, int port = 0)
    {
        this.root = Path.GetFullPath(root);
        Port = port != 0 ? port : FreePort();
        listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public int Port { get; }

    /// <summary>The address to give a host name in the hosts setting.</summary>
    public string Address => "127.0.0.1:" + Port;

    static int FreePort()
    {
        var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            var path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
            try
            {
                if (path.StartsWith(root) && File.Exists(path))
                {
                    var data = File.ReadAllBytes(path);
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }
    }

    public void Dispose()
    {
        listener.Close();
    }

    static void Main(string[] args)
    {
        using (var server = new StaticFileServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8080))
        {
            Console.WriteLine($"Cdn >> serving {server.root} on http://{server.Address}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
