// Replacement for the kernel32 functions that Module1 calls, which Linux lacks: critical sections
// and CopyFileA, doing the same work with .NET's monitor and file copy.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace CSCombi20
{
    internal partial class Module1
    {
        internal static unsafe int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* lpCriticalSection, uint dwSpinCount)
        {
            // The lock is a monitor, re-entrant for its owning thread as a section is; the section
            // holds a handle to it. The monitor spins by itself, so the count is not kept.
            lpCriticalSection->LockSemaphore = GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
            return 1;
        }

        internal static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
        {
            Monitor.Enter(GCHandle.FromIntPtr(lpCriticalSection->LockSemaphore).Target);
        }

        internal static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
        {
            Monitor.Exit(GCHandle.FromIntPtr(lpCriticalSection->LockSemaphore).Target);
        }

        internal static unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
        {
            GCHandle.FromIntPtr(lpCriticalSection->LockSemaphore).Free();
            lpCriticalSection->LockSemaphore = IntPtr.Zero;
        }

        internal static unsafe int CopyFileA(sbyte* lpExistingFileName, sbyte* lpNewFileName, int bFailIfExists)
        {
            // Nonzero on success, 0 on failure, as in Windows.
            try
            {
                File.Copy(new string(lpExistingFileName), new string(lpNewFileName), bFailIfExists == 0);
                return 1;
            }
            catch (IOException)
            {
                return 0;
            }
            catch (UnauthorizedAccessException)
            {
                return 0;
            }
        }
    }
}
