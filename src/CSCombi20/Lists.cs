/*
 * Manages lists stored as first, last and end pointer triples, holding licences, SKU licences,
 * product and level pairs, and strings. Appending grows the storage through GrowCapacity, element
 * ranges are built, copied, moved or destroyed in place, and each tidy routine destroys the
 * elements, releases the whole capacity and zeroes the triple. A licence owns memory only through
 * its feature name, so a copy duplicates that string while a move hands its buffer over. Elements
 * in [_Myfirst, _Mylast) are live, and the slots from there up to _Myend are raw storage.
 */
using System.Runtime.InteropServices;

namespace CSCombi20
{
    internal partial class Module1
    {
        // A full list grows by half its capacity, and at least to the size it needs.
        internal static unsafe ulong GrowCapacity(ulong _Needed, ulong _Capacity)
        {
            // Example: capacity 4 with need 5 gives 4 + 2 = 6. For capacity 0 or 1 the geometric
            // size is too small, so the needed size wins, as 1 on a first append.
            ulong geometric = _Capacity + _Capacity / 2uL;
            return *MaxOf(&_Needed, &geometric);
        }

        /// <summary>
        /// Appends a copy of _Val: it is built in the spare slot when one is left, else the list is
        /// reallocated.
        /// </summary>
        internal static unsafe void EmplaceBackLicense(std.gj* d, FNELicense* _Val)
        {
            if (d->_Mylast != d->_Myend)
            {
                Construct((std.ie*)d, d->_Mylast, _Val);
                d->_Mylast++;
                return;
            }
            ulong size = (ulong)(d->_Mylast - d->_Myfirst);
            ulong capacity = (ulong)(d->_Myend - d->_Myfirst);
            // Example: size 4 and capacity 4 give newCapacity 6, so _Mylast ends at buffer + 5 and
            // _Myend at buffer + 6.
            ulong newCapacity = GrowCapacity(size + 1uL, capacity);
            FNELicense* buffer = AllocateLicenses((std.ie*)d, newCapacity);

            // The new licence is built first, since _Val may be an element that is about to move.
            Construct((std.ie*)d, buffer + size, _Val);
            MoveLicenses(d, d->_Myfirst, d->_Mylast, buffer);
            // The old storage is released only after its elements have moved, and the pointers are
            // pointed at the new buffer last.
            DestroyVector(d);
            d->_Myfirst = buffer;
            d->_Mylast = buffer + size + 1uL;
            d->_Myend = buffer + newCapacity;
        }

        internal static unsafe void CopyConstructLicense(FNELicense* _Dest, FNELicense* _Src)
        {
            // Everything but the feature name is plain bytes.
            *_Dest = *_Src;
            // The byte copy left the destination sharing the source's heap buffer. Zeroing it
            // first keeps dby from writing into or releasing that buffer, and dby then copies the
            // chars into storage that belongs to the destination.
            _Dest->featureName = default(std.cw);
            dby(&_Dest->featureName, StringData(&_Src->featureName), _Src->featureName._Mysize);
        }

