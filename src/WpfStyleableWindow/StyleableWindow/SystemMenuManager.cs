using System;
using System.Windows;
using System.Windows.Interop;

namespace WpfStyleableWindow.StyleableWindow
{
    /// <summary>
    /// Utility class for showing a Window's system menu on command.
    /// </summary>
    public static class SystemMenuManager
    {
        /// <summary>
        /// Show a Window's system menu at the specified location.
        /// </summary>
        /// <param name="targetWindow">The Window whose system menu you wish to show.</param>
        /// <param name="menuLocation">The screen coordinates of were to show the menu.</param>
        public static void ShowMenu(Window targetWindow, Point menuLocation)
        {
            // Convert.ToInt32 rounds to the nearest whole pixel, so 120.5 becomes 120 and 121.5
            // becomes 122. A coordinate outside the int range throws OverflowException.
            if (targetWindow == null) throw new ArgumentNullException("TargetWindow is null.");

            int x;
            int y;
            try
            {
                x = Convert.ToInt32(menuLocation.X);
                y = Convert.ToInt32(menuLocation.Y);
            }
            catch (OverflowException)
            {
                // On overflow both coordinates fall back to 0, so the menu opens at the screen's
                // top-left corner instead of failing.
                x = 0;
                y = 0;
            }

            //Define WM_SYSCOMMAND
            uint WM_SYSCOMMAND = 0x112;


            //Define TPM_RETURNCMD so the selected command is returned instead of being sent
            uint TPM_RETURNCMD = 0x00000100;
            // This flag is zero, so OR-ing it in adds no bit, and the menu's left edge is placed
            // at x.
            uint TPM_LEFTALIGN = 0x00000000;

            //Get the handle of the targeted window
            IntPtr targetHandle = new WindowInteropHelper(targetWindow).Handle;

            //Get the handle of the window's system menu
            IntPtr systemMenuHandle = NativeMethods.GetSystemMenu(targetHandle, false);

            //Use TrackPopupMenuEx to show the menu and allow the user to select a command
            int command = NativeMethods.TrackPopupMenuEx(systemMenuHandle, TPM_LEFTALIGN | TPM_RETURNCMD, x, y, targetHandle, IntPtr.Zero);

            //If the user canceled the menu, there is nothing left to do
            if (command == 0) return;

            //Send the command to the target window
            NativeMethods.PostMessage(targetHandle, WM_SYSCOMMAND, new IntPtr(command), IntPtr.Zero);
        }
    }
}
