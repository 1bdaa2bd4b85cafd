/*
 * Keeps one TCP connection to a game server, frames every message and hands each received frame to
 * listeners registered by action number. Init registers the handshake listeners and then connects
 * on a background thread. That thread starts a second background thread that reads the stream and
 * splits it into frames. Each frame is an int32 action, one format byte, an int32 payload length
 * and the payload. Reassembly state in the divided fields carries a partial frame from one read to
 * the next.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class SocketTCP : Singleton<SocketTCP>
{
    private Thread receiveThread = null;    
    private Thread connectionThread = null;
    
    private TcpClient client = null;
    public SocketUDP udpSocket = null;
    private NetworkStream stream = null;

    public int port = 1934;

    public string server;

    public bool connected = false; 

	private bool connecting = false;

	/// <summary>
	/// Listeners are searched in insertion order by ReadInTCP on the receive thread; only the first
	/// one whose action matches gets a frame.
	/// </summary>
	private List<CallbackListener>callbackList = new List<CallbackListener>();

    /// <summary>
    /// The ASCII bytes of this string are the AES key for format 4 frames, both sent and received.
    /// </summary>
    private string aesKey = "AES_KEY_16_CHARS";

    private string registerMessage;

    /// <summary>
    /// Set from the first four payload bytes of an action 1 frame.
    /// </summary>
    public int secretNumber = 0;

    private List<int> removeAction;

    public bool tryReconnecting = false;

    private bool sendGameRequest;

    /// <summary>
    /// Holds a frame that spans reads, header included, from index 0; it is as large as one read
    /// buffer.
    /// </summary>
    private byte[] dividedData = new byte[512000];
    private bool isLogin;

    private bool isClosed;

    private int dividedAction;
    private int dividedLength;
    private int dividedFormat;
    private int dividedSize;
    /// <summary>
    /// isDivided means a partial frame is stored; isDividedHeader means fewer than 9 header bytes
    /// arrived, so the header must be parsed again once more bytes come.
    /// </summary>
    private bool isDivided;
    private bool isDividedHeader;

    /// <summary>
    /// The listeners are registered before ConnectToSocket so the server's first frames already
    /// find them.
    /// </summary>
    public void Init(){
        sendGameRequest = false;
        tryReconnecting = false; 
        connected = false;
        connecting = true;
        if (string.IsNullOrEmpty(server)) server = "203.0.113.10";
        removeAction = new List<int>();
        // Handshake: the server sends action 1, the client answers action 0, and an action 0 frame
        // marks the connection as ready, logs in and starts UDP if it is not running.
        Listen(0, (action, data, length) => {
            connected = true;
            connecting = false;
            loginManager.Login();
            if(udpSocket != null){
                udpSocket.SendByte(6);
                if(!udpSocket.connected){
                    udpSocket.StartConnection(server);
                }
            }
        });
        Listen(1, (action, data, length) => {
            secretNumber = BitConverter.ToInt32(data, 0); 
            SendByte(0);
        }); 
        ConnectToSocket();
    }

    public void ConnectToSocket(string ipAddress)
    {
        server = ipAddress;
        ConnectToSocket();
    }

    private void ConnectToSocket()
    {
        // Connect runs off the caller's thread because the TcpClient constructor blocks until it
        // connects; IsBackground keeps the thread from holding the process open.
        connectionThread = new Thread(new ThreadStart(Connect));
        connectionThread.IsBackground = true;
        connectionThread.Start();
    }

    //If there is any disconnection is occured. This function do the required Operations in that situation.
    private void ReconnectToSocket()
    {
        // Order matters: the old TCP and UDP connections are closed before a new connect thread
        // starts.
        tryReconnecting = true;                

        CloseConnection();
        if (udpSocket.connected)
        {
            udpSocket.CloseConnection();
        }
        ConnectToSocket();
    }

    IEnumerator LoopUdp()
    {
        yield break;
    }

    /// <summary>
    /// On failure only connecting is cleared and the exception is reported; connected stays false
    /// and nothing retries here.
    /// </summary>
    private void Connect()
    {
        try
        {
            client = new System.Net.Sockets.TcpClient(server, port);
            stream = client.GetStream();
            // The stream is assigned before the reader starts, so ReceiveData captures this
            // connection's stream.
            receiveThread = new Thread(new ThreadStart(ReceiveData));
            receiveThread.IsBackground = true;
            receiveThread.Start();
        }
        catch (Exception e)
        {
            connecting = false;
            Fabric.Crashlytics.Crashlytics.RecordCustomException("TCPConnect", "thrown exception", e.StackTrace);
        } 
    }
    
    //The main receiveData func
    private void ReceiveData()
    {
        // This connection's stream: after a reconnect the field holds the next one, which this thread must not read.
        NetworkStream stream = this.stream;
        while (true)
        {
            try
            {
                byte[] data = new byte[512000];
                // One read may hold several frames, part of one, or both.
                int bytesRead = stream.Read(data, 0, data.Length);
                if (bytesRead == 0)
                {
                    // Closed, by the server or by CloseConnection; a later connection keeps its own flag.
                    if (stream == this.stream)
                    {
                        connected = false;
                    }
                    break;
                }
                // With a frame pending, the new bytes are appended after the stored ones. Once the
                // stored bytes plus this read reach dividedLength, parsing continues on
                // dividedData with the combined count; otherwise it waits for the next read. After
                // an incomplete header dividedLength is 0, so the next read always continues.
                if(isDivided){
                    if(dividedLength <= dividedSize + bytesRead){
                        for(int i = 0;i < bytesRead;i++){
                            dividedData[dividedSize+i] = data[i];
                        }
                        data = dividedData;
                        bytesRead += dividedSize;
                    }
                    else{
                        for(int i = 0;i < bytesRead;i++){
                            dividedData[dividedSize+i] = data[i];
                        }
                        dividedSize += bytesRead;
                        continue;
                    }
                }
                bool stop = true;
                int offset = 0;
                do
                {
                    stop = true;
                    int action = 0;
                    int format = 0;
                    int length = 0;
                    // A stored frame whose header was complete is resumed: its fields come from
                    // the divided fields and offset 9 skips its header at the start of
                    // dividedData.
                    if(isDivided && !isDividedHeader){
                        action = dividedAction;
                        format = dividedFormat;
                        length = dividedLength;
                        offset = 9;
                        isDivided = false;
                    }
                    else{                    
                        isDivided = false;
                        isDividedHeader = false;
                        // Fewer than 9 bytes left means even the header is incomplete, so the
                        // bytes are stored and parsing waits.
                        if (bytesRead - offset < 9)
                        {
                            dividedSize = bytesRead - offset;
                            for (int i = offset; i < bytesRead; i++)
                            {
                                dividedData[i - offset] = data[i];
                            }
                            dividedLength = 0;
                            isDividedHeader = true;
                            isDivided = true;
                            break;
                        }
                        if (bytesRead > offset + 3)
                        {
                            action = BitConverter.ToInt32(data, offset);
                        }
                        offset += 4;
                        if (bytesRead > offset)
                        {
                            format = data[offset];
                        }
                        offset++;
                        if (bytesRead > offset + 3)
                        {
                            length = BitConverter.ToInt32(data, offset);
                        }
                        offset += 4;
                    }  

                    // When the payload is incomplete, offset goes back to the header start and
                    // header plus partial payload are stored. Example: a read of 100 bytes whose
                    // header says 200 stores 100 bytes; a next read of 109 gives 209 bytes, and
                    // the payload is taken from 9 to 209.
                    if(length > bytesRead - offset) 
                    {
                        offset -= 9;

                        dividedAction = action;
                        dividedFormat = format;
                        dividedLength = length;
                        dividedSize = bytesRead - offset;
                        isDivided = true;
                        for (int i = offset; i < bytesRead; i++)
                        {
                            dividedData[i - offset] = data[i];
                        }                        
                        break;
                    }    
                    else{
                        // A complete frame is copied out and dispatched on this thread, and the
                        // loop goes on while bytes remain in the read.
                        byte[] newData = new byte[length];
                        if (length > 0)
                        {
                            for (int j = offset; j < offset + length; j++)
                            {
                                newData[j - offset] = data[j];
                            }
                        }
                        offset += length;
                        ReadInTCP(action, format, newData);
                        if (offset < bytesRead)
                        {
                            stop = false;
                        }
                    }                                       
                }
                while (!stop);
            }
            catch (IOException)
            {
                // A stream failure ends this reader; reconnecting is left to callers.
                connected = false;
                break;
            }
            catch (Exception e)
            {
                // Other exceptions, including ones thrown by listeners, are reported and reading
                // goes on unless the stream can no longer be read.
                Fabric.Crashlytics.Crashlytics.RecordCustomException("TCPRead", "thrown exception", e.StackTrace);
                if (!stream.CanRead)
                {
                    break;
                }
            }
        }
    }

    //Send Data without content
    public void SendByte(int action)
    {
        // Format 1 with an empty payload sends only the 9-byte header.
        SendData(action, new byte[0], 1);
    }

    //Send Data as byte[]
    public void SendByte(int action, byte[] data)
    {
        SendData(action, data, 1);
    }

    //Send Data as Json
    public void SendJson(int action,string json){
        // Format 3 is ASCII JSON; characters outside ASCII become '?'.
        SendData(action, Encoding.ASCII.GetBytes(json), 3);
    }
    public void SendEncryptedJson(int action,string json){
        SendData(action, AESManager.EncryptStringToBytes_Aes(json, Encoding.ASCII.GetBytes(aesKey)), 4);
    }
    //Sended Data is formatted
    private void SendData(int action, byte[] data, int format){
        // The header is written low byte first. Example: action 205 with no payload gives CD 00 00
        // 00 01 00 00 00 00. Any failure, such as a null or closed stream, is reported and not
        // thrown, so the frame is dropped.
        try{
            int length = data.Length;
            byte[] dataToBeSend = new byte[9 + length];
            dataToBeSend[0] = (byte)(action & 0xff);
            dataToBeSend[1] = (byte)((action >> 8) & 0xff);
            dataToBeSend[2] = (byte)((action >> 16) & 0xff);
            dataToBeSend[3] = (byte)((action >> 24) & 0xff);
            dataToBeSend[4] = (byte)format;
            dataToBeSend[5] = (byte)(length & 0xff);
            dataToBeSend[6] = (byte)((length >> 8) & 0xff);
            dataToBeSend[7] = (byte)((length >> 16) & 0xff);
            dataToBeSend[8] = (byte)((length >> 24) & 0xff);
            for(int i = 9; i < dataToBeSend.Length;i++){
                dataToBeSend[i] = data[i-9];
            }
        
            stream.Write(dataToBeSend, 0, dataToBeSend.Length);
        }
        catch(Exception e){
            Fabric.Crashlytics.Crashlytics.RecordCustomException("TCPSend", "thrown exception", e.StackTrace);
        }
    }

    /// <summary>
    /// Only the first matching listener runs. Format 4 is decrypted and format 3 decoded as ASCII,
    /// both to a string callback; other formats go raw to the byte callback. A frame with no
    /// listener is dropped.
    /// </summary>
    private void ReadInTCP(int action, int format, byte[] data){
        for (int i = 0; i < callbackList.Count; i++)
        {            
            if (callbackList[i].action == action)
            {   
                if(format == 4)
                {            
                    string dataString = AESManager.DecryptStringFromBytes_Aes(data, Encoding.ASCII.GetBytes(aesKey));
                    callbackList[i].callbackJSON(action, dataString);
                }
                else if(format == 3){
                    String datastr = System.Text.Encoding.ASCII.GetString(data);
                    callbackList[i].callbackJSON(action, datastr);
                }            
                else{
                    callbackList[i].callbackByte(action, data, data.Length);
                }
                // A once listener is removed after its single call.
                if(callbackList[i].once)
                {
                    callbackList.RemoveAt(i);
                }
                break;
            }
        }
    }

    public void CloseConnection()
    {
        isLogin = false;
        connected = false;
        connecting = false;
        // Flags are cleared before closing, so code that checks connected sees the connection as
        // gone while the close runs.
        isClosed = true;
        if(stream != null)
        {
            stream.Close();
        }
        if(client != null)
        {
            client.Close();
        }        
    }
    public void CloseUDPConnection()
    {
        udpSocket.CloseConnection();
    }


    public void LogoutRoom(){
        SendByte(205);
    }

    void OnApplicationQuit(){
        CloseConnection();
    }

    public void RestartConnection()
    {
        // The reply ok brings the menu back, whose RoomManager opens the panel of the last decision.
        Listen(205, (action, response) => UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            if (response.Contains("ok")) UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        }), true);
        SendByte(205);
    }

    public void SendGameReadyMessage()
    {
        SendByte(5503);
    }

    //API
    public void Listen(int action, Action<int, byte[], int> callback, bool once = false){
        CallbackListener tmp = new CallbackListener();
        tmp.action = action;
        tmp.callbackByte = callback;
        tmp.once = once;
        callbackList.Add(tmp);
    }
    public void Listen(int action, Action<int, string> callback, bool once = false){
        CallbackListener tmp = new CallbackListener();
        tmp.action = action;
        tmp.callbackJSON = callback;
        tmp.once = once;
        // Skipped when any listener for the action exists, byte or string.
        if(!ContainAction(action)){
            callbackList.Add(tmp);
        }
    }
    public void ListenAndRemoveSceneChanges(int action, Action<int, byte[], int> callback){
        Listen(action,callback,false);
        removeAction.Add(action);
    }
    public void ListenAndRemoveSceneChanges(int action, Action<int, string> callback){
        Listen(action,callback,false);
        removeAction.Add(action);
    }
    /// <summary>
    /// Removes only the first listener for the action.
    /// </summary>
    public void RemoveListener(int action){
        for(int i = 0;i<callbackList.Count;i++){            
            if (callbackList[i].action == action)
            {
                callbackList.RemoveAt(i);
                break;
            }
        }        
    }
    private bool ContainAction(int action){
        for (int i = 0; i < callbackList.Count; i++)
        {
            if (callbackList[i].action == action)
            {
                return true;
            }
        }
        return false;
    }

    private IEnumerator DelayedMessage(){
        yield return new WaitForSeconds(3f);
        if(!connected){
        }
    }
}