        internal static unsafe void MoveConstructLicense(FNELicense* _Dest, FNELicense* _Src)
        {
            // The feature name's buffer changes hands, and the source is left empty.
            *_Dest = *_Src;
            // Only the destination owns the buffer now, so destroying the source later does not
            // release it a second time.
            _Src->featureName = default(std.cw);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool LicenseEquals(FNELicense* d, FNELicense* rhs)
        {
            return Equal(&d->featureName, &rhs->featureName) && d->expiration == rhs->expiration;
        }

        /// <summary>
        /// Copy-constructs each element of [_First, _Last) into raw storage at _Dest and returns
        /// the end of the written range.
        /// </summary>
        internal static unsafe FNELicense* UninitializedCopy(FNELicense* _First, FNELicense* _Last, FNELicense* _Dest, std.ie* _Al)
        {
            for (; _First != _Last; _First++, _Dest++)
            {
                Construct(_Al, _Dest, _First);
            }
            return _Dest;
        }

        internal static unsafe FNELicense* UninitializedMove(FNELicense* _First, FNELicense* _Last, FNELicense* _Dest, std.ie* _Al)
        {
            for (; _First != _Last; _First++, _Dest++)
            {
                ConstructMove(_Al, _Dest, _First);
            }
            return _Dest;
        }

        internal static unsafe FNELicense* DefaultConstructRange(std.gj* d, FNELicense* _First, FNELicense* _Last, std.forward_iterator_tag tag)
        {
            // A zeroed licence has an empty feature name and no expiry.
            for (; _First != _Last; _First++)
            {
                *_First = default(FNELicense);
            }
            return _First;
        }

        internal static unsafe void dbg(std.gj* d)
        {
            // An empty list holds no storage, and releasing null does nothing.
            DestroyRange(d, d->_Myfirst, d->_Mylast);
            // The whole capacity is released, not just the used part, and zeroing the triple
            // afterwards leaves an empty list that can be used again.
            Deallocate((std.ie*)d, d->_Myfirst, (ulong)(d->_Myend - d->_Myfirst));
            *d = default(std.gj);
        }

        /// <summary>
        /// Destroys each element's feature name, the only part of a licence that owns memory. The
        /// storage itself stays allocated.
        /// </summary>
        internal static unsafe void dfu(FNELicense* _First, FNELicense* _Last, std.ie* _Al)
        {
            for (; _First != _Last; _First++)
            {
                DestroyString(&_First->featureName);
            }
        }

        internal static unsafe void DeleteLicenseBuffer(void* _Ptr)
        {
            // The pointer must come from AllocHGlobal, as the blocks from @new do.
            Marshal.FreeHGlobal((System.IntPtr)_Ptr);
        }

        internal static unsafe void TidySkuLicenses(std.pl* d)
        {
            DestroyRange(d, d->_Myfirst, d->_Mylast);
            DeallocateSkuLicenses((std.po*)d, d->_Myfirst, (ulong)(d->_Myend - d->_Myfirst));
            *d = default(std.pl);
        }

        internal static unsafe void DestroySkuElements(SKU_FNELicense* _First, SKU_FNELicense* _Last, std.po* _Al)
        {
            for (; _First != _Last; _First++)
            {
                DestroyInPlace(_Al, _First);
            }
        }

        internal static unsafe void DestroySkuLicense(SKU_FNELicense* d, uint flags)
        {
            DestroyString(&d->license.featureName);
        }

        internal static unsafe SKU_FNELicense* UninitializedCopy(SKU_FNELicense* _First, SKU_FNELicense* _Last, SKU_FNELicense* _Dest, std.po* _Al)
        {
            for (; _First != _Last; _First++, _Dest++)
            {
                // The licence is deep-copied, and the SKU code is copied as a plain value.
                CopyConstructLicense(&_Dest->license, &_First->license);
                _Dest->sku = _First->sku;
            }
            return _Dest;
        }

        internal static unsafe void czs(std.ga* d, ProgInfo.ValidProductAndLevel* _Val)
        {
            // Read first, since _Val may point into the storage that moves when the list grows.
            ProgInfo.ValidProductAndLevel value = *_Val;

            if (d->_Mylast == d->_Myend)
            {
                ulong size = (ulong)(d->_Mylast - d->_Myfirst);
                ulong capacity = (ulong)(d->_Myend - d->_Myfirst);
                ulong newCapacity = GrowCapacity(size + 1uL, capacity);
                ProgInfo.ValidProductAndLevel* buffer = Allocate((std.hu*)d, newCapacity);

                // The elements reach the new buffer before dbj releases the old one.
                UninitializedMove(d, d->_Myfirst, d->_Mylast, buffer);
                dbj(d);
                d->_Myfirst = buffer;
                d->_Mylast = buffer + size;
                d->_Myend = buffer + newCapacity;
            }
            *d->_Mylast = value;
            d->_Mylast++;
        }

        internal static unsafe void dbj(std.ga* d)
        {
            DestroyRange(d, d->_Myfirst, d->_Mylast);
            Deallocate((std.hu*)d, d->_Myfirst, (ulong)(d->_Myend - d->_Myfirst));
            *d = default(std.ga);
        }

        internal static unsafe ProgInfo.ValidProductAndLevel* dho(ProgInfo.ValidProductAndLevel* _First, ProgInfo.ValidProductAndLevel* _Last, ProgInfo.ValidProductAndLevel* _Dest, std.hu* _Al)
        {
            ulong count = (ulong)(_Last - _First);

            // Each pair is two 4-byte enum values, 8 bytes in all, so the range moves as raw
            // bytes, and memmove allows the ranges to overlap.
            memmove(_Dest, _First, count * 8uL);
            return _Dest + count;
        }

        internal static unsafe void dbf(std.gh* d)
        {
            DestroyRange(d, d->_Myfirst, d->_Mylast);
            Deallocate((std.ib*)d, d->_Myfirst, (ulong)(d->_Myend - d->_Myfirst));
            *d = default(std.gh);
        }

        /// <summary>
        /// Destroys each string of the range, which releases its heap buffer. The list's own
        /// storage is released by dbf.
        /// </summary>
        internal static unsafe void dft(std.cw* _First, std.cw* _Last, std.ib* _Al)
        {
            for (; _First != _Last; _First++)
            {
                DestroyString(_First);
            }
        }
    }
}
