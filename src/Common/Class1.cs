/*
 * Computes the outline of an antenna sector. Starting from a site's longitude and latitude, it
 * walks a given distance along evenly spaced bearings across the beam and returns the end points
 * as a KML coordinate string. Each point comes from the spherical great-circle destination
 * formula, using a mean Earth radius in metres.
 */
using System;
using System.Globalization;
using System.Text;

namespace 坐标解算
{
    /// <summary>
    /// 大地坐标解算：由基站经纬度、半径、方向角和半功率角生成扇区弧线坐标
    /// </summary>
    public class Class1
    {
        const double EarthRadius = 6371008.8;

        /// <summary>
        /// 扇区弧线坐标串 "经度,纬度,0 经度,纬度,0 ..."：从方向角-半功率角/2 到方向角+半功率角/2，
        /// 每点是从站址沿该方位走radius米的大圆终点。方位从正北顺时针，角度单位为度。
        /// </summary>
        public string getcoordslist(double lon, double lat, double height, double radius, double azimuth, double beamwidth, double downtilt, double antennaheight)
        {
            const int steps = 20;
            // This is the angular distance in radians. For example, a radius of 300 gives 300 /
            // 6371008.8 ≈ 4.71e-5.
            double d = radius / EarthRadius;
            double lat1 = lat * Math.PI / 180, lon1 = lon * Math.PI / 180;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i <= steps; i++)
            {
                // The loop yields steps + 1 = 21 bearings. For example, azimuth 120 and beamwidth
                // 65 give 87.5°, 90.75°, … up to 152.5°.
                double bearing = (azimuth - beamwidth / 2 + beamwidth * i / steps) * Math.PI / 180;
                double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(d) + Math.Cos(lat1) * Math.Sin(d) * Math.Cos(bearing));
                double lon2 = lon1 + Math.Atan2(Math.Sin(bearing) * Math.Sin(d) * Math.Cos(lat1), Math.Cos(d) - Math.Sin(lat1) * Math.Sin(lat2));
                if (i > 0) sb.Append(' ');
                // The invariant culture keeps '.' as the decimal separator, so it cannot be
                // confused with the ',' that separates the coordinate values.
                sb.Append((lon2 * 180 / Math.PI).ToString("0.0000000", CultureInfo.InvariantCulture)).Append(',')
                  .Append((lat2 * 180 / Math.PI).ToString("0.0000000", CultureInfo.InvariantCulture)).Append(",0");
            }
            return sb.ToString();
        }
    }
}
