using System.Runtime.InteropServices;

// The native types that Module1 works on, declared where a C++/CLI build puts them: the standard
// library's under std, the program's own at the top level. Sizes follow the 64-bit native layouts,
// since the code steps through memory by them. A type with no fields only tags an overload.

namespace std
{
    // std::string: the text sits in _Bx._Buf while _Myres is below 16, else at _Bx._Ptr. A zeroed
    // one is empty.
    internal struct cw
    {
        internal hq._Bxty _Bx;
        internal ulong _Mysize;
        internal ulong _Myres;
    }

    // std::wstring: the same layout, with room for 7 wide chars inline.
    internal struct fs
    {
        internal hs._Bxty _Bx;
        internal ulong _Mysize;
        internal ulong _Myres;
    }

    internal struct hq
    {
        [StructLayout(LayoutKind.Explicit, Size = 16)]
        internal unsafe struct _Bxty
        {
            [FieldOffset(0)]
            internal fixed sbyte _Buf[16];

            [FieldOffset(0)]
            internal sbyte* _Ptr;
        }
    }

    internal struct hs
    {
        [StructLayout(LayoutKind.Explicit, Size = 16)]
        internal unsafe struct _Bxty
        {
            [FieldOffset(0)]
            internal fixed char _Buf[8];

            [FieldOffset(0)]
            internal char* _Ptr;
        }
    }

    // vector<FNELicense>
    internal unsafe struct gj
    {
        internal FNELicense* _Myfirst;
        internal FNELicense* _Mylast;
        internal FNELicense* _Myend;
    }

    // vector<ProgInfo::ValidProductAndLevel>
    internal unsafe struct ga
    {
        internal ProgInfo.ValidProductAndLevel* _Myfirst;
        internal ProgInfo.ValidProductAndLevel* _Mylast;
        internal ProgInfo.ValidProductAndLevel* _Myend;
    }

    // vector<std::string>
    internal unsafe struct gh
    {
        internal cw* _Myfirst;
        internal cw* _Mylast;
        internal cw* _Myend;
    }

    // vector<SKU_FNELicense>
    internal unsafe struct pl
    {
        internal SKU_FNELicense* _Myfirst;
        internal SKU_FNELicense* _Mylast;
        internal SKU_FNELicense* _Myend;
    }

    // Iterators over a string, the licence lists and the SKU licence lists.
    internal unsafe struct gd { internal sbyte* _Ptr; }
    internal unsafe struct ge { internal sbyte* _Ptr; }
    internal unsafe struct mx { internal FNELicense* _Ptr; }
    internal unsafe struct no { internal FNELicense* _Ptr; }
    internal unsafe struct pk { internal SKU_FNELicense* _Ptr; }
    internal unsafe struct pm { internal SKU_FNELicense* _Ptr; }

    internal unsafe struct exception_ptr
    {
        internal void* _Data1;
        internal void* _Data2;
    }

    // Buffers held until they are released, and facet holders.
    internal unsafe struct nq { internal void* _Buffer; }
    internal unsafe struct pn { internal void* _Buffer; }
    internal unsafe struct ix { internal _Facet_base* _Ptr; }
    internal unsafe struct jb { internal _Facet_base* _Ptr; }

    // An output stream begins with its ios_base.
    internal struct gp
    {
        internal ios_base _Ios;
    }

    internal struct ios_base
    {
        internal int _Fmtfl;
    }

    // AdoptIterator copies the container's proxy pointer into the iterator.
    internal unsafe struct _Container_base12 { internal _Container_proxy* _Myproxy; }
    internal unsafe struct _Iterator_base12 { internal _Container_proxy* _Myproxy; }

    internal struct hx { }
    internal struct hw { }
    internal struct hu { }
    internal struct ie { }
    internal struct ib { }
    internal struct po { }
    internal struct hl { }
    internal struct hm { }
    internal struct ig { }
    internal struct im { }
    internal struct io { }
    internal struct pp { }
    internal struct np { }
    internal struct iz { }
    internal struct ha { }
    internal struct nm { }
    internal struct pq { }
    internal struct jc { }
    internal struct gb { }
    internal struct gf { }
    internal struct ei { }
    internal struct _Facet_base { }
    internal struct forward_iterator_tag { }
    internal struct _Zero_then_variadic_args_t { }
    internal struct _Container_base0 { }
    internal struct _Container_proxy { }
    internal struct _Iterator_base0 { }
    internal struct _Fake_allocator { }
    internal struct _Fake_proxy_ptr_impl { }
}

namespace ab { internal struct __clr_placement_new_t { } }
namespace af { internal struct __clr_placement_new_t { } }
namespace i { internal struct __clr_placement_new_t { } }
namespace y { internal struct __clr_placement_new_t { } }
namespace aa { internal struct __clr_placement_new_t { } }
namespace ad { internal struct __clr_placement_new_t { } }
namespace u { internal struct __clr_placement_new_t { } }
namespace z { internal struct __clr_placement_new_t { } }

