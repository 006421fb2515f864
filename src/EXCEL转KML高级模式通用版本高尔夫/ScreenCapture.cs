/*
 * Saves a picture of a window. The handle is mapped to a WinForms control, the control paints
 * itself into a bitmap of its own size, and the bitmap is written to the file in the given format.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace EXCEL转KML高级模式通用版本高尔夫
{
    /// <summary>
    /// 截取窗口图像（托管代码：由窗口句柄找到控件并绘制到位图）
    /// </summary>
    public class ScreenCapture
    {
        public void CaptureWindowToFile(IntPtr handle, string filename, ImageFormat format)
        {
            Control window = Control.FromHandle(handle);
            using (Bitmap bmp = new Bitmap(window.Width, window.Height))
            {
                window.DrawToBitmap(bmp, new Rectangle(0, 0, window.Width, window.Height));
                bmp.Save(filename, format);
            }
        }
    }
}
