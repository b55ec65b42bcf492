/*
 * Helpers for a licensing layer that map feature names to product, level and SKU values, translate
 * Office version codes to and from doubles, and manage raw arrays of FNELicense records (104 bytes
 * each) and SKU_FNELicense records (120 bytes each). The container types std.gj and std.pl keep
 * their element pointer in their first eight bytes. Their iterators (std.mx, std.no, std.pk) are a
 * single element pointer moved by the element size, and a container's own address is reused as its
 * allocator. Allocation helpers reject counts whose byte size would overflow before calling
 * AllocateBytes. Thin wrappers cover C runtime stdio and time calls and Win32 critical sections,
 * which must be initialized before they are entered.
 */
using System.Runtime.InteropServices;

namespace CSCombi20
{
    internal partial class Module1
    {
        /// <summary>
        /// Placement form: no memory is obtained, the caller's _Where is handed back unchanged, and
        /// size and placement are not read, so the caller must supply storage of at least size
        /// bytes.
        /// </summary>
        internal static unsafe void* @new(ulong size, void* _Where, y.__clr_placement_new_t placement)
        {
            void* result;
            result = _Where;
            return result;
        }

        /// <summary>
        /// Intentionally a no-op; no container state is exchanged by this call.
        /// </summary>
        internal static unsafe void SwapAll(std._Container_base0* d, std._Container_base0* A_0)
        {
        }

        internal static unsafe std.cw* AsFeatureName(FNELicense* d)
        {
            std.cw* returnValue;

            // The cast treats an FNELicense pointer as a std.cw pointer, so the feature name
            // string is taken to be the record's first member at offset 0.
            returnValue = (std.cw*)d;
            return returnValue;
        }

