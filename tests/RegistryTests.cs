/*
 * Tests for reading the FNECallHome value under a version's Security key in the current user's
 * hive, and for fetching the writeable registry branch. The first test writes its own keys and
 * removes the whole tree in a finally block, so a failed assertion still cleans up.
 */
using Microsoft.Win32;
using Xunit;

namespace CSCombi20.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void ReadsTheCallHomeTimeOfAVersion()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\CSCombi20\\11.0\\Security"))
            {
                key.SetValue("FNECallHome", 1700000000L, RegistryValueKind.QWord);
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\CSCombi20\\12.0\\Security"))
            {
                key.SetValue("FNECallHome", "not a time");
            }
            try
            {
                // Only the 11.0 key holds a QWord, and OV2019 reads it back unchanged. The other
                // two versions get -1, whether their key holds the string or doesn't exist.
                Assert.Equal(1700000000L, Module1.GetFNECallHomeTime(OfficeVer.OV2019));
                Assert.Equal(-1L, Module1.GetFNECallHomeTime(OfficeVer.OV2102));
                Assert.Equal(-1L, Module1.GetFNECallHomeTime(OfficeVer.OV2306));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\CSCombi20");
            }
        }

        [Fact]
        public void AnswersAWriteableBranch()
        {
            Assert.NotNull(Module1.GetWriteableRegistryBranch());
            // Fetching the branch should also leave writeable_registry_tree nonzero.
            Assert.NotEqual(0, Module1.writeable_registry_tree);
        }
    }
}
