using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System.Text;
using System;
using System.Threading;
using System.Net;
using System.Linq;

public class SocketDeneme : MonoBehaviour {
    Thread receiveThread;

    TcpClient client;
    UdpClient udpClient;
    NetworkStream stream;

    string server = "";

    IEnumerator Start()
    {
        // Asks a master endpoint for a server list and connects to the first entry.
        WWW www = new WWW("https://map.game-host.example/api/v2/master/");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
            Debug.Log(www.text);
        else
        {
            Debug.Log(www.error);
            yield break;
        }

        // Parsing runs only after a successful request, and a missing or empty server list stops
        // startup here.
        MapData md = JsonUtility.FromJson<MapData>(www.text);
        if (md == null || md.result == null || md.result.servers == null || !md.result.servers.Any())
        {
            Debug.Log("Server list is empty.");
            yield break;
        }
        Debug.Log(md.result.servers[0]);

        server = md.result.servers[0];

        // The blocking TCP connect runs on a background thread so the main thread does not stall
        // and the thread ends with the app.
        Thread connectionThread = new Thread(new ThreadStart(Connect));
        connectionThread.IsBackground = true;
        connectionThread.Start();
    }
    void Connect()
    {

        try
        {
            // Create a TcpClient.
            Int32 port = 110;
            client = new TcpClient(server, port);

            // Get a client stream for reading and writing.
            stream = client.GetStream();

            // Buffer to store the response bytes.
            Byte[] data = new Byte[256];

            // Read the first batch of the TcpServer response bytes.
            Int32 bytes = stream.Read(data, 0, data.Length);

            byte[] byt = new byte[4];
            // Bytes 9 to 12 of the first reply are read as a little-endian int on typical
            // platforms; a shorter reply leaves zeros.
            for (int j = 9; j < 13 && j < bytes; j++)
            {
                byt[j - 9] = data[j];
            }
            Int32 result = BitConverter.ToInt32(byt, 0);
            // A value of 1 starts the UDP listener.
            if (result == 1)
            {
                // Receive any UDP message directly after connecting to TCP.
                receiveThread = new Thread(new ThreadStart(ReceiveData));
                receiveThread.IsBackground = true;
                receiveThread.Start();
            }
            
            
            
            byte[] data2 = new Byte[256];

            // Read the next batch of the TcpServer response bytes.
            bytes = stream.Read(data2, 0, data2.Length);
        }
        catch (ArgumentNullException)
        {
        }
        catch (SocketException)
        {
        }
        
        
    }

    void ReceiveData()
    {

        // Listens on UDP port 1433 until receiveThread no longer names this thread (.NET has no
        // Thread.Abort); receive errors are swallowed so the loop keeps going.
        udpClient = new UdpClient(1433);
        while (receiveThread == Thread.CurrentThread)
        {
            try
            {
                // Bytes received from server into array.
                IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);
                Byte[] data = udpClient.Receive(ref anyIP);

                // Convert bytes into string message.
                string text = Encoding.UTF8.GetString(data);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// The receive loop never exits on its own, so it is stopped here on quit.
    /// </summary>
    private void OnApplicationQuit()
    {
        receiveThread = null;
    }
}
