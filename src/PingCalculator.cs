/*
 * Measures UDP round-trip latency. Once the shared SocketUDP connects, a background thread sends a
 * one-byte counter with action 4 every 250 ms, and replies routed back through pingAction are
 * timed into a 20-slot ring. Every 60 frames Update averages the ring and raises a menu or race
 * latency event, chosen by the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

public  class PingCalculator : UnityEngine.MonoBehaviour
{
    SocketUDP udpSocket;
    private Thread sendThread;

    private int lastCounter;
    private System.DateTime lastSendTime;

    public double[] lastPings;
    int index;

    bool isStarted;
    int frameCount = 0;
    public float average;

    void Start()
    {

        isStarted = true;
        StartCoroutine("StartPingController");
    }

    IEnumerator StartPingController()
    {
        // Restarting resets the ring and its index, so averages after a resume use only new
        // samples.
        index = 0;
        lastPings = new double[20];

        yield return new UnityEngine.WaitForSeconds(0.2f);
        udpSocket = Singleton<SocketUDP>.Instance;
        udpSocket.pingAction = ReceivePingData;

        // Checks every 0.5 s until the socket reports connected.
        while (true)
        {
            if (udpSocket.connected)
            {
                break;
            }
            yield return new UnityEngine.WaitForSeconds(0.5f);
        }

        sendThread = new Thread(SendPingData);
        sendThread.IsBackground = true;
        sendThread.Start();

    }

    void SendPingData()
    {
        int counter = 0;

        // Runs until sendThread no longer names this thread (.NET has no Thread.Abort).
        while (sendThread == Thread.CurrentThread)
        {
            Thread.Sleep(250);
            // The counter cycles 1 to 255 and then 0 so it fits in one byte; only the latest value
            // is kept, so a reply carrying an older counter is ignored.
            counter = (counter + 1) % 256;
            lastCounter = counter;
            lastSendTime = System.DateTime.Now;

            byte[] data = new byte[1] { (byte)counter };
            udpSocket.SendByte(4, data);
        }
    }

    void Update()
    {
        frameCount++;
        if (frameCount < 60)
        {
            return;
        }

        frameCount = 0;
        average = GetAveragePing();

        // Build index 1 raises the menu event, indexes 2 to 4 raise the race event, and any other
        // index raises nothing.
        switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex)
        {
            case 1:
                DataEventManager.Instance.SetDataEvent(DataEventType.MENU_LATENCY_UPDATE,
                                                       new DataEventArgs { extraInfo = average });
                break;
            case 2:
            case 3:
            case 4:
                DataEventManager.Instance.SetDataEvent(DataEventType.RACE_LATENCY_UPDATE,
                                                       new DataEventArgs { extraInfo = average });
                break;
            default:
                break;
        }
    }

    public void ReceivePingData(int counter)
    {
        // A send matched 80 ms later stores 80 in slot index mod 20, and after 20 samples each new
        // one overwrites the oldest.
        if (counter == lastCounter)
        {
            System.DateTime receivedTime = System.DateTime.Now;
            System.TimeSpan span = receivedTime - lastSendTime;
            lastPings[(index++) % 20] = span.TotalMilliseconds;
        }
    }

    public float GetAveragePing()
    {
        double sum = 0;
        int count = 0;

        // Slots that are still 0 are skipped, so the average covers only filled samples.
        foreach (double ping in lastPings)
        {
            if (ping > 0)
            {
                sum += ping;
                count++;
            }
        }

        return (float)sum / count;
    }

    void OnDisable()
    {

        // Clearing the field ends the send loop, which compares it with the current thread on each
        // pass.
        sendThread = null;
    }

    void OnApplicationPause(bool pause)
    {
        if (!isStarted)
        {
            return;
        }

        // This string-based StopCoroutine matches the string form StartCoroutine used in Start.
        StopCoroutine("StartPingController");

        if (pause)
        {
            sendThread = null;
        }
        else
        {
            StartCoroutine("StartPingController");
        }
    }
}
