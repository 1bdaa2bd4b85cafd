// Stand-in of the master endpoint and the game server that the SocketDeneme prototype asks: an HTTP GET of
// .../master/ on loopback answers the server list (this machine), and the first such request opens TCP port 110,
// where each connection gets one frame in the game's framing whose int32 payload, bytes 9-12, is 1 (SocketDeneme's
// "start UDP"), and is closed.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public partial class Server
    {
        const string ServerList = "{\"result\":{\"servers\":[\"127.0.0.1\"]}}";

        TcpListener greeter;

        /// <summary>Serves the master endpoint on http://127.0.0.1:httpPort/ (the console start only); a port taken is logged.</summary>
        public void StartMaster(int httpPort)
        {
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            try
            {
                http.Start();
            }
            catch (HttpListenerException e)
            {
                Log("master endpoint on HTTP port " + httpPort + ": " + e.Message);
                return;
            }
            new Thread(() =>
            {
                while (running)
                {
                    Answer(http.GetContext());
                }
            }) { IsBackground = true }.Start();
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            bool master = path.EndsWith("/master/", StringComparison.Ordinal);
            if (master)
            {
                OpenGreeter();
            }
            Log("http GET " + path + " -> " + (master ? ServerList : "404"));
            context.Response.StatusCode = master ? 200 : 404;
            byte[] body = Encoding.UTF8.GetBytes(master ? ServerList : "");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        void OpenGreeter()
        {
            lock (gate)
            {
                if (greeter != null)
                {
                    return;
                }
                greeter = new TcpListener(IPAddress.Loopback, 110);
            }
            try
            {
                greeter.Start();
            }
            catch (SocketException e)
            {
                Log("port 110: " + e.Message);
                return;
            }
            new Thread(() =>
            {
                while (running)
                {
                    using (TcpClient tcp = greeter.AcceptTcpClient())
                    {
                        new Client(tcp, 0).Send(1, 1, BitConverter.GetBytes(1));
                        Log("tcp 110: greeting sent (1: start UDP)");
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
