/*
 * Runs the golf-version converter window as the application's main form on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace GolfConverter
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new EXCEL转KML高级模式通用版本高尔夫.Form1());
        }
    }
}
