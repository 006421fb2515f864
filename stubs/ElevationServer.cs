// Stand-in for the Google elevation web service (maps.googleapis.com/maps/api/elevation/xml), a server
// that can't be had here. Listens on 127.0.0.1 and answers ".../elevation/xml?path=lat,lng|lat,lng...
// &samples=N" with N results spaced evenly along the path, in the service's XML. The elevation of each
// sample is computed from its latitude and longitude by a smooth formula (see Elevation).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// A missing samples parameter is read as 1 here, and a request with locations instead of path,
    /// or with an encoded path, fails to parse and gets INVALID_REQUEST; the Google service
    /// requires samples with path and accepts both of those forms.
    /// </summary>
    public class ElevationServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>Base address, e.g. http://127.0.0.1:5000/ ; the KML library's setting is
        /// KML_ELEVATION_URL = Url + "maps/api/elevation/xml?path=".</summary>
        public string Url { get; }

        /// <summary>port 0 takes a free one.</summary>
        public ElevationServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static double Elevation(double lat, double lng)
        {
            return 500 + 300 * Math.Sin(lat * 0.7) * Math.Cos(lng * 0.9) + 40 * Math.Sin((lat + lng) * 13);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                string xml;
                try { xml = Answer(ctx.Request.QueryString["path"], int.Parse(ctx.Request.QueryString["samples"] ?? "1")); }
                catch { xml = "<ElevationResponse><status>INVALID_REQUEST</status></ElevationResponse>"; }
                byte[] body = Encoding.UTF8.GetBytes(xml);
                ctx.Response.ContentType = "text/xml; charset=UTF-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        static string Answer(string path, int samples)
        {
            var pts = new List<double[]>();
            foreach (string p in path.Split('|'))
            {
                string[] ll = p.Split(',');
                pts.Add(new[] { double.Parse(ll[0], inv), double.Parse(ll[1], inv) });
            }
            // cumulative length along the path (degrees, longitude scaled by cos(latitude))
            var along = new double[pts.Count];
            for (int i = 1; i < pts.Count; i++)
            {
                double dy = pts[i][0] - pts[i - 1][0];
                double dx = (pts[i][1] - pts[i - 1][1]) * Math.Cos((pts[i][0] + pts[i - 1][0]) * Math.PI / 360);
                along[i] = along[i - 1] + Math.Sqrt(dx * dx + dy * dy);
            }
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ElevationResponse>\n <status>OK</status>\n");
            for (int k = 0; k < samples; k++)
            {
                double d = samples == 1 ? 0 : along[pts.Count - 1] * k / (samples - 1);
                int s = 1;
                while (s < pts.Count - 1 && along[s] < d) s++;
                double[] a = pts[s - 1], b = pts[s];
                double len = along[s] - along[s - 1];
                double t = k == samples - 1 && samples > 1 ? 1 : len == 0 ? 0 : (d - along[s - 1]) / len;
                double lat = Math.Round(a[0] + (b[0] - a[0]) * t, 7), lng = Math.Round(a[1] + (b[1] - a[1]) * t, 7);
                // Each result holds only location and elevation; results from the Google service
                // also carry a resolution element.
                sb.Append(" <result>\n  <location>\n   <lat>" + lat.ToString("0.0000000", inv) + "</lat>\n   <lng>" + lng.ToString("0.0000000", inv)
                    + "</lng>\n  </location>\n  <elevation>" + Elevation(lat, lng).ToString("0.000000", inv) + "</elevation>\n </result>\n");
            }
            return sb.Append("</ElevationResponse>\n").ToString();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
