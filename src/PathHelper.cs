/*
 * Provides Windows path helpers built on backslash splitting and regular expressions: joining a
 * base path with a relative path, testing for a drive letter, checking that a drive exists or that
 * a path avoids forbidden characters, and finding the executable's or entry assembly's folder.
 * IsHaveRoot is the shared test that the other checks build on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace CommonUtils
{
    public class PathHelper
    {
        /// <summary>
        /// 根据绝对路径和相对路径获得新的绝对路径
        /// 原理：首先判断相对路径包含开始..的个数length，如果为“..”开头，那么将绝对路径倒数length个目录删掉，加上相对路径中与..不匹配的字符得到新的绝对路径
        ///       如果是根目录开头，如: \xxx\xxx  那么直接加上绝对路径中的驱动名得到新的绝对路径
        /// </summary>
        public static string RelativeToAbsolutePath(string absolutePath, string relativePath)
        {
            string newAbsolut = null;
            if (relativePath.StartsWith("\\"))
            {
                // A path that starts with a backslash is rooted on the base path's drive: C:\A\B
                // with \X gives C:\X.
                newAbsolut = absolutePath.Split('\\')[0] + relativePath;
            }
            else if (!IsHaveRoot(relativePath))
            {
                //获得 ..的个数用绝对路径中删除与..相同的字符，得到新路径
                Regex dot = new Regex(@"^\\|((?<![^\\])\.\.(?![^\\]))");
                // Each standalone ".." segment counts once, and that many trailing folders are
                // dropped: C:\A\B\C with ..\..\D gives C:\A\D.
                int length = dot.Matches(relativePath).Count;
                List<string> list = absolutePath.Split('\\').ToList();
                // If there are more ".." segments than folders, this throws
                // ArgumentOutOfRangeException.
                list.RemoveRange(list.Count - length, length);
                // Only segments that contain a character other than a dot are kept, so "." and
                // ".." are dropped while a name like a.txt stays.
                Regex charExceptDot = new Regex(@"^\\|([^\\]*[^\\.][^\\]*)");
                foreach (Match match in charExceptDot.Matches(relativePath))
                {
                    list.Add(match.Value);
                }
                newAbsolut = string.Join("\\", list.ToArray());
            }
            else
            {
                // A relative path that already has a drive letter is returned unchanged.
                newAbsolut = relativePath;
            }
            return newAbsolut;
        }

        /// <summary>
        /// 判断路径是否有盘符
        /// </summary>
        public static bool IsHaveRoot(string path)
        {
            // Requires a letter, a colon and a backslash, so "C:" alone or a UNC path returns
            // false.
            Regex root = new Regex(@"^[a-zA-Z]:\\.*");
            if (root.IsMatch(path))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取当前程序的执行路径
        /// </summary>
        public static string GetProcessPath()
        {
            return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        }
        /// <summary>
        /// 获取程序集的路径
        /// </summary>
        public static string GetAssemblyPath()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }
        /// <summary>
        /// 判断在当前系统中是否存在这个磁盘分区
        /// </summary>
        /// <param name="path">磁盘分区名 c:\</param>
        public static bool DiskPartitionExists(string path, out string diskPartitionName)
        {
            diskPartitionName = "";
            if (IsHaveRoot(path))
            {
                Regex rootName = new Regex(@"(^[a-zA-Z]:\\).*");
                Match match = rootName.Match(path);
                if (match.Success)
                {
                    // Group 1 holds the drive root, such as D:\, which is also returned through
                    // the out parameter before its existence is checked.
                    diskPartitionName = match.Groups[1].ToString();
                    return Directory.Exists(diskPartitionName);
                }
            }
            return false;
        }

        /// <summary>
        /// 判断文件夹或文件路径是否正确
        /// </summary>
        /// <param name="path">文件夹或文件路径</param>
        public static bool FilePathRight(string path)
        {
            if (IsHaveRoot(path))
            {
                // Only drive-rooted paths pass; after the root, the rest may contain backslashes
                // but no / : * ? < > | comma or curly quotation marks.
                Regex inv = new Regex(@"^([a-zA-Z]:\\)?[^\/:*\?\”“\<>|,]*$");
                if (inv.Match(path).Success)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
