/*
 * Binds C runtime functions for raw memory, string length and FILE character I/O through P/Invoke
 * with the cdecl convention. It also adds two helpers, one that clears a split path's part
 * pointers and one that updates a stream's format flags.
 */
using System.Runtime.InteropServices;

namespace CSCombi20
{
    internal partial class Module1
    {
        // The C runtime's own functions. Under Mono, msvcrt.dll reaches the C library.
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void* memcpy(void* _Dst, void* _Src, ulong _Size);

        /// <summary>
        /// Unlike memcpy, it handles overlapping ranges, which ReplaceChars needs when it shifts a
        /// string's tail inside its own buffer.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void* memmove(void* _Dst, void* _Src, ulong _Size);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int memcmp(void* _Buf1, void* _Buf2, ulong _Size);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void* memchr(void* _Buf, int _Val, ulong _MaxCount);

        /// <summary>
        /// Counts the bytes before the terminating NUL, which must be present.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe ulong strlen(sbyte* _Str);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int fgetc(_iobuf* _Stream);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int fputc(int _Ch, _iobuf* _Stream);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int ungetc(int _Ch, _iobuf* _Stream);

        internal static unsafe void SetDosPathNamesToNull(DosPath* d)
        {
            // Only the pointers are dropped: nothing is freed, and defaultToTempDir keeps its
            // value.
            d->drive = null;
            d->dir = null;
            d->fname = null;
            d->ext = null;
        }

        internal static unsafe void ConstructOutputStream(std.gp* d)
        {
            // skipws | dec, the flags a new C++ stream starts with.
            d->_Ios._Fmtfl = 0x201;
        }

        internal static unsafe void SetFlags(std.ios_base* d, int _Newfmtflags, int _Mask)
        {
            // Only the bits inside _Mask change. For example, 0x201 with new flags 0x800 under
            // mask 0x800 becomes 0xA01.
            d->_Fmtfl = (d->_Fmtfl & ~_Mask) | (_Newfmtflags & _Mask);
        }
    }
}
