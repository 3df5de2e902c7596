/*
 * Appends timestamped text to daily log files under a root folder that defaults to a log folder in
 * the application's base directory. RecordProcess writes operation-flow entries into a progress
 * subfolder, and Write writes entries into a subfolder named after the LogType, counting Err
 * entries in ErrorCount. Each method holds its own lock, so calls to the same method are
 * serialized, while the two methods write to different subfolders. Before appending, a file over 1
 * MiB is moved aside by BackupLogFile under a numbered name, and errors from the file writing
 * itself are swallowed.
 */
using System;
using System.IO;

namespace CommonUtils
{
    public static class Log
    {
        #region 日志记录等级
        /// <summary>
        /// 文件操作日志记录等级
        /// </summary>
        public enum LogType
        {
            /// <summary>
            /// The member name becomes the subfolder name in Write, so renaming a member changes
            /// where its entries are written.
            /// </summary>
            Err,
            Other
        }
        #endregion

        #region 操作类型
        /// <summary>
        /// Start and End are written by RecordProcess as banner lines; all other members are
        /// written as bracketed, timestamped entries.
        /// </summary>
        public enum OperaType
        {
            Start=0,
            End=1,
            ReadFile=2,
            WriteFile=3,
            CopyFile=4,
            DeletFile=5,
            CreateFolder=6,
            DeleteFolder=7,
            CreateShortcut=8,
            ReadRegTable=9,
            WriteRegTable=10
        }
        #endregion

        #region 操作结果
        public enum OperaResult
        {
            Sucess=0,
            Fail=1
        }
        #endregion

        /// <summary>
        /// Stays null until LogRootPath is first read, which fills it from the base directory;
        /// setting it before the first log call changes where all logs go.
        /// </summary>
        private static string _logRootPath = null;
        /// <summary>
        /// 获取log的根目录，默认设置为当前程序根目录下的\log
        /// 初始化路径可以在初始化函数调用前赋值 LogRootPath
        /// </summary>
        public static string LogRootPath
        {
            get
            {
                if (_logRootPath == null)
                {
                    string basePath = AppDomain.CurrentDomain.BaseDirectory;
                    if (!string.IsNullOrEmpty(basePath))
                    {
                        // Appending "log" directly relies on BaseDirectory ending in a separator,
                        // for example C:\App\ gives C:\App\log; an empty base directory leaves the
                        // path null.
                        _logRootPath = basePath + "log";
                    }
                }
                return _logRootPath;
            }
            set
            {
                _logRootPath = value;
            }
        }

        /// <summary>
        /// 配置变量文件的锁
        /// </summary>
        static readonly object m_LockRecord = new object();
        /// <summary>
        /// Write has its own lock, so a call to RecordProcess and a call to Write do not wait for
        /// each other.
        /// </summary>
        static readonly object m_LockWrite = new object();

        static Log()
        {
            ErrorCount = 0;
        }
        /// <summary>
        /// 获取错误的数量
        /// </summary>
        public static int ErrorCount { get; set; }

        /// <summary>
        /// 记录操作流程
        /// </summary>
        /// <param name="txt">记录文本内容</param>
        /// <param name="operationType">记录类型</param>
        public static void RecordProcess(OperaType operationType, string txt)
        {
            lock (m_LockRecord)
            {
                StreamWriter sw = null;
                // With a drive-rooted root, "progress" has no ".." segments, so it is appended as
                // a child folder: C:\App\log becomes C:\App\log\progress.
                string dir = PathHelper.RelativeToAbsolutePath(LogRootPath, "progress");
                try
                {
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    string logPath = dir + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".log";

                    // Once the day's file exceeds 1024*1024 bytes, it is moved aside before
                    // opening, so the StreamWriter below starts a fresh file with the same name.
                    if (File.Exists(logPath) && new FileInfo(logPath).Length > 1024 * 1024)
                    {
                        //备份日志
                        BackupLogFile(dir, FileUtils.GetFileNameNoneExt(logPath));
                    }

                    sw = new StreamWriter(logPath, true);


                    string content = "";
                    if (operationType == OperaType.Start || operationType == OperaType.End)
                    {
                        content =
                            "==================================" + txt + "  " + operationType.ToString() +
                            "==================================";
                    }
                    else
                    {
                        content = " [" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "] [" +
                                  operationType.ToString() + "] [" + txt + "]";
                    }
                    sw.WriteLine(content);
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (sw != null)
                        sw.Close();
                }
            }
        }

        /// <summary>
        /// 记录错误日志
        /// </summary>
        /// <param name="type">日志类型</param>
        /// <param name="content">日志内容</param>
        /// <param name="describe">描述</param>
        /// <param name="interfaceName">接口名称</param>
        public static void Write(LogType type, object content, string describe = "", string interfaceName = "")
        {
            lock (m_LockWrite)
            {
                StreamWriter sw = null;
                // The count is raised before any IO, so it counts every Err call even when the
                // write later fails.
                if (type == LogType.Err)
                    ErrorCount++;
                string dir = PathHelper.RelativeToAbsolutePath(LogRootPath, type.ToString());
                string logPath = dir + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".log";
                try
                {
                    Directory.CreateDirectory(dir);

                    if (File.Exists(logPath) && new FileInfo(logPath).Length > 1024 * 1024)
                    {
                        //备份日志
                        BackupLogFile(dir, FileUtils.GetFileNameNoneExt(logPath));
                    }


                    sw = new StreamWriter(logPath, true);
                    string label = "[" + type + "] [" + interfaceName + "] [" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]:";

                    sw.WriteLine(label);
                    // A description line ending in "->" is written whenever describe is not the
                    // empty string.
                    if (describe != "")
                    {
                        sw.WriteLine(describe + "->");
                    }
                    sw.WriteLine(content);
                    sw.WriteLine("======================================================");
                }
                catch
                {
                }
                finally
                {
                    if (sw != null)
                        sw.Close();
                }
            }
        }

        /// <summary>
        /// Finds the highest backup number n among files named like the base name followed by (n),
        /// then copies the base file to the name with n+1 and deletes the base file.
        /// </summary>
        private static void BackupLogFile(string dir, string filename)
        {
            string[] fileslist = Directory.GetFiles(dir);

            int index = 0;
            foreach (var file in fileslist)
            {
                string fname = FileUtils.GetFileNameNoneExt(file);
                // The base file's own name is the 8-character date, so the length test skips it
                // and only names with a suffix are parsed.
                if (filename != null && fname.IndexOf(filename) >= 0 && fname.Length > 8)
                {
                    short num = 0;
                    // The digits lie from index 9 up to the closing parenthesis: a name that is
                    // the date plus "(12)" has length 12, so Substring(9, 2) gives "12"; names
                    // that do not parse are ignored.
                    if (short.TryParse(fname.Substring(9, fname.Length - 8 - 2), out num))
                    {
                        if (num > index)
                            index = num;
                    }
                }
            }
            //备份原来log
            try
            {
                // The copy comes before the delete, so if the copy throws, the original stays in
                // place; if only the delete throws, both files remain.
                FileUtils.Copy(dir + "\\" + filename + ".log", dir + "\\" + filename + "(" + (index + 1) + ").log");
                File.Delete(dir + "\\" + filename + ".log");
            }
            catch
            {
            }
        }
    }
}
