/*
 * Builders for the tests' native data. C makes a heap ANSI copy of a string that nothing frees,
 * Text turns that into a std.cw through Module1.AssignCString, and License wraps a name and an
 * expiration in an FNELicense.
 */
using System.Runtime.InteropServices;

namespace CSCombi20.Tests
{
    // C strings for the tests; they live as long as the test process.
    internal static unsafe class Native
    {
        internal static sbyte* C(string text)
        {
            return (sbyte*)Marshal.StringToHGlobalAnsi(text);
        }

        internal static std.cw Text(string text)
        {
            std.cw result = default(std.cw);
            // The std.cw starts zeroed, the state the tests read as an empty string, before
            // AssignCString fills it.
            Module1.AssignCString(&result, C(text));
            return result;
        }

        internal static FNELicense License(string featureName, long expiration)
        {
            FNELicense result = default(FNELicense);
            result.featureName = Text(featureName);
            result.expiration = expiration;
            return result;
        }
    }
}
