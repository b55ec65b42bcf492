using System;
using System.Globalization;
using System.Security;
using Microsoft.Win32;

namespace CSCombi20
{
    internal partial class Module1
    {
        // 0 until GetWriteableRegistryBranch has tried the branches, then 1 HKLM, 2 HKCU, 3 none.
        internal static int writeable_registry_tree;

        internal static bool CheckForWriteableKey(RegistryKey root)
        {
            // The program writes its keys under Software.
            try
            {
                using (RegistryKey software = root.CreateSubKey("Software"))
                {
                    return software != null;
                }
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (SecurityException)
            {
                return false;
            }
        }

        internal static RegistryKey OpenFNECallHomeSecurityKey(OfficeVer ver)
        {
            // Each version keeps its security values in a key of its own, such as
            // Software\CSCombi20\8.0\Security.
            string path = "Software\\CSCombi20\\" + VersionCodeToVersionDouble(ver).ToString("0.0", CultureInfo.InvariantCulture) + "\\Security";
            return OpenSubkeyIfDataExists(path, true);
        }

        /// <summary>
        /// The time stored under name, a 64-bit time_t when time64 is set, else a 32-bit one: -1
        /// when there is no such value, 1 when it holds something else.
        /// </summary>
        internal static long GetTimeFromOpenKey(RegistryKey key, string name, bool time64)
        {
            object value = key.GetValue(name);

            if (value == null)
            {
                return -1L;
            }
            if (time64 ? value is long : value is int)
            {
                return Convert.ToInt64(value);
            }
            return 1L;
        }
    }
}
