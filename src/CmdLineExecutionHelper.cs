using System.Diagnostics;

namespace CommonUtils
{
    public class CmdLineExecutionHelper
    {
        public static string CmdLineExecution(string cmdLine, string workingDir = null)
        {
            Process pro = new Process();
            pro.StartInfo.FileName = "cmd.exe";
            pro.StartInfo.UseShellExecute = false;
            pro.StartInfo.RedirectStandardInput = true;//重定向输入
            pro.StartInfo.RedirectStandardOutput = true; //重定向标准输出
            pro.StartInfo.RedirectStandardError = true;//重定向错误输出
            pro.StartInfo.CreateNoWindow = true;

            // A null working directory leaves cmd in this process's current directory.
            pro.StartInfo.WorkingDirectory = workingDir;

            pro.Start();
            // Standard error is read in the background and dropped, so a command that writes much
            // to it is not blocked on a full pipe.
            pro.BeginErrorReadLine();
            // The "&exit" makes cmd quit after the command. Without it cmd waits for more input
            // and ReadToEnd never returns.
            pro.StandardInput.WriteLine(cmdLine + "&exit");

            pro.StandardInput.AutoFlush = true;
            //获取cmd窗口的输出信息
            string output = pro.StandardOutput.ReadToEnd();
            //等待程序执行完退出进程
            pro.WaitForExit();

            pro.Close();

            return output;
        }
    }
}
