using System;
using System.Net; //Needed to get internet time
using System.Net.Sockets; //Needed to get internet time
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fetches the current time from an NTP server over UDP. On any failure (DNS, socket, timeout) it
/// logs the exception and returns 0, so a result of 0 means "no network time".
/// </summary>
public class GameTime : MonoBehaviour {

    public static string server = "pool.ntp.org";

    void Start() {}

    public static double NtpTime() {
        // Returns the NTP time if there is an internet connection
        try {
        	//Ask NTP server for GMT time
            var ntpData = new byte[48];
        	// A 48-byte NTP packet whose first byte marks it as a client request; the rest of the
        	// request stays zero.
        	ntpData[0] = 0x1B;
            IPAddress[] addresses = Dns.GetHostEntry(server).AddressList;

            var endPoint = new IPEndPoint(addresses[0], 123);
        	var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Connect(endPoint);
            // Must be set before Receive: with no reply, Receive throws after 1000 ms and the
            // catch returns 0 instead of blocking.
            socket.ReceiveTimeout = 1000;

            socket.Send(ntpData);
            socket.Receive(ntpData);
        	socket.Close();
        	
            // Bytes 40..47 of the reply hold the transmit timestamp as big-endian seconds (40..43)
            // and a 32-bit binary fraction (44..47).
            ulong intPart = ( ((ulong)ntpData[40]) << 24)  | ( ((ulong)ntpData[41]) << 16) |  ( ((ulong)ntpData[42]) << 8) | (ntpData[43]);
            ulong fractPart = ( ((ulong)ntpData[44]) << 24) | (((ulong)ntpData[45]) << 16) |  ( ((ulong)ntpData[46]) << 8) | (ntpData[47]);
            
            // Milliseconds since the NTP epoch (1900). The fraction is scaled by 1000/2^32, so
            // 0x80000000 adds 500 ms.
            return intPart * 1000 + (fractPart * 1000) / 0x100000000L;
        }
        catch (Exception ex) { 
            Debug.Log("Could not get NTP time");
            Debug.Log(ex);
            return 0;
        }
    }
}
