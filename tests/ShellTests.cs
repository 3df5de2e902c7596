/*
 * Exercises command execution, ShellExecute and system icons on a Unix host, where commands use sh
 * syntax. ShellExecute returns an IntPtr, and a value above 32 means the start succeeded.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace CommonUtils.Tests
{
    public class ShellTests
    {
        [Fact]
        public void CmdLineExecution_ReturnsWhatTheCommandPrinted_RunsInTheWorkingFolder_AndSurvivesMuchStandardError()
        {
            Assert.Contains("hi", CmdLineExecutionHelper.CmdLineExecution("echo hi"));

            string dir = TestDir.New();
            // The second argument is the working folder, so the relative out.txt lands in dir.
            CmdLineExecutionHelper.CmdLineExecution("echo hi> out.txt", dir);
            Assert.Equal("hi", File.ReadAllText(Path.Combine(dir, "out.txt")).Trim());

            // Writing about 200 KB to standard error can fill a pipe buffer. Running the call on a
            // task with a 30-second wait turns a blocked read into a failed assertion instead of a
            // hung test run.
            var loud = Task.Run(() => CmdLineExecutionHelper.CmdLineExecution("head -c 200000 /dev/zero >&2; echo done"));
            Assert.True(loud.Wait(30000), "a command writing much to standard error hung");
            Assert.Contains("done", loud.Result);
        }

        [Fact]
        public void ShellExecute_StartsAnExistingFile_AndRefusesAMissingOne()
        {
            string dir = TestDir.New();
            // The script writes part.txt and then renames it, so started.txt appears only after
            // its content is complete.
            File.WriteAllText(Path.Combine(dir, "run.sh"), "echo \"$1\" > part.txt && mv part.txt started.txt\n");
            long result = (long)ShellExcuteWin32.ShellExecute(IntPtr.Zero, "open", "/bin/sh", "run.sh yes", dir, ShowWindowCommands.SW_HIDE);
            Assert.True(result > 32);
            string started = Path.Combine(dir, "started.txt");
            // ShellExecute returns without waiting, so the test polls up to 100 times at 50 ms
            // each, about five seconds in all.
            for (int i = 0; i < 100 && !File.Exists(started); i++) Thread.Sleep(50);
            Assert.Equal("yes", File.ReadAllText(started).Trim());

            long missing = (long)ShellExcuteWin32.ShellExecute(IntPtr.Zero, "open", Path.Combine(dir, "none.sh"), "", dir, ShowWindowCommands.SW_HIDE);
            // A missing file gives a result of 32 or less.
            Assert.True(missing <= 32);
        }

        [Fact]
        public void FileAndDirectoryIcons_Are32By32()
        {
            Assert.Equal(new Size(32, 32), SysIcon.GetFileIcon("readme.txt").Size);
            Assert.Equal(new Size(32, 32), SysIcon.GetDirectoryIcon().Size);
        }
    }
}
