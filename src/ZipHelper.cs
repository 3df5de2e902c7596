/*
 * Builds ZIP archives and extracts them. CompressMultiByIonic and InZip build archives with
 * Ionic's ZipFile. UnZip streams each entry from a ZipInputStream into files under a target folder
 * and raises the static ReportProgress event as it goes. Before anything is written, every entry
 * path is resolved against the target folder's full path by IsInsideDirectory, and entries that
 * fall outside it are skipped. CreateZipBy7Z instead runs the 7z.exe that sits beside the assembly
 * and returns any problem through its out message rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace CommonUtils
{
    /// <summary>
    /// 功能：ZIP格式的压缩解压缩文件
    /// </summary>
    public class ZipHelper
    {
        /// <summary>
        /// Receives a percentage and the backslash form of the path of the file being written.
        /// </summary>
        public delegate void ReportProgressHandler(Int32 percentProgress,string conten);

        #region 压缩方法

        /// <summary>
        /// 压缩多个文件及文件夹(Ionic命名空间下的ZipFile类)
        /// </summary>
        /// <param name="list">要压缩的一系列文件和目录的绝对路径(包括目录名)</param>
        /// <param name="strZipName">压缩后的包的名字(需指定扩展名,后缀)</param>
        /// <param name="rootPath">指定压缩后的包的根目录(需指定该参数,否则压缩后根目录不正确,压缩目录是相对根目录的)</param>
        /// <param name="isDirStruct">是否包含目录名/文件夹名(指定目录伸入方式;
        ///如isDirStruct为true:压缩包中的目录结构:F:\temp\temp11前面的;"/temp/temp11/temp2/"        
        ///如isDirStruct为false:压缩包中的目录结构:F:\temp\temp11前面的;"/temp2/"rootPath指定的F:\是压缩后相对路径的根目录
        ///</param>
        public bool CompressMultiByIonic(List<string> list, string strZipName,string rootPath = "",bool isDirStruct = false)
        {
            try
            {
                // Slashes are turned into backslashes here and on each entry, so the Contains and
                // IndexOf checks below compare like with like.
                rootPath = rootPath.Replace("//", @"\").Replace("/", @"\").Trim();
                using (ZipFile zipFile = new ZipFile(System.Text.Encoding.Default))
                {
                    foreach (string s in list)
                    {
                        string dire = s.Replace("//",@"\").Replace("/",@"\").Trim();
                        string distDir = "";
                        if (isDirStruct)
                        {
                            // With the default empty rootPath, Contains is always true and IndexOf
                            // gives 0, so distDir becomes the whole path.
                            if (dire.Contains(rootPath)) //目标目录包含根目录(指定生成zip到该根目录下,压缩包的相对目录:去掉根目录保留接下来的目录结构)
                            {
                                // Only the first ordinal match counts. Example: rootPath "F:\" and
                                // dire "F:\temp\temp11\temp2" give startIndex 3 and distDir
                                // "temp\temp11\temp2".
                                var startIndex = dire.IndexOf(rootPath, StringComparison.Ordinal) + rootPath.Length;
                                distDir = dire.Substring(startIndex);
                            }
                            else //不含,就直接只有文件/文件夹名
                            {
                                distDir = Path.GetFileName(dire);
                            }
                        }
                        if (Directory.Exists(dire))//是目录
                        {
                            if (isDirStruct)
                                zipFile.AddDirectory(dire, distDir);
                            else
                                zipFile.AddDirectory(dire);
                        }
                        else if(File.Exists(dire)) //是文件
                        {
                            // A file's archive folder is the directory part of distDir. For
                            // example, "temp\a.txt" places a.txt under "temp".
                            if (isDirStruct)
                                zipFile.AddFile(dire, Path.GetDirectoryName(distDir));
                            else
                                zipFile.AddFile(dire);
                        }
                        else
                            return false; //既不是文件也不是文件夹
                    }
                    zipFile.Save(strZipName);
                    return true;
                }
            }
            catch(Exception)
            {
                // Any exception, such as a null list or a failed save, is reduced to false and its
                // details are lost.
                return false;
            }
        }
        #endregion

        #region 解压方法

        /// <summary>
        /// Static, so every subscriber hears progress from every UnZip call in the process.
        /// </summary>
        public static event ReportProgressHandler ReportProgress;

        /// <summary>
        /// ZIP格式的压缩解压缩文件(Ionic命名空间下的ZipInputStream类)
        /// </summary>
        /// <param name="archiveFullName">压缩包文件地址</param>
        /// <param name="directory">解压缩路径</param>
        /// <param name="processRatioCoefficient">进度系数</param>
        public static void UnZip(string archiveFullName, string directory = "", double processRatioCoefficient = 1)
        {
            try
            {
                if (string.IsNullOrEmpty(directory))
                {
                    // The default target is the archive path without its extension.
                    // "C:\data\pack.zip" gives "C:\data\pack". A name with no dot gives i = -1,
                    // which is less than t, so the full name is kept.
                    var i = archiveFullName.Replace("//", @"\").Replace("/", @"\").Trim().LastIndexOf('.');
                    var t = archiveFullName.LastIndexOf('\\');
                    //无扩展名
                    directory = i < t ? archiveFullName : archiveFullName.Substring(0, i);
                }
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // The single trailing separator stops a sibling such as "C:\data\pack2" from
                // passing the prefix test for "C:\data\pack".
                string baseFullPath = Path.GetFullPath(directory).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string strPreProc = "";
                // Counts down once per 2 KB chunk. A report fires on the first chunk of each new
                // file, and otherwise after 512 chunks, which is about 1 MB.
                int iRecordMsgStep = 512; //报告进度的间隔
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(archiveFullName)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        // For an entry such as "a/b/c.txt", the parent "a/b" is created first. If
                        // that parent resolves outside the target, the whole entry is skipped.
                        if (theEntry.FileName.IndexOf("/", StringComparison.Ordinal) >= 0)
                        {
                            int lastIndex = theEntry.FileName.LastIndexOf("/", StringComparison.Ordinal);
                            var path = theEntry.FileName.Substring(0, lastIndex);
                            if (!IsInsideDirectory(baseFullPath, directory + "/" + path + "/")) continue;
                            Directory.CreateDirectory(directory + "/" + path);
                        }
                        // Directory entries need only the folder creation above, so no file is
                        // written for them.
                        if (!theEntry.IsDirectory)
                        {
                            // Every file entry is written, an empty one (CRC 0) included.
                            {
                                const Int32 size = 2048;     //2kb:2048
                                byte[] data = new byte[size];
                                string dest = directory + "/" + theEntry.FileName; 
                                // An entry that resolves outside the target, as "../x.txt" would,
                                // is skipped before any file is created.
                                if (!IsInsideDirectory(baseFullPath, dest)) continue;
                                Log.RecordProcess(Log.OperaType.WriteFile, dest.Replace("/", @"\"));
                                // File.Create truncates an existing file of the same name, so
                                // re-extracting overwrites earlier output.
                                using (FileStream streamWriter = File.Create(dest))
                                {
                                    while (true)
                                    {
                                        // Returns bytes of the current entry only. A result of 0
                                        // marks its end, and the next GetNextEntry then moves on.
                                        Int32 len = s.Read(data, 0, data.Length);
                                        if(len <= 0) break;
                                        streamWriter.Write(data, 0, len);
                                        //进度条
                                        if (ReportProgress != null)
                                        {
                                            string tmpCont = dest.Replace("/", @"\");
                                            if (strPreProc != tmpCont || iRecordMsgStep <=  0)
                                            {
                                                // Example: Position 5,000,000 of Length 10,000,000
                                                // with coefficient 0.5 gives 25. A coefficient below
                                                // 1 lets the caller map this extraction onto part of
                                                // a larger progress bar.
                                                Int32 progress = (Int32) ((s.Position*1.0/s.Length)*100*processRatioCoefficient); //进度数值百分比
                                                ReportProgress(progress, tmpCont);
                                                strPreProc = tmpCont;
                                                iRecordMsgStep = 512;
                                            }
                                            iRecordMsgStep--;
                                        }
                                    }
                                    streamWriter.Close();
                                }
                            }
                        }
                    }
                    s.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown, so callers can tell a failed extraction from a
                // complete one.
                Log.Write(Log.LogType.Err, ex, "文件解压出错", "");
                throw;
            }
        }

        /// <summary>
        /// GetFullPath resolves ".." and relative parts before the case-insensitive prefix test.
        /// With base "C:\out\", the path "C:\out/../x.txt" becomes "C:\x.txt" and is rejected.
        /// </summary>
        private static bool IsInsideDirectory(string baseFullPath, string path)
        {
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region 压缩文件夹的文件成一个压缩文件(Ionic命名空间下的ZipFile类)
        /// <summary>
        /// 压缩目录下所有子文件
        /// </summary>
        /// <param name="directory">要压缩的文件夹</param>
        /// <param name="archiveName">压缩包名称(包含扩展名)</param>
        public static void InZip(string directory, string archiveName)
        {
            try
            {
                // Any existing archive is deleted first, so the new one does not start from its
                // entries.
                if (File.Exists(archiveName))
                {
                    File.Delete(archiveName);
                }
                FileUtils.CreatFilePath(archiveName);
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddDirectory(directory);
                    zip.Save(archiveName);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region 7Z压缩
        public static void CreateZipBy7Z(string strInDirectoryPath,string strOutFilePath, out string msg)
        {
            msg = "";
            // Runs only when the folder exists and holds at least one file or subfolder; otherwise
            // msg is set at the end.
            if(Directory.Exists(strInDirectoryPath) && (Directory.GetDirectories(strInDirectoryPath).Length + Directory.GetFiles(strInDirectoryPath).Length) > 0)
            {
                // Both 7z.exe and 7z.dll must sit in the assembly's folder. If either is missing,
                // msg is set and nothing runs.
                string strExe = PathHelper.GetAssemblyPath() + "\\7z.exe";
                string strDll = PathHelper.GetAssemblyPath() + "\\7z.dll";
                if(!File.Exists(strExe) || !File.Exists(strDll))
                {
                    msg = "文件:" + strExe + "不存在,请将7z.exe 和7z.dll拷贝到该文件夹下,后重启程序!";
                    return;
                }
                // Quotes are removed and a trailing backslash is trimmed, because a backslash just
                // before the closing quote would escape that quote when Windows parses the
                // arguments.
                string safeOutFilePath = (strOutFilePath ?? "").Replace("\"", "").TrimEnd('\\');
                // The wildcard is appended directly, so the input path is expected to end with a
                // separator. "C:\in\" gives "C:\in\*", which adds the folder's contents at the
                // archive root.
                string strArguments = " a -tzip " + "\"" + safeOutFilePath + "\" " + "\"" + strInDirectoryPath + "*" + "\"";   //路经一定要加引号(不然空格的时候就错了...)
                System.Diagnostics.Process process = new System.Diagnostics.Process {StartInfo = { FileName = strExe, Arguments = strArguments, WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden } };
                // If the process does not start, msg stays empty.
                if (!process.Start())
                {
                    if (process != null) process.Close();
                    return;
                }
                    
                // The call blocks until 7-Zip exits; a non-zero exit code is put in msg, which
                // stays empty when archiving succeeds.
                process.WaitForExit();
                if (process.ExitCode != 0) msg = "7z.exe 压缩出错,退出码:" + process.ExitCode;
                process.Close();
            }
            else
            {
                msg = "被压缩目录不存在,或目录为空:" + strInDirectoryPath;
            }
        }
        #endregion
    }
}
