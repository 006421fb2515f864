/*
 * Converts a degrees-minutes-seconds string into decimal degrees, returned as text.
 */
using System;

namespace KML处理专家
{
    public class 度分秒转换
    {
        public string dmf2d(string dmf)
        {
            string[] dmfsz = dmf.Split(new char[] { '°' });
            string degree = dmfsz[0];
            string[] minutesecond = dmfsz[1].Split(new char[] { '′', '\'' });
            string minute = minutesecond[0];
            string second = minutesecond[1].Replace("″", "").Replace("\"", "");
            // For "30°15′36″" the parts are 30, 15 and 36, giving 30 + 15/60 + 36/3600 = 30.26.
            // Input without a ° or a minute mark throws on the array index.
            return (Convert.ToDouble(degree) + Convert.ToDouble(minute) / 60.0 + Convert.ToDouble(second) / 3600.0).ToString();
        }
    }
}
