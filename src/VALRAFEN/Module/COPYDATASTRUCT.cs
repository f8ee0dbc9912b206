/*
 * Mirrors the Win32 COPYDATASTRUCT layout, with lpData marshalled as a null-terminated ANSI string
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace VALRAFEN.Module
{
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public uint cbData;

        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
}
