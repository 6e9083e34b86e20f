/*
 * Serves files from a root folder over HTTP to the game under test. The constructor finds a free
 * loopback port, starts an HttpListener on it and starts a background thread that answers one
 * request at a time. Each answer waits 20 ms, then sends the file's bytes or a 404. Dispose closes
 * the listener, which also ends the thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The asset server for a test: serves a folder over HTTP on a free loopback port, each answer
/// taking a little while, as over a network.
/// </summary>
public sealed class AssetServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string root;

    public string Url { get; }

    public AssetServer(string root)
    {
        this.root = root;
        // Binding to port 0 lets the system pick a free port. The probe is stopped again at once
        // so the HttpListener can take that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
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
                // GetContext throws once Dispose has closed the listener; returning here ends the
                // serving thread.
                return;
            }
            Thread.Sleep(20);
            // The unescaped URL path, without its leading slash, is read relative to root; for
            // example "/StreamingAssetsWIN/lua/Main.lua" maps to
            // root/StreamingAssetsWIN/lua/Main.lua.
            string file = Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'));
            if (File.Exists(file))
            {
                byte[] body = File.ReadAllBytes(file);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
