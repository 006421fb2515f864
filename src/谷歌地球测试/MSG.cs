/*
 * Mirrors the Win32 message record with sequential layout for native calls. Field order and types
 * set that layout, so they must not be reordered.
 */
using System;
using System.Runtime.InteropServices;

namespace 谷歌地球测试
{
    [StructLayout(LayoutKind.Sequential)]
    public struct MSG
    {
        public IntPtr HWND;

        public uint MESSAGE;

        public IntPtr WPARAM;

        public IntPtr LPARAM;

        public uint Time;

        public POINT PT;
    }
}
