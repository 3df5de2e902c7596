/*
 * Pins PathHelper's Windows-style handling: joining a base with relative, plain or rooted parts,
 * root and validity checks, drive lookup, and the host process folder.
 */
using System.IO;
using Xunit;

namespace CommonUtils.Tests
{
    public class PathHelperTests
    {
        [Fact]
        public void RelativeToAbsolutePath_ClimbsDotSegments_AppendsPlainName_AndPutsTheDriveBeforeARootedPath()
        {
            // Each ".." drops one trailing segment of the base, so C:\a\b\c becomes C:\a, and then
            // x\y is appended.
            Assert.Equal(@"C:\a\x\y", PathHelper.RelativeToAbsolutePath(@"C:\a\b\c", @"..\..\x\y"));
            Assert.Equal(@"C:\App\log\progress", PathHelper.RelativeToAbsolutePath(@"C:\App\log", "progress"));
            // A part that starts with a backslash keeps only the base's drive, C:, in front of it.
            Assert.Equal(@"C:\x\y", PathHelper.RelativeToAbsolutePath(@"C:\a\b", @"\x\y"));
            Assert.Equal(@"C:\a\c\my file.txt", PathHelper.RelativeToAbsolutePath(@"C:\a\b", @"..\c\my file.txt"));
        }

        [Fact]
        public void Checks_OnWindowsStylePaths()
        {
            Assert.True(PathHelper.IsHaveRoot(@"C:\a"));
            Assert.False(PathHelper.IsHaveRoot("C:"));

            Assert.True(PathHelper.FilePathRight(@"C:\a\b.txt"));
            Assert.False(PathHelper.FilePathRight(@"C:\a\b?.txt"));
            Assert.False(PathHelper.FilePathRight(@"a\b.txt"));

            string name;
            // The out value gets the drive root even when that drive is absent, and is empty when
            // the path names no drive.
            Assert.False(PathHelper.DiskPartitionExists(@"Q:\data", out name));
            Assert.Equal(@"Q:\", name);
            Assert.False(PathHelper.DiskPartitionExists(@"data", out name));
            Assert.Equal("", name);
        }

        [Fact]
        public void GetProcessPath_IsTheHostExecutablesFolder()
        {
            // Under Mono the host executable is the mono binary, so its folder must contain it.
            Assert.True(File.Exists(Path.Combine(PathHelper.GetProcessPath(), "mono")));
        }
    }
}
