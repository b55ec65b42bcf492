// Stand-in for the licence server that the activation check asks. The real server is outside code
// that this machine can't have: this one holds no licences and refuses every activation, so the
// check stays in force.
namespace CSCombi20
{
    internal static class LicenseServer
    {
        // Adds this machine's activated licences to the list: there are none.
        internal static unsafe void ReadActivatedLicenses(std.gj* licenses)
        {
        }

        internal static unsafe bool Activate(std.cw* featureName)
        {
            return false;
        }
    }
}
