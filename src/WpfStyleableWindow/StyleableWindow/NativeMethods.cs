/*
 * Imports three user32 functions: one gets a window's system menu handle, one shows a popup menu
 * at screen coordinates, and one posts a message to a window without waiting.
 */
using System;
using System.Runtime.InteropServices;

namespace WpfStyleableWindow.StyleableWindow
{
    /// <summary>
    /// The user32 calls that show a window's system menu.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        internal static extern int TrackPopupMenuEx(IntPtr hmenu, uint fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm);

        [DllImport("user32.dll")]
        internal static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
    }
}
