/*
 * Runs RegTabelHelper against the current user's hive. It creates, writes, reads and deletes a
 * subkey, and checks the null and true results for unknown or missing input.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace CommonUtils.Tests
{
    public class RegTabelHelperTests
    {
        [Fact]
        public void CreatesReadsAndDeletesASubkey_UnderAnOpenedRoot()
        {
            // A fresh GUID name keeps runs from colliding with leftover keys.
            string path = @"Software\CommonUtilsTests\" + Guid.NewGuid().ToString("N");
            RegistryKey root = RegTabelHelper.OpenRegRootKey("HKCU");

            RegistryKey created = RegTabelHelper.CreateRegSubKey(root, path);
            Assert.True(RegTabelHelper.CreateRegKey(created, "Name", "value"));
            // The writable handle is closed before the key is reopened read-only and deleted.
            created.Close();
            using (RegistryKey opened = RegTabelHelper.OpenRegSubKey(root, path, false))
            {
                Assert.Equal("value", RegTabelHelper.GetKeyValue(opened, "Name"));
            }

            Assert.True(RegTabelHelper.DeleteRegSubKey(root, path, true));
            // After deletion, opening the path gives null rather than throwing.
            Assert.Null(RegTabelHelper.OpenRegSubKey(RegTabelHelper.OpenRegRootKey("HKCU"), path, false));
        }

        [Fact]
        public void UnknownRootIsNull_AMissingSubkeyIsNotAnErrorWhenAskedSo_AndAMissingValueIsNull()
        {
            Assert.Null(RegTabelHelper.OpenRegRootKey("HKXX"));
            // With the last flag false, deleting a missing subkey still reports true.
            Assert.True(RegTabelHelper.DeleteRegSubKey(Registry.CurrentUser, @"Software\NoSuchKey", false));
            Assert.Null(RegTabelHelper.GetKeyValue(Registry.CurrentUser, "NoSuchValue"));
        }
    }
}
