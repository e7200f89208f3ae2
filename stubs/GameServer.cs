// Stand-in for the game's web server, which can't be had: a plain HTTP server on 127.0.0.1. The
// paid-level check always answers "false", and any .zip path (the expansion archive) gets a blank
// placeholder file. Not the real server's code; see README.md.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();

    /// <summary>The blank placeholder served as the expansion archive.</summary>
    public static readonly byte[] Placeholder = new byte[64 * 1024];

    /// <summary>Requests answered so far, for the tests.</summary>
    public int Requests;

    public string Url { get; private set; }

    /// <summary>Starts serving on 127.0.0.1 at the port given, or at a free one for 0.</summary>
    public GameServer(int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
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
                return;
            }
            Interlocked.Increment(ref Requests);
            string path = context.Request.Url.AbsolutePath;
            byte[] body;
            if (path.EndsWith("/ispaid.php"))
                body = Encoding.UTF8.GetBytes("false");
            else if (path.EndsWith(".zip"))
                body = Placeholder;
            else
            {
                context.Response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes("not found");
            }
            context.Response.ContentLength64 = body.Length;
            try
            {
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
