using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace SausageRun
{
public class TimeManager : MonoBehaviour
{
    public string NtpServer = "pool.ntp.org";
    /// <summary>
    /// Timeouts are in milliseconds; 3000 caps each socket wait at 3 s.
    /// </summary>
    public int ReceieveTimeout = 3 * 1000;
    public int SendTimeout = 3 * 1000;
    public DateTime Time;
    public ulong Milliseconds;

    private Thread _timing_thread;

    public void Awake()
    {
        Debug.Log("Time Manager::Creating Timing Thread");
        _timing_thread = new Thread(UpdateTime);
        _timing_thread.IsBackground = true;
        _timing_thread.Start();
    }

    public void OnDestroy()
    {
        Debug.Log("Time Manager::Destroying Thread");
        // Abort ends the request if it is still waiting on DNS or the socket.
        _timing_thread.Abort();
    }

    private void UpdateTime()
    {
        // NTP message size - 16 bytes of the digest (RFC 2030)
        var ntpData = new byte[48];

        //Setting the Leap Indicator, Version Number and Mode values
        ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

        try
        {

            //The UDP port number assigned to NTP is 123
            var addresses = Dns.GetHostEntry(NtpServer).AddressList;
            // Uses only the first resolved address; an empty list throws and is caught below.
            var ipEndPoint = new IPEndPoint(addresses[0], 123);

            //NTP uses UDP
            // Disposed when the block ends, also when a timeout throws before Close.
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            socket.ReceiveTimeout = ReceieveTimeout;
            socket.SendTimeout = SendTimeout;
            socket.Connect(ipEndPoint);

            socket.Send(ntpData);
            socket.Receive(ntpData);
            socket.Close();

            //Offset to get to the "Transmit Timestamp" field (time at which the reply 
            //departed the server for the client, in 64-bit timestamp format."
            //Get the seconds part
            ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];

            //Get the seconds fraction
            ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];

            //**UTC Time**
            ulong milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
            // NTP time counts from 1900-01-01. Example: the fraction 0x80000000 adds 500 ms.
            Time = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);
            Milliseconds = milliseconds;
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("Timing Exception Caught::{0}", e.Message);
        }
    }
}
}