namespace cs
{
    internal struct CriticalSection
    {
        internal _RTL_CRITICAL_SECTION _Section;
    }

    internal unsafe struct CriticalSectionLocker
    {
        internal CriticalSection* _Section;
    }
}

// A licence as the licence server hands it over: its feature name first (AsFeatureName relies on
// that), then its expiry time, 0 for a permanent licence.
[StructLayout(LayoutKind.Sequential, Size = 104)]
internal struct FNELicense
{
    internal std.cw featureName;
    internal long expiration;
}

[StructLayout(LayoutKind.Sequential, Size = 120)]
internal struct SKU_FNELicense
{
    internal FNELicense license;
    internal SKUActivated sku;
}

internal struct ProgInfo
{
    internal std.ga validProducts;

    internal struct ValidProductAndLevel
    {
        internal ProdCode ProdCode;
        internal LevCode LevCode;
    }
}

// A path split into its parts, after the flag that says whether missing parts default to the temp
// folder.
internal unsafe struct DosPath
{
    internal sbyte defaultToTempDir;
    internal sbyte* drive;
    internal sbyte* dir;
    internal sbyte* fname;
    internal sbyte* ext;

    internal enum DefaultBehaviorType
    {
        fDefaultToTempDir = 1
    }
}

// The Windows CRITICAL_SECTION: 40 bytes, of which only the lock handle is used here.
[StructLayout(LayoutKind.Explicit, Size = 40)]
internal struct _RTL_CRITICAL_SECTION
{
    [FieldOffset(24)]
    internal System.IntPtr LockSemaphore;
}

// The C runtime's struct tm.
internal struct tm
{
    internal int tm_sec;
    internal int tm_min;
    internal int tm_hour;
    internal int tm_mday;
    internal int tm_mon;
    internal int tm_year;
    internal int tm_wday;
    internal int tm_yday;
    internal int tm_isdst;
}

// The C runtime's FILE, only ever handled through a pointer.
internal struct _iobuf { }

internal struct UTF8StringBase
{
    internal std.cw bytes;
}

internal struct UTF8String
{
    internal UTF8StringBase @base;
}

internal struct ActivateCheck
{
    internal std.cw featureName;
}

internal struct ActivationRegEntry
{
    internal std.cw keyPath;
    internal std.cw valueName;
}

// The helper keeps the licences it read from the licence server.
internal struct FNEActivationHelperBase
{
    internal std.gj licenses;
}

internal struct FNEActivationHelperWin
{
    internal FNEActivationHelperBase @base;
}

internal enum OfficeVer
{
    OV_Unknown,
    OV35,
    OVXP,
    OVXP_SP1,
    OVXP_SP2,
    OV2003,
    OV2007,
    OV2010,
    OV2013,
    OV2016,
    OV2019,
    OV2102,
    OV2105,
    OV2108,
    OV2111,
    OV2114,
    OV2117,
    OV2120,
    OV2303,
    OV2306
}

internal enum ProdCode
{
    Prod_unknown,
    Prod_co_Opt_Prof,
    Prod_cd_Par,
    Prod_ce,
    Prod_cd_RuleValidation,
    Prod_cd,
    Prod_co_PXA,
    Prod_co,
    Prod_co_Cap,
    Prod_co_Musik,
    Prod_cx_IIE,
    Prod_cd_Prime,
    Prod_cx_IVE,
    Prod_cx_IVE_Upg,
    Prod_cx_IE_Upg,
    Prod_cx_SE,
    Prod_cx_SE_Upg,
    Prod_cx_APP,
    Prod_kx,
    Prod_kz,
    Prod_kz_Compact,
    Prod_kz_Meisterung,
    Prod_kc_Meisterung_comp,
    Prod_kc,
    Prod_kc_Leistung,
    Prod_kz_ClassicCompact,
    Prod_kx_App,
    Prod_cds,
    Prod_cx_Store,
    Prod_h23,
    Prod_kz_Update,
    Prod_kx_iPad_App,
    Prod_cx_DerStudent,
    Prod_ke_Einsteiger,
    Prod_ko_pro,
    Prod_cx_IE,
    Prod_kx_Tab,
    Prod_cx_DerStudent_App,
    Prod_ke_Meister,
    Prod_ke_Meister_nonLD,
    Prod_kz_Tafelbild,
    Prod_kz_Light,
    Prod_kz_LD_Tafelbild,
    Prod_kx_Aida
}

internal enum LevCode
{
    Lev_unknown,
    Lev_basic,
    Lev_pro
}

internal enum SKUActivated
{
    SKU_Invalid,
    SKU_co_Opt_Prof,
    SKU_cd_Par,
    SKU_cd_Prime
}

internal enum ActivationReturnValue
{
    NotActivated,
    Activated
}
