// Replacement for the Windows-only C and C++ runtime functions that Module1 calls: the 2-byte
// wcslen, the 64-bit time functions over the nine-int tm, and the exception_ptr copy and destroy.
using System.Runtime.InteropServices;

namespace CSCombi20
{
    internal partial class Module1
    {
        // The C library's mktime, on its own tm: the nine ints, then tm_gmtoff and tm_zone.
        [DllImport("libc", EntryPoint = "mktime")]
        private static extern unsafe long LibcMakeTime(int* _Tm);

        internal static unsafe ulong wcslen(char* _Str)
        {
            char* end = _Str;

            while (*end != '\0')
            {
                end++;
            }
            return (ulong)(end - _Str);
        }

        internal static unsafe long _mktime64(tm* _Tm)
        {
            long result;
            int* full = stackalloc int[14];

            // The C library reads the local time, normalises the fields and returns -1 when the
            // time can't be represented; the nine fields go there and come back normalised.
            for (int field = 0; field < 9; field++)
            {
                full[field] = ((int*)_Tm)[field];
            }
            result = LibcMakeTime(full);
            for (int field = 0; field < 9; field++)
            {
                ((int*)_Tm)[field] = full[field];
            }
            return result;
        }

        internal static double _difftime64(long _Time1, long _Time2)
        {
            return (double)(_Time1 - _Time2);
        }

        // Nothing here raises a C++ exception, so no exception object has references to count: a
        // copy takes both pointers, and a destroy clears them.
        internal static unsafe void __ExceptionPtrCopy(void* _Dest, void* _Src)
        {
            *(std.exception_ptr*)_Dest = *(std.exception_ptr*)_Src;
        }

        internal static unsafe void __ExceptionPtrDestroy(void* _Ptr)
        {
            *(std.exception_ptr*)_Ptr = default(std.exception_ptr);
        }
    }
}
