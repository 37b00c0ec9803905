// Stand-in for the country service GeoIP asks (freegeoip.net/json/): an HTTP server on loopback answering GET /json/
// with {"country_code":"XX"}, XX looked up by the client's IPv4 address in a range table ("first last XX" a line).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    public sealed class CountryService : IDisposable
    {
        readonly (uint first, uint last, string code)[] ranges;
        readonly HttpListener listener = new HttpListener();
        public string Url { get; }

        public CountryService(string rangeFile)
        {
            ranges = File.ReadAllLines(rangeFile).Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(p => p.Length == 3 && !p[0].StartsWith("#")).Select(p => (Number(p[0]), Number(p[1]), p[2])).ToArray();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/json/";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        static uint Number(string address)
        {
            byte[] b = IPAddress.Parse(address).MapToIPv4().GetAddressBytes();
            return (uint)b[0] << 24 | (uint)b[1] << 16 | (uint)b[2] << 8 | b[3];
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                var response = context.Response;
                if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/json/")
                {
                    uint client = Number(context.Request.RemoteEndPoint.Address.ToString());
                    string code = ranges.Where(r => r.first <= client && client <= r.last).Select(r => r.code).FirstOrDefault() ?? "";
                    // The reply holds only country_code, and the code is empty for an address in
                    // no range; the public service's JSON also carries other fields, such as ip
                    // and country_name.
                    byte[] body = Encoding.UTF8.GetBytes("{\"country_code\":\"" + code + "\"}");
                    response.ContentType = "application/json";
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else response.StatusCode = 404;
                response.Close();
            }
        }

        public void Dispose() { listener.Close(); }
    }
}
