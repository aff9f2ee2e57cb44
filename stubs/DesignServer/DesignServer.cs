// Plain stand-in for the game's design server: NetworkClient posts a ReceiveBean to
// <base>/<faceName> and reads a BackBean. It answers login_account with the user of
// Assets/Resources/LogInfo.json; a face it does not know gets successful false with state 1.
// It keeps the last body posted, so the host can check the ReceiveBean the client sent.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class DesignServer : IDisposable
{
    readonly HttpListener m_listener = new HttpListener();
    readonly string m_logInfoPath;

    /// <summary>Base URL the client's UrlBasic points at, ending in '/'.</summary>
    public string UrlBasic { get; private set; }

    /// <summary>The body of the last request: the posted ReceiveBean JSON.</summary>
    public string LastRequest { get; private set; }

    /// <summary>Listens on 127.0.0.1 at the port given (0: a free one).</summary>
    public DesignServer(string logInfoPath, int port = 0)
    {
        m_logInfoPath = logInfoPath;
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        UrlBasic = "http://127.0.0.1:" + port + "/designserver/";
        m_listener.Prefixes.Add(UrlBasic);
        m_listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await m_listener.GetContextAsync(); }
            catch (Exception) { return; }
            using (var reader = new StreamReader(context.Request.InputStream)) LastRequest = reader.ReadToEnd();
            string face = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
            bool known = face == "login_account";
            var back = new
            {
                systemTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                state = known ? 0 : 1,
                successful = known,
                faildCode = known ? 0 : 1,
                backStr = known ? File.ReadAllText(m_logInfoPath) : ""
            };
            byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(back));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        m_listener.Close();
    }
}
