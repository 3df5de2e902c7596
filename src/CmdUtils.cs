/*
 * Starts a given executable with an argument string, waits for it to exit, and reports whether
 * that succeeded.
 */
using System.Diagnostics;
namespace CommonUtils
{
    /// <summary>
    /// CMD窗口工具类
    /// </summary>
    public static class CmdUtils
    {
        /// <summary>
        /// Run
        /// </summary>
        private static bool RunCmd(string cmdExe, string cmdStr)
        {
            // result becomes true only after WaitForExit returns, whatever the exit code; any
            // exception from starting the process, such as a missing executable, leaves it false.
            bool result = false;
            try
            {
                using (Process myPro = new Process())
                {
                    //指定启动进程是调用的应用程序和命令行参数
                    ProcessStartInfo psi = new ProcessStartInfo(cmdExe, cmdStr);
                    myPro.StartInfo = psi;
                    myPro.Start();
                    myPro.WaitForExit();
                    result = true;
                }

            }
            catch
            {
            }
            return result;
        }
    }
}
