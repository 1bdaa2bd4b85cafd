// Stand-in of the game's server: TCP and UDP on loopback, the client's framing
// (int32 LE action | byte format | int32 LE length | payload; formats 1 bytes, 3 ASCII JSON, 4 AES JSON)
// and its UDP header (int32 secret | int32 seq | int32 action | byte format | int32 length | payload).
// One lock guards all state; the handlers are in Game.cs, Rooms.cs and Race.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public partial class Server
    {
        static readonly byte[] AesKey = Encoding.ASCII.GetBytes("AES_KEY_16_CHARS");

        public string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
        public double MatchWaitSeconds = 3;
        public double GoDelaySeconds = 3.5;
        /// <summary>The races a new account has won today, counted for its daily missions (nothing else).</summary>
        public int RacesWon;
        public Action<string> Log = text => { };

        readonly object gate = new object();
        readonly List<Client> clients = new List<Client>();
        TcpListener listener;
        UdpClient udp;
        int tcpPort;
        volatile bool running;

        /// <summary>Binds 127.0.0.1; a port of 0 takes a free one. Returns the bound ports.</summary>
        public (int Tcp, int Udp) Start(int tcpPort, int udpPort)
        {
            LoadData();
            listener = new TcpListener(IPAddress.Loopback, tcpPort);
            listener.Start();
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
            this.tcpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            new Thread(UdpLoop) { IsBackground = true }.Start();
            return (this.tcpPort, ((IPEndPoint)udp.Client.LocalEndPoint).Port);
        }

        public void Stop()
        {
            running = false;
            listener?.Stop();
            udp?.Close();
            lock (gate)
            {
                foreach (var client in clients.ToArray())
                {
                    client.Tcp.Close();
                }
                clients.Clear();
            }
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                tcp.NoDelay = true;
                var client = new Client(tcp, Random.Shared.Next(1, int.MaxValue));
                lock (gate)
                {
                    clients.Add(client);
                }
                new Thread(() => ReadLoop(client)) { IsBackground = true }.Start();
                client.Send((int)Protocol.Secret, 1, BitConverter.GetBytes(client.Secret));
            }
        }

        void ReadLoop(Client client)
        {
            var stream = client.Tcp.GetStream();
            var header = new byte[9];
            try
            {
                while (running)
                {
                    stream.ReadExactly(header);
                    int action = BitConverter.ToInt32(header, 0);
                    int format = header[4];
                    var payload = new byte[BitConverter.ToInt32(header, 5)];
                    stream.ReadExactly(payload);
                    string json = format == 3 ? Encoding.ASCII.GetString(payload) : format == 4 ? Decrypt(payload) : null;
                    Log("tcp " + client.Secret + " -> " + action + (json != null ? " " + json : ""));
                    lock (gate)
                    {
                        try
                        {
                            Handle(client, action, payload, string.IsNullOrEmpty(json) ? null : JsonNode.Parse(json));
                        }
                        catch (Exception e) when (!(e is IOException))
                        {
                            Log("error in " + action + ": " + e.Message);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (gate)
            {
                LeaveRoom(client);
                clients.Remove(client);
            }
            client.Tcp.Close();
        }

        void UdpLoop()
        {
            while (running)
            {
                IPEndPoint from = null;
                byte[] packet;
                try
                {
                    packet = udp.Receive(ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                if (packet.Length < 17)
                {
                    continue;
                }
                int secret = BitConverter.ToInt32(packet, 0);
                int action = BitConverter.ToInt32(packet, 8);
                int length = BitConverter.ToInt32(packet, 13);
                if (length < 0 || length > packet.Length - 17)
                {
                    continue;
                }
                byte[] payload = packet.AsSpan(17, length).ToArray();
                lock (gate)
                {
                    HandleUdp(secret, from, action, payload);
                }
            }
        }

        /// <summary>Registers the sender's address on its first packet and greets it with 3 (the client echoes it).</summary>
        void HandleUdp(int secret, IPEndPoint from, int action, byte[] payload)
        {
            Client client = clients.Find(c => c.Secret == secret);
            if (client == null)
            {
                return;
            }
            bool first = client.UdpEndPoint == null;
            client.UdpEndPoint = from;
            if (first)
            {
                SendUdp(client, Protocol.UdpEcho, BitConverter.GetBytes(DateTime.UtcNow.Ticks));
            }
            switch ((Protocol)action)
            {
                case Protocol.UdpPing:
                    SendUdp(client, Protocol.UdpPing, payload);
                    break;
                case Protocol.UdpEcho:
                    if (payload.Length == 8)
                    {
                        client.UdpRoundTripMs = (DateTime.UtcNow.Ticks - BitConverter.ToInt64(payload, 0)) / 10000.0;
                    }
                    break;
                case Protocol.Position:
                    if (client.Room != null)
                    {
                        foreach (var other in client.Room.Humans)
                        {
                            if (other != client && other.UdpEndPoint != null)
                            {
                                SendUdp(other, Protocol.Position, payload);
                            }
                        }
                    }
                    RacerMoved(client.Room, payload);
                    break;
            }
        }

        void SendUdp(Client client, Protocol action, byte[] payload)
        {
            var packet = new byte[17 + payload.Length];
            BitConverter.GetBytes(client.Secret).CopyTo(packet, 0);
            BitConverter.GetBytes(++client.UdpSequence).CopyTo(packet, 4);
            BitConverter.GetBytes((int)action).CopyTo(packet, 8);
            packet[12] = 1;
            BitConverter.GetBytes(payload.Length).CopyTo(packet, 13);
            payload.CopyTo(packet, 17);
            try
            {
                udp.Send(packet, packet.Length, client.UdpEndPoint);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Runs an action under the state lock after a delay.</summary>
        void Later(double seconds, System.Action action)
        {
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(t =>
            {
                lock (gate)
                {
                    if (running)
                    {
                        action();
                    }
                }
            });
        }

        static string Decrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = AesKey;
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
            }
        }

        static byte[] Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = AesKey;
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return result;
            }
        }
    }

    /// <summary>One connected game client, with its login and room.</summary>
    class Client
    {
        public readonly TcpClient Tcp;
        public readonly int Secret;
        public User User;
        public Room Room;
        public string PlayerName;
        public int PlayerId;      // in the game its room started
        public bool Ready;
        public IPEndPoint UdpEndPoint;
        public int UdpSequence;
        public double UdpRoundTripMs;

        public Client(TcpClient tcp, int secret)
        {
            Tcp = tcp;
            Secret = secret;
        }

        /// <summary>The address the client reached us on, which it compares with its own setting.</summary>
        public string LocalAddress => ((IPEndPoint)Tcp.Client.LocalEndPoint).Address.ToString();

        public void Send(int action, int format, byte[] payload)
        {
            var frame = new byte[9 + payload.Length];
            BitConverter.GetBytes(action).CopyTo(frame, 0);
            frame[4] = (byte)format;
            BitConverter.GetBytes(payload.Length).CopyTo(frame, 5);
            payload.CopyTo(frame, 9);
            try
            {
                lock (this)
                {
                    Tcp.GetStream().Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Send(Protocol action) => Send((int)action, 1, new byte[0]);

        public void Send(Protocol action, JsonNode json) => Send((int)action, 3, Encoding.ASCII.GetBytes(json.ToJsonString()));
    }
}
