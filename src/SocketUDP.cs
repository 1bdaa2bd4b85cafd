/*
 * Runs the game's UDP channel alongside a parent SocketTCP. StartConnection binds a local
 * UdpClient and connects on a background thread, which then starts a receive thread. Every packet
 * carries a 17-byte header, made of the parent's secret number, a sequence number, an action, a
 * format byte and a data length, followed by the data. Incoming packets are checked against this
 * layout before ReadInUDP passes them to listeners and the ping callback. SetParent must be called
 * before any traffic, because both directions read parent.secretNumber.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public partial class SocketUDP : Singleton<SocketUDP>
{
    #region PRIVATE

    private Thread connectionThread;
    private Thread receiveThread;
    private UdpClient client;
    private string server;

    public int port = 1434;
    public int localPort = 1434;

    public bool started = false;
    public bool connected = false;
    private int sequence = 0;
    /// <summary>
    /// Highest sequence accepted so far; CloseConnection resets it to 0.
    /// </summary>
    private int lastSequence;
    private List<CallbackListener> callbackList = new List<CallbackListener>();
    public SocketTCP parent;
    #endregion

    public void SetParent(SocketTCP tcpSocket)
    {
        parent = tcpSocket;
    }

    public void StartConnection(string server)
    {
        UnityEngine.Debug.LogWarning("!!!!!!!!!!!!!!Started!!!!!!!!!!!!!!");
        started = true;
        this.server = server;


        // Binds the local socket to localPort, by default the same number that Connect later targets on the server.
        client = new UdpClient(localPort);

        connectionThread = new Thread(Connect);
        connectionThread.IsBackground = true;
        connectionThread.Start();
    }

    private void Connect()
    {
        try
        {
            // For UDP, Connect only sets the default remote endpoint; connected becomes true after
            // the receive thread starts, and any exception leaves it false.
            client.Connect(server, port);
            receiveThread = new Thread(ReceiveData);
            receiveThread.IsBackground = true;
            receiveThread.Start();

            connected = true;

        }
        catch (System.Exception)
        {

        }
    }

    private void ReceiveData()
    {
        while (true)
        {
            try
            {
                IPEndPoint ep = new IPEndPoint(0, 0);
                byte[] recvBuffer = client.Receive(ref ep);

                // Each header field is read only once the packet is long enough to hold it, so
                // short packets are dropped without reading past the end.
                if (recvBuffer.Length < 4)
                {
                    continue;
                }

                int secret = System.BitConverter.ToInt32(recvBuffer, 0);

                if (secret != parent.secretNumber)
                {
                    UnityEngine.Debug.LogWarning("secret is invalid");
                    continue;
                }

                if (recvBuffer.Length < 8)
                {
                    continue;
                }

                int seq = System.BitConverter.ToInt32(recvBuffer, 4);

                // Only a sequence higher than the last accepted one passes, so repeated packets
                // and packets arriving after a newer one are dropped.
                if (seq <= lastSequence)
                {
                    UnityEngine.Debug.LogWarning("sequence is wrong");
                    continue;
                }

                if (recvBuffer.Length < 12)
                {
                    continue;
                }

                int act = System.BitConverter.ToInt32(recvBuffer, 8);
                // Byte 12 is the format byte, which receiving does not read, so the length field
                // starts at byte 13.
                if (recvBuffer.Length < 17)
                {
                    continue;
                }

                int datLength = System.BitConverter.ToInt32(recvBuffer, 13);

                // The claimed length must fit in the bytes after the header: a 20-byte packet
                // accepts lengths 0 to 3.
                if (datLength < 0 || datLength > recvBuffer.Length - 17)
                {
                    continue;
                }

                byte[] dat = new byte[datLength];

                if (datLength > 0)
                {
                    for (int i = 17; i < 17 + datLength; i++)
                    {
                        dat[i - 17] = recvBuffer[i];
                    }
                }

                // The sequence is recorded only after every check has passed.
                lastSequence = seq;
                ReadInUDP(act, dat);
            }
            catch (System.IndexOutOfRangeException)
            {
            }

            catch (System.Exception e)
            {
                Fabric.Crashlytics.Crashlytics.RecordCustomException("UdpRead",
            "thrown exception",
            e.StackTrace);

                // Other errors go to Crashlytics; the loop exits only once CloseConnection has
                // cleared started, and otherwise it keeps receiving.
                if (!started)
                {
                    if (receiveThread != null)
                    {
                        // Ends this thread (Thread.Abort is not supported on .NET).
                        return;
                    }
                }
            }
        }
    }

    public void SendByte(int action)
    {
        SendData(action, new byte[0]);
    }

    public void SendByte(int action, byte[] data)
    {
        SendData(action, data);
    }

    private void SendData(int action, byte[] data, int format = 0x1)
    {
        // Sends are dropped silently until Connect has succeeded.
        if (!connected)
        {
            return;
        }

        try
        {
            // Each send takes the next sequence number, which is written low byte first like the
            // other integer fields.
            sequence++;
            int datLength = data.Length;


            byte[] datas = new byte[17 + datLength];

            //secret number
            datas[0] = (byte)(parent.secretNumber & 0xFF);
            datas[1] = (byte)((parent.secretNumber >> 8) & 0xFF);
            datas[2] = (byte)((parent.secretNumber >> 16) & 0xFF);
            datas[3] = (byte)((parent.secretNumber >> 24) & 0xFF);

            //sequence 
            datas[4] = (byte)(sequence & 0xFF);
            datas[5] = (byte)((sequence >> 8) & 0xFF);
            datas[6] = (byte)((sequence >> 16) & 0xFF);
            datas[7] = (byte)((sequence >> 24) & 0xFF);

            //action
            datas[8] = (byte)(action & 0xFF);
            datas[9] = (byte)((action >> 8) & 0xFF);
            datas[10] = (byte)((action >> 16) & 0xFF);
            datas[11] = (byte)((action >> 24) & 0xFF);

            //format 

            datas[12] = (byte)format;


            //datalength 

            datas[13] = (byte)(datLength & 0xFF);
            datas[14] = (byte)((datLength >> 8) & 0xFF);
            datas[15] = (byte)((datLength >> 16) & 0xFF);
            datas[16] = (byte)((datLength >> 24) & 0xFF);

            //data
            for (int i = 17; i < datas.Length; i++)
            {
                datas[i] = data[i - 17];
            }

            client.Send(datas, datas.Length);
        }

        catch (System.Exception e)
        {
            Fabric.Crashlytics.Crashlytics.RecordCustomException("UdpSend",
            "thrown exception",
            e.StackTrace);
        }
    }

    public System.Action<int> pingAction;

    private void ReadInUDP(int action, byte[] data)
    {
        // Only the first listener registered for an action is called.
        for (int i = 0; i < callbackList.Count; i++)
        {
            if (callbackList[i].action == action)
            {
                callbackList[i].callbackByte(action, data, data.Length);

                break;
            }
        }
        // Action 3 data is sent straight back; action 4 passes its first byte to pingAction, the
        // path PingCalculator uses to time its replies.
        if (action == 3)
        {
            SendByte(3, data);
        }

        else if (action == 4)
        {
            if (action == 4 && pingAction != null && data.Length > 0)
            {
                pingAction((int)data[0]);
            }
        }

    }

    /// <summary>
    /// Each call adds a listener, and because dispatch stops at the first match, a second listener
    /// for the same action is never reached.
    /// </summary>
    public void Listen(int action, System.Action<int, byte[], int> callback)
    {
        CallbackListener listener = new CallbackListener();
        listener.action = action;
        listener.callbackByte = callback;
        listener.once = false;

        callbackList.Add(listener);
    }

    public void CloseConnection()
    {
        UnityEngine.Debug.LogWarning("!!!!!!!!!!!!!!udp close!!!!!!!!!!!!!!");
        // Resetting lastSequence lets the sequences of a new session start low again.
        lastSequence = 0;
        connected = false;
        started = false;
        if (client != null)
        {
            client.Close();
        }
    }

    void OnApplicationQuit()
    {
        if (started)
        {
            CloseConnection();
        }

    }




}
