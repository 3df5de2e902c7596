/*
 * Checks Log's two writers against files under a root set in each test. RecordProcess appends a
 * banner or a stamped line to progress/<yyyyMMdd>.log and rolls the file over past one MiB. Write
 * splits entries by type into the Err and Other folders and counts errors.
 */
using System;
using System.IO;
using Xunit;

namespace CommonUtils.Tests
{
    public class LogTests
    {
        static readonly string Today = DateTime.Now.ToString("yyyyMMdd");
        /// <summary>
        /// Regex for a stamp shaped like yyyy-MM-dd HH:mm:ss.
        /// </summary>
        const string Stamp = @"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d";

        [Fact]
        public void RecordProcess_WritesBannerAndStampedLines_AndBacksUpPastOneMiB()
        {
            string root = TestDir.New();
            Log.LogRootPath = root;
            string file = Path.Combine(root, "progress", Today + ".log");

            Log.RecordProcess(Log.OperaType.Start, "job");
            Log.RecordProcess(Log.OperaType.ReadFile, "a.txt");
            string[] lines = File.ReadAllLines(file);
            Assert.Equal("==================================job  Start==================================", lines[0]);
            Assert.Matches("^ \\[" + Stamp + @"\] \[ReadFile\] \[a.txt\]$", lines[1]);

            // Each pass pads the live log past 1024*1024 bytes. The next End record then moves it
            // to the first free numbered name, (1) and then (2), and starts a fresh file that
            // holds only the End banner.
            for (int n = 1; n <= 2; n++)
            {
                File.AppendAllText(file, new string('x', 1024 * 1024));
                Log.RecordProcess(Log.OperaType.End, "job");
                Assert.True(File.Exists(Path.Combine(root, "progress", Today + "(" + n + ").log")));
                Assert.Equal(new[] { "==================================job  End==================================" }, File.ReadAllLines(file));
            }
        }

        [Fact]
        public void Write_SplitsErrAndOther_LeavesOutEmptyDescribe_AndCountsErrors()
        {
            string root = TestDir.New();
            Log.LogRootPath = root;
            // ErrorCount is static and survives across tests, so it is reset before counting.
            Log.ErrorCount = 0;

            Log.Write(Log.LogType.Err, "boom", "", "Api");
            Log.Write(Log.LogType.Other, "note", "why", "Api");

            Assert.Equal(1, Log.ErrorCount);
            string[] err = File.ReadAllLines(Path.Combine(root, "Err", Today + ".log"));
            // An empty describe adds no line, so the Err entry is a header, the message and one
            // closing line.
            Assert.Equal(3, err.Length);
            Assert.Matches(@"^\[Err\] \[Api\] \[" + Stamp + @"\]:$", err[0]);
            Assert.Equal("boom", err[1]);
            string[] other = File.ReadAllLines(Path.Combine(root, "Other", Today + ".log"));
            Assert.Equal(new[] { "why->", "note", "======================================================" }, new[] { other[1], other[2], other[3] });
        }
    }
}
