// Stand-in for GMap.NET (not served here): only the members program B calls,
// PointLatLng and a projection whose GetBearing gives the real initial bearing.
using System;

namespace GMap.NET
{
    public struct PointLatLng
    {
        public double Lat { get; set; }
        public double Lng { get; set; }

        public PointLatLng(double lat, double lng) { Lat = lat; Lng = lng; }
    }

    public class PureProjection
    {
        /// <summary>Initial great-circle bearing from p1 to p2, degrees clockwise from north (0..360).</summary>
        public double GetBearing(PointLatLng p1, PointLatLng p2)
        {
            double lat1 = p1.Lat * Math.PI / 180, lat2 = p2.Lat * Math.PI / 180;
            double dLng = (p2.Lng - p1.Lng) * Math.PI / 180;
            double y = Math.Sin(dLng) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLng);
            return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
        }
    }
}
