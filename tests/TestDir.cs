using System;
using System.IO;
using Xunit;

// Log keeps its root in a static, and UnZip logs too: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommonUtils.Tests
{
    static class TestDir
    {
        /// <summary>A new empty folder under the system temp folder.</summary>
        public static string New()
        {
            string dir = Path.Combine(Path.GetTempPath(), "CommonUtilsTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
