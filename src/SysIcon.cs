/*
 * Gets shell icons as managed Icon objects through SHGetFileInfo: GetFileIcon asks for the large
 * icon chosen from a path's file attributes, and GetDirectoryIcon makes a plain icon request with
 * an empty path. Both methods follow one sequence: fill an SHFILEINFO, treat a zero return as
 * failure and give null, otherwise clone an Icon from the returned hIcon and destroy the shell
 * handle, so the caller owns only the managed copy.
 */
using System;

using System.Runtime.InteropServices;

using System.Drawing;



namespace CommonUtils
{

    public class SysIcon

    {

        /// <summary>
        /// Marshal.SizeOf of the struct is passed as cbSizeFileInfo so the shell knows how much of
        /// psfi it may fill.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]

        public static extern IntPtr SHGetFileInfo(string pszPath,

                                                  uint dwFileAttributes,

                                                  ref SHFILEINFO psfi,

                                                  uint cbSizeFileInfo,

                                                  uint uFlags);



        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]

        private static extern bool DestroyIcon(IntPtr hIcon);



        /// <summary>
        /// With SHGFI_USEFILEATTRIBUTES and attributes of 0, the shell picks the icon from the path
        /// text, so p_Path need not name an existing file.
        /// </summary>
        public static Icon GetFileIcon(string p_Path)

        {

            SHFILEINFO _SHFILEINFO = new SHFILEINFO();

            IntPtr _IconIntPtr = SHGetFileInfo(p_Path,

                                               0,

                                               ref _SHFILEINFO,

                                               (uint)Marshal.SizeOf(_SHFILEINFO),

                                               (uint)(SHGFI.SHGFI_ICON |

                                                      SHGFI.SHGFI_LARGEICON |

                                                      SHGFI.SHGFI_USEFILEATTRIBUTES));



            // A zero return means no icon was filled in, so there is no handle to destroy and null
            // is given instead.
            if (_IconIntPtr.Equals(IntPtr.Zero))

            {

                return null;

            }



            // The Icon from FromHandle does not own the shell's handle, so a copy is returned and
            // the handle destroyed.
            Icon _Icon = (Icon)Icon.FromHandle(_SHFILEINFO.hIcon).Clone();

            DestroyIcon(_SHFILEINFO.hIcon);

            return _Icon;

        }



        public static Icon GetDirectoryIcon()

        {

            SHFILEINFO _SHFILEINFO = new SHFILEINFO();

            IntPtr _IconIntPtr = SHGetFileInfo("",

                                               0,

                                               ref _SHFILEINFO,

                                               (uint)Marshal.SizeOf(_SHFILEINFO),

                                               (uint)SHGFI.SHGFI_ICON);



            if (_IconIntPtr.Equals(IntPtr.Zero))

            {

                return null;

            }



            // The Icon from FromHandle does not own the shell's handle, so a copy is returned and
            // the handle destroyed.
            Icon _Icon = (Icon)Icon.FromHandle(_SHFILEINFO.hIcon).Clone();

            DestroyIcon(_SHFILEINFO.hIcon);

            return _Icon;

        }

    }

}
