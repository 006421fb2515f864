/*
 * Screen point: two ints, X then Y, laid out for native interop.
 */
using System.Runtime.InteropServices;

namespace 谷歌地球测试
{
    /// <summary>
    /// 屏幕坐标点（MSG.PT），两个32位整数按声明顺序传给本机代码
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;

        public int Y;
    }
}
