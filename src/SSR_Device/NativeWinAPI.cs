/*
 * Declares P/Invoke bindings for the user32 calls that read and set a window's long values, plus
 * the extended-style index and composited style bit.
 */
using System;
using System.Runtime.InteropServices;

namespace SSR_Device
{
    #region Native Windows API definitions

    static class NativeWinAPI
    {
        [DllImport("user32")]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32")]
        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        internal static readonly int GWL_EXSTYLE = (-20);
        internal static readonly int WS_EX_COMPOSITED = 0x02000000;
    }

    #endregion  
}
