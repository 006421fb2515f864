using System;

namespace KML处理专家
{
    public class 度分秒转换
    {
        public string dmf2d(string dmf)
        {
            string[] array = dmf.Split(new char[] { '°' });
            string text = array[0];
            string text2 = array[1];
            char[] array2 = new char[] { '′', '\'' };
            string[] array3 = text2.Split(array2);
            string text3 = array3[0];
            string text4 = array3[1].Replace("″", "").Replace("\"", "");
            // Example: "30°15′36″" gives 30 + 15/60 + 36/3600 = 30.26. Input lacking a degree or
            // minute mark throws on indexing.
            double num = Convert.ToDouble(text) + Convert.ToDouble(text3) / 60.0 + Convert.ToDouble(text4) / 3600.0;
            return num.ToString();
        }
    }
}
