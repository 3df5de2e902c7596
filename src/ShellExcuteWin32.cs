/*
 * Exposes shell32's ShellExecute through P/Invoke so that callers can open or run a file with an
 * operation verb and a window mode.
 */
using System;
using System.Runtime.InteropServices;

namespace CommonUtils
{
    public class ShellExcuteWin32
    {
        [DllImport("shell32.dll")]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpszOp, string lpszFile, string lpszParams, string lpszDir, ShowWindowCommands FsShowCmd);
    }
}