        /// <summary>
        /// Reads one character from _File through fgetc. On end of file or a read error fgetc
        /// returns -1 (EOF); the method then returns false and leaves *_Byte untouched. Otherwise
        /// the int is narrowed to sbyte, so a byte 0xFF is stored as -1 and still counts as
        /// success.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ReadChar(sbyte* _Byte, _iobuf* _File)
        {
            bool result;
            int chr;

            chr = fgetc(_File);
            if (chr == (-1))
            {
                result = false;
            }
            else
            {
                *_Byte = (sbyte)chr;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// fputc returns EOF (-1) on failure and the written character otherwise, so any other
        /// value means success.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool WriteChar(sbyte _Byte, _iobuf* _File)
        {
            return fputc(_Byte, _File) != -1;
        }

        /// <summary>
        /// The (byte) cast turns a stored sbyte of -1 into 255 before ungetc, so a real 0xFF
        /// character is pushed back instead of being passed as EOF, which ungetc refuses. Returns
        /// false when the push-back fails.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool UngetChar(sbyte* _Byte, _iobuf* _File)
        {
            return ungetc((byte)(*_Byte), _File) != -1;
        }

        /// <summary>
        /// Writes the default behavior into the DosPath's first byte (1 for fDefaultToTempDir, 0
        /// for anything else) and then calls SetDosPathNamesToNull, so a DosPath is ready to use
        /// only after both steps.
        /// </summary>
        internal static unsafe DosPath* InitDosPath(DosPath* d, DosPath.DefaultBehaviorType fDefaultMissingParts)
        {
            *(sbyte*)d = (fDefaultMissingParts == DosPath.DefaultBehaviorType.fDefaultToTempDir) ? (sbyte)1 : (sbyte)0;
            SetDosPathNamesToNull(d);
            return d;
        }

        /// <summary>
        /// Compares featureName with three known FNE_Feature_* names in order and returns 1, 2 or 4
        /// for the one that matches, writing the matching product and level. When none matches it
        /// returns 0 and leaves *prod and *lev as they were, so callers must check the result
        /// before reading them.
        /// </summary>
        internal static unsafe int GetProductFromFeatureName(std.cw* featureName, ProdCode* prod, LevCode* lev)
        {
            int result;

            if (FeatureNameEQ(featureName, FNE_Feature_co_profe))
            {
                *prod = ProdCode.Prod_co_Opt_Prof;
                *lev = LevCode.Lev_basic;
                result = 1;
            }
            else
            {
                if (FeatureNameEQ(featureName, FNE_Feature_cd_profe))
                {
                    *prod = ProdCode.Prod_cd_Par;
                    *lev = LevCode.Lev_basic;
                    result = 2;
                }
                else
                {
                    if (FeatureNameEQ(featureName, FNE_Feature_cd_prime))
                    {
                        *prod = ProdCode.Prod_ce;
                        *lev = LevCode.Lev_pro;
                        result = 4;
                    }
                    else
                    {
                        result = 0;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Intentionally empty; nothing is opened or forwarded here.
        /// </summary>
        internal static unsafe void ForwardToWebBrowser(FNEActivationHelperBase* d, std.cw* inURL)
        {
        }

        /// <summary>
        /// d is not read; the answer comes only from searching activatedLicenses for a valid
        /// license that carries featureName.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IsActivated(FNEActivationHelperBase* d, std.gj* activatedLicenses, std.cw* featureName)
        {
            return ContainsValidActivatedLicenseForFeatureName(activatedLicenses, featureName);
        }

        /// <summary>
        /// The iterator is one FNELicense pointer; adding 104 bytes steps it to the next 104-byte
        /// record, matching the 0x68 used by AllocateLicenses.
        /// </summary>
        internal static unsafe std.no* Increment(std.no* d)
        {
            *(long*)d = *(long*)d + 104L;
            return d;
        }

        /// <summary>
        /// Reads the iterator's stored element pointer; it does not check that the iterator lies
        /// inside the array.
        /// </summary>
        internal static unsafe FNELicense* Dereference(std.no* d)
        {
            return *(FNELicense**)d;
        }

        /// <summary>
        /// Two iterators are unequal when their stored element addresses differ; nothing checks
        /// that they belong to the same container.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IteratorNotEqual(std.mx* d, std.mx* _Right)
        {
            return *(long*)d != *(long*)_Right;
        }

        internal static unsafe std.mx* Increment(std.mx* d)
        {
            *(long*)d = *(long*)d + 104L;
            return d;
        }

        internal static unsafe FNELicense* Dereference(std.mx* d)
        {
            return *(FNELicense**)d;
        }

        /// <summary>
        /// Sets the stored pointer to null, so this iterator compares equal only to another null
        /// iterator.
        /// </summary>
        internal static unsafe std.mx* InitIterator(std.mx* d)
        {
            *(long*)d = 0L;
            return d;
        }

        /// <summary>
        /// Computes the address of element _Pos from the array start held in the container's first
        /// field: for _Pos 3 the result is start + 312. The caller must keep _Pos below the element
        /// count, as nothing here checks it.
        /// </summary>
        internal static unsafe FNELicense* LicenseAt(std.gj* d, ulong _Pos)
        {
            return (FNELicense*)(*(long*)d + (long)(_Pos * 104uL));
        }

        /// <summary>
        /// Begin iterator: copies the container's first-element pointer into the caller-supplied
        /// result and returns result.
        /// </summary>
        internal static unsafe std.mx* LicensesBegin(std.gj* d, std.mx* result)
        {
            *(FNELicense**)result = *(FNELicense**)d;
            return result;
        }

        internal static unsafe std.no* LicensesBegin(std.gj* d, std.no* result)
        {
            *(FNELicense**)result = *(FNELicense**)d;
            return result;
        }

        /// <summary>
        /// Only the pointer is stored; container is not read or recorded.
        /// </summary>
        internal static unsafe std.no* InitIterator(std.no* d, FNELicense* pointer, std._Container_base0* container)
        {
            *(FNELicense**)d = pointer;
            return d;
        }

        /// <summary>
        /// Frees the buffer whose address sits in the holder's first field, skipping a null
        /// address. The field keeps its old value after the call.
        /// </summary>
        internal static unsafe void ReleaseLicenseBuffer(std.nq* d)
        {
            if (*(long*)d != 0L)
            {
                DeleteLicenseBuffer(*(void**)d);
            }
        }

        /// <summary>
        /// Equal when both iterators store the same address; used with IteratorNotEqual to end
        /// loops.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IteratorEqual(std.mx* d, std.mx* _Right)
        {
            return *(long*)d == *(long*)_Right;
        }

        internal static unsafe std.mx* InitIterator(std.mx* d, FNELicense* pointer, std._Container_base0* container)
        {
            *(FNELicense**)d = pointer;
            return d;
        }

        /// <summary>
        /// Reinterprets the container's address as its allocator, so the allocator holds no
        /// separate state.
        /// </summary>
        internal static unsafe std.ie* GetLicenseAllocator(std.gj* d)
        {
            std.ie* result;

            result = (std.ie*)d;
            return result;
        }

        /// <summary>
        /// Returns d and does not read _Al, so nothing is copied from the source allocator.
        /// </summary>
        internal static unsafe std.ie* CopyLicenseAllocator(std.ie* d, std.ie* _Al)
        {
            std.ie* result;

            result = d;
            return result;
        }

        /// <summary>
        /// Intentionally a no-op; iterators are not checked against each other.
        /// </summary>
        internal static unsafe void CheckIteratorCompat(std.mx* d, std.mx* _Right)
        {
        }

        internal static unsafe std.ie* GetLicenseAllocator(std.io* d)
        {
            std.ie* result;

            result = (std.ie*)d;
            return result;
        }

        /// <summary>
        /// Counts above 177372539170284150 go to cuc() before the multiply. That limit times 104 is
        /// 18446744073709551600, which still fits in a ulong, while one more element would
        /// overflow. For 10 licenses AllocateBytes is asked for 1040 bytes.
        /// </summary>
        internal static unsafe FNELicense* AllocateLicenses(std.ie* d, ulong _Count)
        {
            FNELicense* result;

            if (_Count > 177372539170284150uL)
            {
                cuc();
            }
            result = (FNELicense*)AllocateBytes(_Count * 0x68uL);
            return result;
        }

        /// <summary>
        /// Builds the stream in place through ConstructOutputStream and returns the same pointer
        /// for chaining.
        /// </summary>
        internal static unsafe std.gp* InitOutputStream(std.gp* d)
        {
            ConstructOutputStream(d);
            return d;
        }

        /// <summary>
        /// Exact negation of FeatureNameEQ, so both always agree on what counts as a match.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FeatureNameNE(std.cw* d, sbyte* rhs)
        {
            return !FeatureNameEQ(d, rhs);
        }

        /// <summary>
        /// Move and Forward overloads here return their argument unchanged; they only mark intent
        /// and never copy or alter the pointee.
        /// </summary>
        internal static unsafe std.np* Move(std.np* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.np* Forward(std.np* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.iz* Move(std.iz* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.iz* Forward(std.iz* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.gj* Move(std.gj* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Moves [_First, _Last) into uninitialized storage at _Dest through UninitializedMove,
        /// using the container address as allocator, and returns that call's result.
        /// </summary>
        internal static unsafe FNELicense* MoveLicenses(std.gj* d, FNELicense* _First, FNELicense* _Last, FNELicense* _Dest)
        {
            FNELicense* result;

            result = UninitializedMove(_First, _Last, _Dest, (std.ie*)d);
            return result;
        }

        internal static unsafe std.ha* Move(std.ha* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Intentionally a no-op; the allocator has no state to swap.
        /// </summary>
        internal static unsafe void PropagateOnSwap(std.ie* _First, std.ie* _Last)
        {
        }

        /// <summary>
        /// Same overflow guard and 104-byte element size as AllocateLicenses, but it only reports
        /// the byte count and allocates nothing.
        /// </summary>
        internal static ulong LicenseByteCount(ulong _Count)
        {
            if (_Count > 177372539170284150uL)
            {
                cuc();
            }
            return _Count * 0x68uL;
        }

        /// <summary>
        /// Hands ownership out: returns the stored facet pointer and clears the holder, so a later
        /// release of the holder will not touch the returned facet.
        /// </summary>
        internal static unsafe std._Facet_base* ReleaseFacet(std.ix* pFacet)
        {
            std._Facet_base* result;

            result = *(std._Facet_base**)pFacet;
            *(std._Facet_base**)pFacet = null;
            return result;
        }

        /// <summary>
        /// Reinterprets the outer holder as its inner member at offset 0.
        /// </summary>
        internal static unsafe std.jc* AsFacetHolder(std.jb* d)
        {
            std.jc* result;
            result = (std.jc*)d;
            return result;
        }

        internal static unsafe std.ix* InitFacetPointer(std.ix* d, std._Facet_base* _Ptr)
        {
            *(std._Facet_base**)d = _Ptr;
            return d;
        }

        internal static unsafe std.nm* Forward(std.nm* _Arg)
        {
            return _Arg;
        }

        internal static unsafe FNELicense* Forward(FNELicense* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.ie* Forward(std.ie* pAlloc)
        {
            return pAlloc;
        }

        /// <summary>
        /// Unwrap and UnwrapIterator read the raw element pointer out of an iterator slot.
        /// </summary>
        internal static unsafe FNELicense* Unwrap(FNELicense** _It)
        {
            return *_It;
        }

        internal static unsafe std.ie* Move(std.ie* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Stores *pFacetNew into *pFacet and returns the previous value. *pFacetNew itself is left
        /// unchanged, so the caller decides what still owns it.
        /// </summary>
        internal static unsafe std._Facet_base* Exchange(std._Facet_base** pFacet, std._Facet_base** pFacetNew)
        {
            std._Facet_base* result;

            result = *pFacet;
            *pFacet = *pFacetNew;
            return result;
        }

        /// <summary>
        /// Copies the facet pointer into the holder's first field; the tag argument only picks this
        /// overload and is not read.
        /// </summary>
        internal static unsafe std.jb* InitFacetHolder(std.jb* d, std._Zero_then_variadic_args_t tag, std._Facet_base** pFacet)
        {
            *(std._Facet_base**)d = *pFacet;
            return d;
        }

        internal static unsafe std._Facet_base** Forward(std._Facet_base** pFacet)
        {
            return pFacet;
        }

        /// <summary>
        /// Copy-constructs *source into the uninitialized slot _Ptr; the allocator argument is not
        /// used.
        /// </summary>
        internal static unsafe void Construct(std.ie* allocator, FNELicense* _Ptr, FNELicense* source)
        {
            CopyConstructLicense(_Ptr, source);
        }

        internal static unsafe void* @new(ulong size, void* _Where, ad.__clr_placement_new_t placement)
        {
            return _Where;
        }

        /// <summary>
        /// d is not read; the help file path's string is passed to ShowWebPage with false as its
        /// second argument.
        /// </summary>
        internal static unsafe void ShowHelpPage(FNEActivationHelperWin* d, std.cw* helpFilePath)
        {
            ShowWebPage(GetString(helpFilePath), false);
        }

        internal static unsafe void* @new(ulong size, void* _Where, aa.__clr_placement_new_t placement)
        {
            return _Where;
        }

        /// <summary>
        /// Reinterprets ProgInfo as its first member, the valid-product list.
        /// </summary>
        internal static unsafe std.ga* GetValidProducts(ProgInfo* d)
        {
            return (std.ga*)d;
        }

        /// <summary>
        /// Passes 8192 as the flags and 12288 as the mask to SetFlags, then returns the stream base
        /// for chaining like a manipulator.
        /// </summary>
        internal static unsafe std.ios_base* Fixed(std.ios_base* _Iosbase)
        {
            SetFlags(_Iosbase, 8192, 12288);
            return _Iosbase;
        }

        /// <summary>
        /// Maps each Office version code to a sequential number: OV35 is 3.5, the three OVXP codes
        /// are 4.0 to 5.0, and OV2003 through OV2306 count up by 1.0 from 6.0 to 20.0. OV_Unknown
        /// and any unlisted value give 0.0.
        /// </summary>
        internal static double VersionCodeToVersionDouble(OfficeVer ver)
        {
            double result;

            switch (ver)
            {
                case OfficeVer.OV35:
                    result = 3.5;
                    break;

                case OfficeVer.OVXP:
                    result = 4.0;
                    break;

                case OfficeVer.OVXP_SP1:
                    result = 4.5;
                    break;

                case OfficeVer.OVXP_SP2:
                    {
                        result = 5.0;
                        break;
                    }

                case OfficeVer.OV2003:
                    result = 6.0;
                    break;

                case OfficeVer.OV2007:
                    result = 7.0;
                    break;

                case OfficeVer.OV2010:
                    result = 8.0;
                    break;

                case OfficeVer.OV2013:
                    result = 9.0;
                    break;

                case OfficeVer.OV2016:
                    result = 10.0;
                    break;

                case OfficeVer.OV2019:
                    result = 11.0;
                    break;

                case OfficeVer.OV2102:
                    result = 12.0;
                    break;

                case OfficeVer.OV2105:
                    result = 13.0;
                    break;

                case OfficeVer.OV2108:
                    result = 14.0;
                    break;

                case OfficeVer.OV2111:
                    result = 15.0;
                    break;

                case OfficeVer.OV2114:
                    result = 16.0;
                    break;

                case OfficeVer.OV2117:
                    result = 17.0;
                    break;

                case OfficeVer.OV2120:
                    result = 18.0;
                    break;

                case OfficeVer.OV2303:
                    result = 19.0;
                    break;

                case OfficeVer.OV2306:
                    result = 20.0;
                    break;

                case OfficeVer.OV_Unknown:
                    result = 0d;
                    break;

                default:
                    result = 0d;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Rounds to the nearest code by testing against half-way points: 9.0 is at least 8.5 but
        /// below 9.5, so it gives OV2013. Every value below 8.5, including 6.0 for OV2003 and 0.0,
        /// gives OV2010, so older codes do not round-trip through VersionCodeToVersionDouble.
        /// Values of 20.5 or more, and NaN, where every comparison is false, give OV_Unknown.
        /// </summary>
        internal static OfficeVer VersionDoubleToVersionCode(double ver)
        {
            OfficeVer result;

            if (ver < 8.5)
            {
                result = OfficeVer.OV2010;
            }
            else
            {
                if (ver < 9.5)
                {
                    result = OfficeVer.OV2013;
                }
                else
                {
                    if (ver < 10.5)
                    {
                        result = OfficeVer.OV2016;
                    }
                    else
                    {
                        if (ver < 11.5)
                        {
                            result = OfficeVer.OV2019;
                        }
                        else
                        {
                            if (ver < 12.5)
                            {
                                result = OfficeVer.OV2102;
                            }
                            else
                            {
                                if (ver < 13.5)
                                {
                                    result = OfficeVer.OV2105;
                                }
                                else
                                {
                                    if (ver < 14.5)
                                    {
                                        result = OfficeVer.OV2108;
                                    }
                                    else
                                    {
                                        if (ver < 15.5)
                                        {
                                            result = OfficeVer.OV2111;
                                        }
                                        else
                                        {
                                            if (ver < 16.5)
                                            {
                                                result = OfficeVer.OV2114;
                                            }
                                            else
                                            {
                                                if (ver < 17.5)
                                                {
                                                    result = OfficeVer.OV2117;
                                                }
                                                else
                                                {
                                                    if (ver < 18.5)
                                                    {
                                                        result = OfficeVer.OV2120;
                                                    }
                                                    else
                                                    {
                                                        if (ver < 19.5)
                                                        {
                                                            result = OfficeVer.OV2303;
                                                        }
                                                        else
                                                        {
                                                            if (ver < 20.5)
                                                            {
                                                                result = OfficeVer.OV2306;
                                                            }
                                                            else
                                                            {
                                                                result = OfficeVer.OV_Unknown;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts only the three product and level pairs that GetProductFromFeatureName produces;
        /// any other combination, including a known product with the other level, gives
        /// SKU_Invalid.
        /// </summary>
        internal static SKUActivated ProductAndLevelToSKU(ProdCode prod, LevCode lev)
        {
            SKUActivated result;

            if (prod == ProdCode.Prod_co_Opt_Prof && lev == LevCode.Lev_basic)
            {
                result = SKUActivated.SKU_co_Opt_Prof;
            }
            else
            {
                if (prod == ProdCode.Prod_cd_Par && lev == LevCode.Lev_basic)
                {
                    result = SKUActivated.SKU_cd_Par;
                }
                else
                {
                    if (prod == ProdCode.Prod_ce && lev == LevCode.Lev_pro)
                    {
                        result = SKUActivated.SKU_cd_Prime;
                    }
                    else
                    {
                        result = SKUActivated.SKU_Invalid;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inverse of ProductAndLevelToSKU for the three valid SKUs; every other input, SKU_Invalid
        /// included, writes Prod_unknown and Lev_unknown, so both outputs are always set.
        /// </summary>
        internal static unsafe void SKUToProductAndLevel(SKUActivated inSKU, ProdCode* outProd, LevCode* outLev)
        {
            switch (inSKU)
            {
                case SKUActivated.SKU_co_Opt_Prof:
                    {
                        *outProd = ProdCode.Prod_co_Opt_Prof;
                        *outLev = LevCode.Lev_basic;
                        break;
                    }

                case SKUActivated.SKU_cd_Par:
                    *outProd = ProdCode.Prod_cd_Par;
                    *outLev = LevCode.Lev_basic;
                    break;

                case SKUActivated.SKU_cd_Prime:
                    *outProd = ProdCode.Prod_ce;
                    *outLev = LevCode.Lev_pro;
                    break;

                default:
                    *outProd = ProdCode.Prod_unknown;
                    *outLev = LevCode.Lev_unknown;
                    break;
            }
        }

        /// <summary>
        /// Collapses related product codes onto one family code, for example Prod_cd_Par and
        /// Prod_cd_RuleValidation onto Prod_ce, and Prod_cd_Prime and Prod_co_Opt_Prof onto
        /// Prod_cx_IIE. Codes that form their own family map to themselves. The nine codes listed
        /// just before default, such as Prod_cx_IE, and any unlisted value give Prod_unknown.
        /// </summary>
        internal static ProdCode ProductCodeToProductFamilyCode(ProdCode prod)
        {
            ProdCode result;
            switch (prod)
            {
                case ProdCode.Prod_ce:
                case ProdCode.Prod_cd_RuleValidation:
                case ProdCode.Prod_cd_Par:
                    {
                        result = ProdCode.Prod_ce;
                        break;
                    }

                case ProdCode.Prod_cd:
                case ProdCode.Prod_co_PXA:
                    {
                        result = ProdCode.Prod_cd;
                        break;
                    }

                case ProdCode.Prod_co:
                case ProdCode.Prod_co_Cap:
                    {
                        result = ProdCode.Prod_co;
                        break;
                    }

                case ProdCode.Prod_co_Musik:
                    {
                        result = ProdCode.Prod_co_Musik;
                        break;
                    }

                case ProdCode.Prod_cx_IIE:
                case ProdCode.Prod_cd_Prime:
                case ProdCode.Prod_co_Opt_Prof:
                    {
                        result = ProdCode.Prod_cx_IIE;
                        break;
                    }

                case ProdCode.Prod_cx_IVE:
                    {
                        result = ProdCode.Prod_cx_IVE;
                        break;
                    }

                case ProdCode.Prod_cx_IVE_Upg:
                    {
                        result = ProdCode.Prod_cx_IVE_Upg;
                        break;
                    }

                case ProdCode.Prod_cx_IE_Upg:
                    {
                        result = ProdCode.Prod_cx_IE_Upg;
                        break;
                    }

                case ProdCode.Prod_cx_SE:
                    {
                        result = ProdCode.Prod_cx_SE;
                        break;
                    }

                case ProdCode.Prod_cx_SE_Upg:
                    {
                        result = ProdCode.Prod_cx_SE_Upg;
                        break;
                    }

                case ProdCode.Prod_cx_APP:
                    {
                        result = ProdCode.Prod_cx_APP;
                        break;
                    }

                case ProdCode.Prod_kx:
                    {
                        result = ProdCode.Prod_kx;
                        break;
                    }

                case ProdCode.Prod_kz:
                    {
                        result = ProdCode.Prod_kz;
                        break;
                    }

                case ProdCode.Prod_kz_Compact:
                    {
                        result = ProdCode.Prod_kz_Compact;
                        break;
                    }

                case ProdCode.Prod_kz_Meisterung:
                    {
                        result = ProdCode.Prod_kz_Meisterung;
                        break;
                    }

                case ProdCode.Prod_kc_Meisterung_comp:
                    {
                        result = ProdCode.Prod_kc_Meisterung_comp;
                        break;
                    }

                case ProdCode.Prod_kc:
                case ProdCode.Prod_kc_Leistung:
                    {
                        result = ProdCode.Prod_kc;
                        break;
                    }

                case ProdCode.Prod_kz_ClassicCompact:
                    {
                        result = ProdCode.Prod_kz_ClassicCompact;
                        break;
                    }

                case ProdCode.Prod_kx_App:
                    {
                        result = ProdCode.Prod_kx_App;
                        break;
                    }

                case ProdCode.Prod_cds:
                    {
                        result = ProdCode.Prod_cds;
                        break;
                    }

                case ProdCode.Prod_cx_Store:
                    {
                        result = ProdCode.Prod_cx_Store;
                        break;
                    }

                case ProdCode.Prod_h23:
                    {
                        result = ProdCode.Prod_h23;
                        break;
                    }

                case ProdCode.Prod_kz_Update:
                    {
                        result = ProdCode.Prod_kz_Update;
                        break;
                    }

                case ProdCode.Prod_kx_iPad_App:
                    {
                        result = ProdCode.Prod_kx_iPad_App;
                        break;
                    }

                case ProdCode.Prod_cx_DerStudent:
                    {
                        result = ProdCode.Prod_cx_DerStudent;
                        break;
                    }

                case ProdCode.Prod_ke_Einsteiger:
                    {
                        result = ProdCode.Prod_ke_Einsteiger;
                        break;
                    }

                case ProdCode.Prod_ko_pro:
                    {
                        result = ProdCode.Prod_ko_pro;
                        break;
                    }

                case ProdCode.Prod_cx_IE:
                case ProdCode.Prod_kx_Tab:
                case ProdCode.Prod_cx_DerStudent_App:
                case ProdCode.Prod_ke_Meister:
                case ProdCode.Prod_ke_Meister_nonLD:
                case ProdCode.Prod_kz_Tafelbild:
                case ProdCode.Prod_kz_Light:
                case ProdCode.Prod_kz_LD_Tafelbild:
                case ProdCode.Prod_kx_Aida:
                default:
                    result = ProdCode.Prod_unknown;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Allows 0.01 of slack above the parent version: 9.005 against 9.0 passes because 8.995
        /// &lt;= 9.0, while 9.02 fails because 9.01 &gt; 9.0. A parent whose stored form marks it
        /// as exact-match-only never validates anything here.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsValidatedBy(double verToBeChecked, double potentialParentVer)
        {
            return (verToBeChecked - 0.01) <= potentialParentVer && !IsExactMatchOnly_ParentVerStorageFormat(potentialParentVer);
        }

        /// <summary>
        /// Returns the list's first-element pointer, read from its first field.
        /// </summary>
        internal static unsafe ProgInfo.ValidProductAndLevel* FirstValidProduct(std.ga* d)
        {
            return *(ProgInfo.ValidProductAndLevel**)d;
        }

        /// <summary>
        /// Measures _Ptr with strlen and delegates to the overload that takes a length, so _Ptr
        /// must be a null-terminated string.
        /// </summary>
        internal static unsafe std.cw* Replace(std.cw* d, ulong _Off, ulong _N0, sbyte* _Ptr)
        {
            std.cw* result;

            result = Replace(d, _Off, _N0, _Ptr, strlen(_Ptr));
            return result;
        }

        internal static unsafe void* @new(ulong size, void* _Where, z.__clr_placement_new_t placement)
        {
            return _Where;
        }

        /// <summary>
        /// _difftime64 gives _Time1 minus _Time2 in seconds as a double, so the result is negative
        /// when _Time1 is earlier.
        /// </summary>
        internal static double DiffTime(long _Time1, long _Time2)
        {
            double result;
            result = _difftime64(_Time1, _Time2);
            return result;
        }

        /// <summary>
        /// _mktime64 reads *d as local time, may normalize its fields in place, and returns -1 when
        /// the time cannot be represented.
        /// </summary>
        internal static unsafe long MakeTime(tm* d)
        {
            long result;
            result = _mktime64(d);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool LicenseNotEquals(FNELicense* d, FNELicense* rhs)
        {
            return !LicenseEquals(d, rhs);
        }

        /// <summary>
        /// Prepares the Win32 critical section with a spin count of 4000, so a contended Enter
        /// spins for a while before waiting in the kernel. It must run before Enter or a locker
        /// uses the section.
        /// </summary>
        internal static unsafe cs.CriticalSection* InitCriticalSection(cs.CriticalSection* d)
        {
            InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)d, 4000u);
            return d;
        }

        /// <summary>
        /// Call only when no thread holds or waits on the section; it must be initialized again
        /// before any further use.
        /// </summary>
        internal static unsafe void DestroyCriticalSection(cs.CriticalSection* d)
        {
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*)d);
        }

        /// <summary>
        /// Blocks until the calling thread owns the section; the same thread may enter again and
        /// must call Leave once per Enter.
        /// </summary>
        internal static unsafe void Enter(cs.CriticalSection* d)
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)d);
        }

        internal static unsafe void Leave(cs.CriticalSection* d)
        {
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)d);
        }

        /// <summary>
        /// Scoped lock: the section pointer is saved in the locker's first field and then entered,
        /// so the locker owns one entry until ReleaseCriticalSectionLocker runs on the same thread.
        /// </summary>
        internal static unsafe cs.CriticalSectionLocker* InitCriticalSectionLocker(cs.CriticalSectionLocker* d, cs.CriticalSection* section)
        {
            *(cs.CriticalSection**)d = section;
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)section);
            return d;
        }

        /// <summary>
        /// Leaves the saved section once, skipping a locker whose pointer is null.
        /// </summary>
        internal static unsafe void ReleaseCriticalSectionLocker(cs.CriticalSectionLocker* d)
        {
            if (*(long*)d != 0L)
            {
                LeaveCriticalSection(*(_RTL_CRITICAL_SECTION**)d);
            }
        }

        /// <summary>
        /// Adds a copy of *_Val at the end by delegating to EmplaceBackLicense; any growth is
        /// handled there.
        /// </summary>
        internal static unsafe void PushBackLicense(std.gj* d, FNELicense* _Val)
        {
            EmplaceBackLicense(d, _Val);
        }

        internal static unsafe std.cw* AppendChar(std.cw* d, sbyte _Ch)
        {
            PushBackChar(d, _Ch);
            return d;
        }

        /// <summary>
        /// Intentionally a no-op; iterators into the range are not tracked.
        /// </summary>
        internal static unsafe void OrphanRange(std.gj* d, FNELicense* _First, FNELicense* _Last)
        {
        }

        /// <summary>
        /// The feature-name test used throughout this code; it defers entirely to Equal on the
        /// string and the C string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FeatureNameEQ(std.cw* _Left, sbyte* _Right)
        {
            return Equal(_Left, _Right);
        }

        internal static unsafe std.gj* AddressOf(std.gj* _Val)
        {
            return _Val;
        }

        internal static unsafe FNELicense* AddressOf(FNELicense* _Ptr)
        {
            return _Ptr;
        }

        /// <summary>
        /// Same as Construct: copy-constructs *source into _Ptr without using the allocator.
        /// </summary>
        internal static unsafe void ConstructCopy(std.ie* allocator, FNELicense* _Ptr, FNELicense* source)
        {
            CopyConstructLicense(_Ptr, source);
        }

        /// <summary>
        /// Intentionally a no-op; these allocators carry no state to move.
        /// </summary>
        internal static unsafe void PropagateOnMove(std.hx* d, std.hx* _Right)
        {
        }

        internal static unsafe void PropagateOnMove(std.ie* _Left, std.ie* _Right)
        {
        }

        /// <summary>
        /// Adds std.forward_iterator_tag to choose the overload that default-constructs each slot
        /// of [_First, _Last).
        /// </summary>
        internal static unsafe void DefaultConstructRange(std.gj* d, FNELicense* _First, FNELicense* _Last)
        {
            DefaultConstructRange(d, _First, _Last, default(std.forward_iterator_tag));
        }

        internal static unsafe FNELicense* UnwrapIterator(FNELicense** _It)
        {
            return *_It;
        }

        /// <summary>
        /// Copies [_First, _Last) into uninitialized storage at _Dest using the container as
        /// allocator, and returns the result of UninitializedCopy.
        /// </summary>
        internal static unsafe FNELicense* CopyLicenses(std.gj* d, FNELicense* _First, FNELicense* _Last, FNELicense* _Dest)
        {
            FNELicense* result;

            result = UninitializedCopy(_First, _Last, _Dest, (std.ie*)d);
            return result;
        }

        /// <summary>
        /// The tag only selects this overload; the end pointer from UninitializedCopy is discarded.
        /// </summary>
        internal static unsafe void CopyLicenses(std.gj* d, FNELicense* _First, FNELicense* _Last, FNELicense* _Dest, std.ei tag)
        {
            UninitializedCopy(_First, _Last, _Dest, (std.ie*)d);
        }

        /// <summary>
        /// The same count limit enforced by AllocateLicenses and LicenseByteCount; the allocator
        /// argument is not read.
        /// </summary>
        internal static unsafe ulong MaxLicenseCount(std.ie* allocator)
        {
            return 177372539170284150uL;
        }

        internal static unsafe void OrphanRange(FNELicense** _First, FNELicense** _Last)
        {
        }

        /// <summary>
        /// Moves the pointer by _Off whole 104-byte records: an _Off of -2 moves it back 208 bytes.
        /// No range check is made.
        /// </summary>
        internal static unsafe void AdvanceLicensePointer(FNELicense** _Where, long _Off)
        {
            *(long*)_Where = *(long*)_Where + _Off * 104L;
        }

        internal static unsafe FNELicense* UncheckedPointer(FNELicense* _Ptr)
        {
            return _Ptr;
        }

        /// <summary>
        /// Move-constructs *source into the uninitialized slot _Ptr; the allocator is not used.
        /// </summary>
        internal static unsafe void ConstructMove(std.ie* allocator, FNELicense* _Ptr, FNELicense* source)
        {
            MoveConstructLicense(_Ptr, source);
        }

        internal static unsafe void* @new(ulong size, void* _Where, u.__clr_placement_new_t placement)
        {
            return _Where;
        }

        /// <summary>
        /// Reports the static is_inside_office flag as it stands; nothing here computes it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsInsideOffice()
        {
            return is_inside_office;
        }

        /// <summary>
        /// Extracts the timebomb value from the activation code and passes it to GetTimebombStatus,
        /// returning that status unchanged.
        /// </summary>
        internal static unsafe int GetTimebombStatusFromActCode(std.cw* actcode)
        {
            int result;
            long v2;

            v2 = GetTimebombFromActCode(actcode);
            result = GetTimebombStatus(v2);
            return result;
        }

        /// <summary>
        /// Only clears the shared baCacheSet flag; cached data is not freed here, and BAIsCacheSet
        /// reads the flag back.
        /// </summary>
        internal static void BAResetCache()
        {
            baCacheSet = false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool BAIsCacheSet()
        {
            return baCacheSet;
        }

        /// <summary>
        /// SKU iterators compare by stored element address, like the FNELicense iterators.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IteratorNotEqual(std.pk* d, std.pk* _Right)
        {
            return *(long*)d != *(long*)_Right;
        }

        internal static unsafe SKU_FNELicense* Dereference(std.pk* d)
        {
            SKU_FNELicense* result;

            result = *(SKU_FNELicense**)d;
            return result;
        }

        /// <summary>
        /// Begin iterator for the SKU array: copies the first-element pointer from the container
        /// into result.
        /// </summary>
        internal static unsafe std.pm* SkuLicensesBegin(std.pl* d, std.pm* result)
        {
            *(SKU_FNELicense**)result = *(SKU_FNELicense**)d;
            return result;
        }

        /// <summary>
        /// Delegates all cleanup of elements and storage to TidySkuLicenses.
        /// </summary>
        internal static unsafe void DestroySkuLicenses(std.pl* d)
        {
            TidySkuLicenses(d);
        }

        internal static unsafe std.pm* InitIterator(std.pm* d, SKU_FNELicense* pointer, std._Container_base0* container)
        {
            *(SKU_FNELicense**)d = pointer;
            return d;
        }

        /// <summary>
        /// Frees the SKU buffer at the holder's first field when that address is non-null; the
        /// field itself is not cleared.
        /// </summary>
        internal static unsafe void ReleaseSkuLicenseBuffer(std.pn* d)
        {
            if (*(long*)d != 0L)
            {
                DeleteLicenseBuffer(*(void**)d);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IteratorEqual(std.pk* d, std.pk* _Right)
        {
            return *(long*)d == *(long*)_Right;
        }

        /// <summary>
        /// SKU_FNELicense records are 120 bytes, so one step adds 120, matching the 0x78 used when
        /// allocating.
        /// </summary>
        internal static unsafe std.pk* Increment(std.pk* d)
        {
            *(long*)d = *(long*)d + 120L;
            return d;
        }

        internal static unsafe std.pk* InitIterator(std.pk* d, SKU_FNELicense* pointer, std._Container_base0* container)
        {
            *(SKU_FNELicense**)d = pointer;
            return d;
        }

        /// <summary>
        /// Reinterprets the SKU container's address as its allocator, as the FNELicense helpers do.
        /// </summary>
        internal static unsafe std.po* GetSkuAllocator(std.pl* d)
        {
            std.po* result;

            result = (std.po*)d;
            return result;
        }

        internal static unsafe void OrphanRange(std.pl* d, SKU_FNELicense* _First, SKU_FNELicense* _Last)
        {
        }

        internal static unsafe std.hu* CopyProductAllocator(std.hu* d, std.hu* _Al)
        {
            std.hu* result;

            result = d;
            return result;
        }

        /// <summary>
        /// Intentionally a no-op; SKU iterators are not checked for compatibility.
        /// </summary>
        internal static unsafe void CheckIteratorCompat(std.pk* d, std.pk* _Right)
        {
        }

        internal static unsafe std.po* GetSkuAllocator(std.pp* d)
        {
            std.po* result;

            result = (std.po*)d;
            return result;
        }

        /// <summary>
        /// Runs the destructor of each SKU record in [_First, _Last) through DestroySkuElements;
        /// the storage is not freed.
        /// </summary>
        internal static unsafe void DestroyRange(std.pl* d, SKU_FNELicense* _First, SKU_FNELicense* _Last)
        {
            DestroySkuElements(_First, _Last, (std.po*)d);
        }

        /// <summary>
        /// Passes dfs the byte size of the block, _Count times 120, so _Count must be the count the
        /// block was allocated with.
        /// </summary>
        internal static unsafe void DeallocateSkuLicenses(std.po* allocator, SKU_FNELicense* _Ptr, ulong _Count)
        {
            dfs(_Ptr, _Count * 120uL);
        }

        internal static unsafe std.pq* Move(std.pq* _Arg)
        {
            return _Arg;
        }

        internal static unsafe SKU_FNELicense* Forward(SKU_FNELicense* _Arg)
        {
            return _Arg;
        }

        internal static unsafe SKU_FNELicense* Unfancy(SKU_FNELicense* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Copies [_First, _Last) of valid products to _Dest through dho, using the list's address
        /// as allocator.
        /// </summary>
        internal static unsafe ProgInfo.ValidProductAndLevel* CopyValidProducts(std.ga* d, ProgInfo.ValidProductAndLevel* _First, ProgInfo.ValidProductAndLevel* _Last, ProgInfo.ValidProductAndLevel* _Dest)
        {
            ProgInfo.ValidProductAndLevel* result;

            result = dho(_First, _Last, _Dest, (std.hu*)d);
            return result;
        }

        /// <summary>
        /// Copies SKU records into uninitialized storage at _Dest and returns the result of
        /// UninitializedCopy.
        /// </summary>
        internal static unsafe SKU_FNELicense* CopySkuLicenses(std.pl* d, SKU_FNELicense* _First, SKU_FNELicense* _Last, SKU_FNELicense* _Dest)
        {
            SKU_FNELicense* result;

            result = UninitializedCopy(_First, _Last, _Dest, (std.po*)d);
            return result;
        }

        /// <summary>
        /// Overflow guard for 120-byte records: 153722867280912930 times 120 is
        /// 18446744073709551600, still within a ulong, and larger counts go to cuc() first. Four
        /// records request 480 bytes.
        /// </summary>
        internal static unsafe SKU_FNELicense* AllocateSkuLicenses(std.po* d, ulong _Count)
        {
            SKU_FNELicense* result;

            if (_Count > 153722867280912930uL)
            {
                cuc();
            }
            result = (SKU_FNELicense*)AllocateBytes(_Count * 0x78uL);
            return result;
        }

        /// <summary>
        /// Nothing to set up; the allocator has no state.
        /// </summary>
        internal static unsafe std.po* InitSkuAllocator(std.po* d)
        {
            return d;
        }

        internal static unsafe std.po* SkuAllocatorOf(std.pl* d)
        {
            std.po* result;

            result = (std.po*)d;
            return result;
        }

        internal static unsafe void CopySkuLicenses(std.pl* d, SKU_FNELicense* _First, SKU_FNELicense* _Last, SKU_FNELicense* _Dest, std.ei tag)
        {
            UninitializedCopy(_First, _Last, _Dest, (std.po*)d);
        }

        /// <summary>
        /// The same limit that AllocateSkuLicenses and SkuLicenseByteCount enforce; the allocator
        /// is not read.
        /// </summary>
        internal static unsafe ulong MaxLicenseCount(std.po* allocator)
        {
            return 153722867280912930uL;
        }

        internal static unsafe std.po* SkuAllocatorOf(std.pp* d)
        {
            std.po* result;

            result = (std.po*)d;
            return result;
        }

        internal static unsafe std.hu* Forward(std.hu* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Destroys one record in place; the 0 flag is passed as is and the allocator is not used.
        /// </summary>
        internal static unsafe void DestroyInPlace(std.po* allocator, SKU_FNELicense* _Ptr)
        {
            DestroySkuLicense(_Ptr, 0u);
        }

        internal static unsafe SKU_FNELicense* Unwrap(SKU_FNELicense** _It)
        {
            return *_It;
        }

        /// <summary>
        /// Returns the byte size for _Count SKU records with the same guard as AllocateSkuLicenses,
        /// without allocating.
        /// </summary>
        internal static ulong SkuLicenseByteCount(ulong _Count)
        {
            if (_Count > 153722867280912930uL)
            {
                cuc();
            }
            return _Count * 0x78uL;
        }

        internal static unsafe SKU_FNELicense* AddressOf(SKU_FNELicense* _Ptr)
        {
            return _Ptr;
        }
    }
}
