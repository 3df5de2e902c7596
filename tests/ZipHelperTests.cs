/*
 * Covers ZipHelper's packing and unpacking, the multi-path compressor and CreateZipBy7Z's
 * source-folder check, each in its own temp folder. By default UnZip extracts into a folder beside
 * the archive that is named after it. It reports progress through the static ReportProgress event,
 * which the test detaches in finally so that later tests see no stale handler.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Xunit;

namespace CommonUtils.Tests
{
    public class ZipHelperTests
    {
        [Fact]
        public void InZipThenUnZip_RestoresFilesBesideTheArchive_EmptyFileIncluded_ReportsProgress_AndThrowsForAMissingArchive()
        {
            string dir = TestDir.New();
            string src = Path.Combine(dir, "src");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "aaa");
            File.WriteAllText(Path.Combine(src, "e.txt"), "");
            File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "bbb");
            // The out folder does not exist yet, so InZip has to create it for the archive.
            string archive = Path.Combine(dir, "out", "pack.zip");

            ZipHelper.InZip(src, archive);
            var reported = new List<string>();
            // Only file names are kept, so the check ignores where UnZip put each file.
            ZipHelper.ReportProgressHandler handler = (percent, file) => reported.Add(Path.GetFileName(file));
            ZipHelper.ReportProgress += handler;
            try
            {
                ZipHelper.UnZip(archive);
            }
            finally
            {
                ZipHelper.ReportProgress -= handler;
            }

            string unpacked = Path.Combine(dir, "out", "pack");
            Assert.Equal("aaa", File.ReadAllText(Path.Combine(unpacked, "a.txt")));
            Assert.Equal("", File.ReadAllText(Path.Combine(unpacked, "e.txt")));
            Assert.Equal("bbb", File.ReadAllText(Path.Combine(unpacked, "sub", "b.txt")));
            // The names are sorted because report order is not asserted. The empty e.txt is
            // extracted but not reported, so only two names appear.
            Assert.Equal(new[] { "a.txt", "b.txt" }, reported.OrderBy(f => f));
            // A missing archive throws FileNotFoundException instead of returning quietly.
            Assert.Throws<FileNotFoundException>(() => ZipHelper.UnZip(Path.Combine(dir, "none.zip")));
        }

        [Fact]
        public void UnZip_SkipsEntriesThatClimbOutOfTheTarget()
        {
            string dir = TestDir.New();
            string archive = Path.Combine(dir, "evil.zip");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("ok.txt", "ok");
                // These names lead above the extraction folder once resolved: target/../up.txt and
                // target/sub/../../up2.txt both end in dir.
                zip.AddEntry("../up.txt", "up");
                zip.AddEntry("sub/../../up2.txt", "up");
                zip.Save(archive);
            }

            ZipHelper.UnZip(archive, Path.Combine(dir, "target"));

            // The harmless entry is still extracted, so the skip is per entry and not the whole
            // archive.
            Assert.True(File.Exists(Path.Combine(dir, "target", "ok.txt")));
            // The check looks in dir, one level above target, where both climbing entries would
            // land.
            Assert.False(File.Exists(Path.Combine(dir, "up.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "up2.txt")));
        }

        [Fact]
        public void CompressMultiByIonic_NamesEntriesRelativeToRoot_AndRefusesAMissingPath()
        {
            string root = TestDir.New();
            Directory.CreateDirectory(Path.Combine(root, "docs", "sub"));
            File.WriteAllText(Path.Combine(root, "docs", "sub", "b.txt"), "b");
            File.WriteAllText(Path.Combine(root, "c.txt"), "c");
            string archive = Path.Combine(root, "multi.zip");

            // Entries are named relative to the third argument, root, so the docs folder keeps its
            // own name as a prefix.
            Assert.True(new ZipHelper().CompressMultiByIonic(
                new List<string> { Path.Combine(root, "docs"), Path.Combine(root, "c.txt") }, archive, root, true));
            using (var zip = ZipFile.Read(archive))
            {
                // Directory entries are filtered out, and the entry names use forward slashes.
                var names = zip.Where(e => !e.IsDirectory).Select(e => e.FileName).OrderBy(n => n);
                Assert.Equal(new[] { "c.txt", "docs/sub/b.txt" }, names);
            }

            // A path that does not exist makes the call return false.
            Assert.False(new ZipHelper().CompressMultiByIonic(
                new List<string> { Path.Combine(root, "none") }, Path.Combine(root, "none.zip"), root, true));
        }

        [Fact]
        public void CreateZipBy7Z_ReportsAMissingOrEmptySourceFolder()
        {
            string dir = TestDir.New();
            string msg;
            // An existing empty folder and a missing one give the same message, with the folder
            // path appended.
            ZipHelper.CreateZipBy7Z(dir, Path.Combine(dir, "x.zip"), out msg);
            Assert.Equal("被压缩目录不存在,或目录为空:" + dir, msg);

            string missing = Path.Combine(dir, "none");
            ZipHelper.CreateZipBy7Z(missing, Path.Combine(dir, "x.zip"), out msg);
            Assert.Equal("被压缩目录不存在,或目录为空:" + missing, msg);
        }
    }
}
