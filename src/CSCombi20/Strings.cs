using System;
using System.Runtime.InteropServices;

namespace CSCombi20
{
    internal partial class Module1
    {
        internal static unsafe void* @new(ulong _Size)
        {
            // The C runtime's heap; it throws OutOfMemoryException when it is exhausted, as
            // operator new throws bad_alloc.
            return (void*)Marshal.AllocHGlobal((IntPtr)(long)_Size);
        }

        internal static unsafe void* dhj(ulong _Bytes)
        {
            // Large blocks come from the same heap, so dfs releases both kinds alike.
            return @new(_Bytes);
        }

        internal static unsafe void dfs(void* _Ptr, ulong _Bytes)
        {
            Marshal.FreeHGlobal((IntPtr)_Ptr);
        }

        internal static void cuc()
        {
            // Raised before a count is turned into a byte size that would not fit in 64 bits.
            throw new OverflowException("too many elements to allocate");
        }

        // The chars of a string: inline while the capacity is below 16 bytes, else on the heap.
        internal static unsafe sbyte* StringData(std.cw* d)
        {
            return d->_Myres < 16uL ? d->_Bx._Buf : d->_Bx._Ptr;
        }

        /// <summary>
        /// Replaces _N0 chars at _Off by _Count chars of _Ptr, in a string whose chars are _Width
        /// bytes wide (a std::wstring is laid out as a std::string). When _Ptr points into the
        /// string itself, the text goes to a new buffer, so the old one stays readable while it is
        /// copied.
        /// </summary>
        internal static unsafe void ReplaceChars(std.cw* d, ulong _Width, ulong _Off, ulong _N0, void* _Ptr, ulong _Count)
        {
            ulong inlineCapacity = 16uL / _Width - 1uL;
            ulong oldSize = d->_Mysize;
            ulong capacity = d->_Myres < inlineCapacity ? inlineCapacity : d->_Myres;
            byte* chars = d->_Myres > inlineCapacity ? (byte*)d->_Bx._Ptr : (byte*)d;
            bool aliased = (byte*)_Ptr >= chars && (byte*)_Ptr <= chars + oldSize * _Width;

            if (_Off > oldSize)
            {
                throw new ArgumentOutOfRangeException("_Off", "invalid string position");
            }
            if (_N0 > oldSize - _Off)
            {
                _N0 = oldSize - _Off;
            }
            ulong newSize = oldSize - _N0 + _Count;
            // The tail after the replaced chars moves, with its terminating NUL.
            ulong tailBytes = (oldSize - _Off - _N0 + 1uL) * _Width;

            if (newSize > capacity || (aliased && _Count != 0uL))
            {
                ulong newCapacity = GrowCapacity(newSize | inlineCapacity, capacity);
                byte* buffer = _Width == 1uL ? (byte*)Allocate((std.hx*)d, newCapacity + 1uL) : (byte*)Allocate((std.hw*)d, newCapacity + 1uL);

                memcpy(buffer, chars, _Off * _Width);
                memcpy(buffer + _Off * _Width, _Ptr, _Count * _Width);
                memcpy(buffer + (_Off + _Count) * _Width, chars + (_Off + _N0) * _Width, tailBytes);
                if (d->_Myres > inlineCapacity)
                {
                    if (_Width == 1uL)
                    {
                        Deallocate((std.hx*)d, (sbyte*)chars, d->_Myres + 1uL);
                    }
                    else
                    {
                        Deallocate((std.hw*)d, (char*)chars, d->_Myres + 1uL);
                    }
                }
                d->_Bx._Ptr = (sbyte*)buffer;
                d->_Myres = newCapacity;
            }
            else
            {
                memmove(chars + (_Off + _Count) * _Width, chars + (_Off + _N0) * _Width, tailBytes);
                memcpy(chars + _Off * _Width, _Ptr, _Count * _Width);
                // A zeroed string now owns its inline buffer.
                d->_Myres = capacity;
            }
            d->_Mysize = newSize;
        }

        internal static unsafe std.cw* Replace(std.cw* d, ulong _Off, ulong _N0, sbyte* _Ptr, ulong _Count)
        {
            ReplaceChars(d, 1uL, _Off, _N0, _Ptr, _Count);
            return d;
        }

        internal static unsafe std.cw* dah(std.cw* d, sbyte* _Ptr, ulong _Count)
        {
            return Replace(d, d->_Mysize, 0uL, _Ptr, _Count);
        }

        internal static unsafe std.cw* dby(std.cw* d, sbyte* _Ptr, ulong _Count)
        {
            return Replace(d, 0uL, d->_Mysize, _Ptr, _Count);
        }

        internal static unsafe std.cw* dgr(std.cw* d, ulong _Off, sbyte* _Ptr, ulong _Count)
        {
            return Replace(d, _Off, 0uL, _Ptr, _Count);
        }

        internal static unsafe void PushBackChar(std.cw* d, sbyte _Ch)
        {
            Replace(d, d->_Mysize, 0uL, &_Ch, 1uL);
        }

        internal static unsafe std.fs* dbp(std.fs* d, char* _Ptr, ulong _Count)
        {
            ReplaceChars((std.cw*)d, 2uL, d->_Mysize, 0uL, _Ptr, _Count);
            return d;
        }

        internal static unsafe void dbn(std.fs* d, char _Ch)
        {
            dbp(d, &_Ch, 1uL);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool dgp(std.cw* _Left, std.cw* _Right)
        {
            return EqualChars(StringData(_Left), _Left->_Mysize, StringData(_Right), _Right->_Mysize);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool dgp(std.cw* _Left, sbyte* _Right)
        {
            return EqualChars(StringData(_Left), _Left->_Mysize, _Right, strlen(_Right));
        }

        internal static unsafe string GetString(std.cw* d)
        {
            return new string(StringData(d), 0, (int)d->_Mysize);
        }

        // Releases the heap buffer of a string and leaves it empty.
        internal static unsafe void DestroyString(std.cw* d)
        {
            if (d->_Myres >= 16uL)
            {
                Deallocate((std.hx*)d, d->_Bx._Ptr, d->_Myres + 1uL);
            }
            *d = default(std.cw);
        }
    }
}
