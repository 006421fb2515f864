/*
 * A sequential four-int layout for native interop. Fields map by position, not by name.
 */
using System.Runtime.InteropServices;

namespace 谷歌地球测试
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int X;

        public int Y;

        public int Width;

        public int Height;
    }
}
