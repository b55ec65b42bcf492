using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CSCombi20
{
    internal partial class Module1
    {
        // The feature names that map to a product, as C strings for the string compares.
        internal static readonly unsafe sbyte* FNE_Feature_co_profe = (sbyte*)Marshal.StringToHGlobalAnsi("co_profe");
        internal static readonly unsafe sbyte* FNE_Feature_cd_profe = (sbyte*)Marshal.StringToHGlobalAnsi("cd_profe");
        internal static readonly unsafe sbyte* FNE_Feature_cd_prime = (sbyte*)Marshal.StringToHGlobalAnsi("cd_prime");

        // RunActivationCheck tries to activate a feature that is not activated yet only when set.
        internal static bool aai;

        internal static bool is_inside_office;

        internal static bool baCacheSet;

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ContainsValidActivatedLicenseForFeatureName(std.gj* activatedLicenses, std.cw* featureName)
        {
            std.mx it;
            std.mx end;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            LicensesBegin(activatedLicenses, &it);
            InitIterator(&end, activatedLicenses->_Mylast, null);
            for (; IteratorNotEqual(&it, &end); Increment(&it))
            {
                FNELicense* license = Dereference(&it);

                // An expiry time of 0 marks a permanent licence.
                if (Equal(AsFeatureName(license), featureName) && (license->expiration == 0L || DiffTime(license->expiration, now) > 0d))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks the licence server for this machine's activated licences: 0 when the check's
        /// feature is among them, else -1, after telling the user so when showWarning is set.
        /// </summary>
        internal static unsafe int cxw(ActivateCheck* d, [MarshalAs(UnmanagedType.U1)] bool showWarning)
        {
            int result;
            FNEActivationHelperWin helper = default(FNEActivationHelperWin);

            LicenseServer.ReadActivatedLicenses(&helper.@base.licenses);
            result = IsActivated(&helper.@base, &helper.@base.licenses, &d->featureName) ? 0 : -1;
            DestroyActivationHelperWin(&helper);
            if (result == -1 && showWarning)
            {
                MyMessageBox("The feature " + GetString(&d->featureName) + " is not activated on this computer.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool cxj(ActivateCheck* d)
        {
            return LicenseServer.Activate(&d->featureName);
        }

        internal static unsafe ActivationReturnValue cxy(ActivateCheck* d)
        {
            return CheckActivationFailed(d, false, false) ? ActivationReturnValue.NotActivated : ActivationReturnValue.Activated;
        }

        internal static unsafe ActivationReturnValue cxz(ActivateCheck* d)
        {
            return CheckActivationFailed(d, false, true) ? ActivationReturnValue.NotActivated : ActivationReturnValue.Activated;
        }

        /// <summary>
        /// The time limit an activation code carries as its last dash-separated group, eight
        /// digits YYYYMMDD read as the start of that day in local time; 0 when it carries none.
        /// </summary>
        internal static unsafe long GetTimebombFromActCode(std.cw* actcode)
        {
            long result = 0L;
            string[] groups = GetString(actcode).Split('-');
            string limit = groups[groups.Length - 1];
            tm limitTime = default(tm);
            int date;

            if (limit.Length == 8 && int.TryParse(limit, System.Globalization.NumberStyles.None, null, out date))
            {
                limitTime.tm_year = date / 10000 - 1900;
                limitTime.tm_mon = date / 100 % 100 - 1;
                limitTime.tm_mday = date % 100;
                limitTime.tm_isdst = -1;
                result = MakeTime(&limitTime);
            }
            return result;
        }

        /// <summary>
        /// 0 when there is no time limit, 1 while the limit is ahead, 2 once it has passed.
        /// </summary>
        internal static int GetTimebombStatus(long timebomb)
        {
            if (timebomb == 0L)
            {
                return 0;
            }
            return DiffTime(timebomb, DateTimeOffset.UtcNow.ToUnixTimeSeconds()) > 0d ? 1 : 2;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsExactMatchOnly_ParentVerStorageFormat(double parentVer)
        {
            // A parent version that only matches itself is stored negated.
            return parentVer < 0d;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool div(ActivationRegEntry* d, ActivationRegEntry* rhs)
        {
            return Equal(&d->keyPath, &rhs->keyPath) && Equal(&d->valueName, &rhs->valueName);
        }

        internal static unsafe void dkt(FNEActivationHelperBase* d)
        {
            DestroyVector(&d->licenses);
        }

        internal static unsafe void eke(UTF8StringBase* d)
        {
            DestroyString(&d->bytes);
        }
    }
}
