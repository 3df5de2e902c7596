using System;
using System.Runtime.InteropServices;

namespace CommonUtils
{
    /// <summary>
    /// Flag values for the shell file information call; they are combined with bitwise OR.
    /// </summary>
    public enum SHGFI
    {
        /// <summary>
        /// Zero means large icons are the default when no size flag is set.
        /// </summary>
        SHGFI_LARGEICON = 0x0,
        SHGFI_ICON = 0x100,
        /// <summary>
        /// With this flag the shell uses the given attributes instead of opening the file, so the
        /// path need not exist.
        /// </summary>
        SHGFI_USEFILEATTRIBUTES = 0x000000010,
    }

    /// <summary>
    /// Field order and sizes must match the native structure for marshalling to fill it correctly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public IntPtr iIcon;
        public uint dwAttributes;
        /// <summary>
        /// 260 characters matches the Windows MAX_PATH limit for the display name buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        /// <summary>
        /// The type name buffer holds 80 characters; longer names are cut to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    /// <summary>
    /// Values are passed as the show state to the native window functions, so several names share
    /// one number.
    /// </summary>
    public enum ShowWindowCommands
    {
        /// <summary>
        /// Hides the window and activates another window.
        /// </summary>
        SW_HIDE = 0,
        /// <summary>
        /// Activates and displays a window. If the window is minimized or 
        /// maximized, the system restores it to its original size and position.
        /// An application should specify this flag when displaying the window 
        /// for the first time.
        /// </summary>
        SW_SHOWNORMAL = 1,
        /// <summary>
        /// Same value as SW_SHOWNORMAL.
        /// </summary>
        SW_NORMAL = 1,
        /// <summary>
        /// Activates the window and displays it as a minimized window.
        /// </summary>
        SW_SHOWMINIMIZED = 2,
        /// <summary>
        /// Activates the window and displays it as a maximized window.
        /// </summary>
        SW_SHOWMAXIMIZED = 3,
        /// <summary>
        /// Maximizes the specified window.
        /// </summary>
        SW_MAXIMIZE = 3,
        /// <summary>
        /// Displays a window in its most recent size and position. This value 
        /// is similar to the SW_SHOWNORMAL, except the window is not actived.
        /// </summary>
        SW_SHOWNOACTIVATE = 4,
        /// <summary>
        /// Activates the window and displays it in its current size and position.
        /// </summary>
        SW_SHOW = 5,
        /// <summary>
        /// Minimizes the specified window and activates the next top-level 
        /// window in the Z order.
        /// </summary>
        SW_MINIMIZE = 6,
        /// <summary>
        /// Displays the window as a minimized window. This value is similar to
        /// SW_SHOWMINIMIZED, except the window is not activated.
        /// </summary>
        SW_SHOWMINNOACTIVE = 7,
        /// <summary>
        /// Displays the window in its current size and position. This value is 
        /// similar to SW_SHOW, except the window is not activated.
        /// </summary>
        SW_SHOWNA = 8,
        /// <summary>
        /// Activates and displays the window. If the window is minimized or 
        /// maximized, the system restores it to its original size and position.
        /// An application should specify this flag when restoring a minimized window.
        /// </summary>
        SW_RESTORE = 9,
        /// <summary>
        /// Sets the show state based on the SW_* value specified in the 
        /// STARTUPINFO structure passed to the CreateProcess function by the 
        /// program that started the application.
        /// </summary>
        SW_SHOWDEFAULT = 10,
        /// <summary>
        /// Equals the highest defined command, SW_SHOWDEFAULT.
        /// </summary>
        SW_MAX = 10
    }
}
