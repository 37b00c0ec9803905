// Stand-in for the NTP servers GameTime asks (pool.ntp.org): a responder on UDP port 123 of loopback answering
// the 48-byte request with the current time in the transmit timestamp (bytes 40..47, seconds and fraction since 1900).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
    public sealed class NtpServer : IDisposable
    {
        readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123));

        public NtpServer() { new Thread(Serve) { IsBackground = true }.Start(); }

        void Serve()
        {
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] request;
                try { request = udp.Receive(ref from); }
                catch (Exception) { return; }
                if (request.Length != 48) continue;
                var reply = new byte[48];
                reply[0] = 0x24; // no leap warning, version 4, mode 4 (server)
                reply[1] = 1;
                Array.Copy(request, 40, reply, 24, 8);
                TimeSpan now = DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                ulong seconds = (ulong)now.Ticks / TimeSpan.TicksPerSecond;
                ulong fraction = ((ulong)now.Ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond;
                for (int i = 0; i < 4; i++)
                {
                    reply[40 + i] = (byte)(seconds >> 24 - 8 * i);
                    reply[44 + i] = (byte)(fraction >> 24 - 8 * i);
                }
                try { udp.Send(reply, reply.Length, from); }
                catch (Exception) { return; }
            }
        }

        public void Dispose() { udp.Close(); }
    }
}
