// Stand-in for EARTHLib, the Google Earth COM automation library (Google Earth is a renderer/host
// program that can't run here): only the members program B calls. The "globe" is flat: view
// extents and terrain points are worked out from the camera (focus point ± a range-based span);
// the render window is a small window of its own that draws a plain picture of the camera's view
// and of the coordinates of the last KML opened.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EARTHLib
{
    public enum AltitudeModeGE { RelativeToGroundAltitudeGE = 1, AbsoluteAltitudeGE = 2 }

    public class CameraInfoGE
    {
        public double FocusPointLatitude { get; set; }
        public double FocusPointLongitude { get; set; }
        public double FocusPointAltitude { get; set; }
        public AltitudeModeGE FocusPointAltitudeMode { get; set; } = AltitudeModeGE.RelativeToGroundAltitudeGE;
        public double Range { get; set; } = 10000000;
        public double Tilt { get; set; }
        public double Azimuth { get; set; }

        internal CameraInfoGE Copy() { return (CameraInfoGE)MemberwiseClone(); }
    }

    public class ViewExtentsGE
    {
        public double North { get; internal set; }
        public double South { get; internal set; }
        public double East { get; internal set; }
        public double West { get; internal set; }
    }

    public class PointOnTerrainGE
    {
        public double Latitude { get; internal set; }
        public double Longitude { get; internal set; }
        public double Altitude { get; internal set; }
    }

    public class ApplicationGE
    {
        CameraInfoGE cam = new CameraInfoGE();
        readonly List<PointF> shapes = new List<PointF>(); // lon,lat of the opened KML's coordinates
        readonly Form render = new Form { Text = "Google Earth", ClientSize = new Size(320, 240) };

        public ApplicationGE()
        {
            render.Paint += (s, e) => Draw(e.Graphics);
        }

        /// <summary>Half the view height in degrees of latitude / width in degrees of longitude
        /// (60° field of view looking down from Range metres).</summary>
        void Span(out double halfLat, out double halfLon)
        {
            double halfM = cam.Range * Math.Tan(Math.PI / 6);
            halfLat = Math.Min(halfM / 111320.0, 90);
            double cos = Math.Max(Math.Cos(cam.FocusPointLatitude * Math.PI / 180), 0.01);
            halfLon = Math.Min(halfLat / cos * render.ClientSize.Width / render.ClientSize.Height, 180);
        }

        public CameraInfoGE GetCamera(int considerTerrain) { return cam.Copy(); }

        public void SetCamera(CameraInfoGE camera, double speed) { cam = camera.Copy(); render.Invalidate(); }

        public int GetRenderHwnd() { return render.Handle.ToInt32(); }

        public ViewExtentsGE ViewExtents
        {
            get
            {
                Span(out double hLat, out double hLon);
                return new ViewExtentsGE
                {
                    North = cam.FocusPointLatitude + hLat, South = cam.FocusPointLatitude - hLat,
                    East = cam.FocusPointLongitude + hLon, West = cam.FocusPointLongitude - hLon
                };
            }
        }

        /// <summary>Screen coordinates run from -1 to 1 (0,0 is the centre, 1,1 the upper right corner).</summary>
        public PointOnTerrainGE GetPointOnTerrainFromScreenCoords(double screenX, double screenY)
        {
            Span(out double hLat, out double hLon);
            return new PointOnTerrainGE { Longitude = cam.FocusPointLongitude + screenX * hLon, Latitude = cam.FocusPointLatitude + screenY * hLat };
        }

        /// <summary>Loads the file's coordinates and, as Google Earth does, flies to them.</summary>
        public void OpenKmlFile(string fileName, int suppressMessages)
        {
            shapes.Clear();
            foreach (Match m in Regex.Matches(File.ReadAllText(fileName), @"<coordinates>([^<]*)</coordinates>"))
                foreach (string t in m.Groups[1].Value.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] c = t.Split(',');
                    shapes.Add(new PointF(float.Parse(c[0], CultureInfo.InvariantCulture), float.Parse(c[1], CultureInfo.InvariantCulture)));
                }
            if (shapes.Count == 0) return;
            float w = 180, e = -180, s = 90, n = -90;
            foreach (PointF p in shapes) { w = Math.Min(w, p.X); e = Math.Max(e, p.X); s = Math.Min(s, p.Y); n = Math.Max(n, p.Y); }
            cam.FocusPointLongitude = (w + e) / 2;
            cam.FocusPointLatitude = (s + n) / 2;
            cam.Range = Math.Max(Math.Max(n - s, (e - w) * Math.Cos(cam.FocusPointLatitude * Math.PI / 180)) * 111320 * 1.5, 500);
            render.Invalidate();
        }

        /// <summary>A plain picture: ground, the opened coordinates (turned by the camera azimuth) and a caption.</summary>
        void Draw(Graphics g)
        {
            Size sz = render.ClientSize;
            g.Clear(Color.DarkOliveGreen);
            Span(out double hLat, out double hLon);
            double a = cam.Azimuth * Math.PI / 180, cos = Math.Cos(cam.FocusPointLatitude * Math.PI / 180);
            var pts = new List<PointF>();
            foreach (PointF p in shapes)
            {
                double x = (p.X - cam.FocusPointLongitude) * cos, y = p.Y - cam.FocusPointLatitude;
                double rx = x * Math.Cos(a) - y * Math.Sin(a), ry = x * Math.Sin(a) + y * Math.Cos(a);
                pts.Add(new PointF((float)(sz.Width / 2 + rx / (hLon * cos) * sz.Width / 2), (float)(sz.Height / 2 - ry / hLat * sz.Height / 2)));
            }
            if (pts.Count > 1) g.DrawLines(new Pen(Color.Yellow, 3), pts.ToArray());
            foreach (PointF p in pts) g.FillEllipse(Brushes.Red, p.X - 4, p.Y - 4, 8, 8);
            g.DrawString(string.Format(CultureInfo.InvariantCulture, "{0:0.#####},{1:0.#####} range {2:0} az {3:0.#}",
                cam.FocusPointLongitude, cam.FocusPointLatitude, cam.Range, cam.Azimuth), SystemFonts.DefaultFont, Brushes.White, 4, 4);
        }
    }
}
