/*
 * Static helpers of a partial class, in two groups. Most are thin pointer routines that copy,
 * move, compare, measure, allocate and free raw memory through memcpy, memmove, memchr, memcmp,
 * strlen, wcslen and helpers such as dah, dby and dfs, usually returning the pointer they were
 * given so calls can chain. The rest are managed helpers for activation pages, topmost message
 * boxes, name splitting, registry lookups and pulling a tagged value out of text. Allocation runs
 * through AllocateBytes, which chooses dhj or @new by request size. GetWriteableRegistryBranch
 * caches its probe result in writeable_registry_tree, so only the first call with an unknown state
 * touches the registry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CSCombi20;
internal partial class Module1
{
	/// <summary>
	/// Placement form: ignores size and tag and returns _Where, so an object is built in storage
	/// the caller already owns and nothing is obtained here.
	/// </summary>
	internal static unsafe void* @new(ulong size, void* _Where, ab.__clr_placement_new_t placement)
	{
		return _Where;
	}

	internal static unsafe int CopyFile(sbyte* lpExistingFileName, sbyte* lpNewFileName, int bFailIfExists)
	{
		return CopyFileA(lpExistingFileName, lpNewFileName, bFailIfExists);
	}

	internal static unsafe void* @new(ulong _Size, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// _N counts 2-byte chars, so the byte count is _N * 2, e.g. 5 chars copy 10 bytes; memcpy
	/// expects the two ranges not to overlap.
	/// </summary>
	internal static unsafe char* wmemcpy(char* _S1, char* _S2, ulong _N)
	{
		return (char*)memcpy(_S1, _S2, _N * 2ul);
	}

	/// <summary>
	/// Same byte scaling as wmemcpy, but memmove copes with overlapping ranges.
	/// </summary>
	internal static unsafe char* wmemmove(char* _S1, char* _S2, ulong _N)
	{
		return (char*)memmove(_S1, _S2, _N * 2ul);
	}

	internal static long LongLongMax()
	{
		return long.MaxValue;
	}

	internal static unsafe void DestroyExceptionPtr(std.exception_ptr* self)
	{
		__ExceptionPtrDestroy(self);
	}

	/// <summary>
	/// Copies _Rhs into self through __ExceptionPtrCopy and returns self so assignments can chain.
	/// </summary>
	[SpecialName]
	internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* self, std.exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy(self, _Rhs);
		return self;
	}

	internal static unsafe void* NewBytes(ulong _Bytes)
	{
		return @new(_Bytes);
	}

	internal static ulong SizeOfLength(ulong _Len)
	{
		return _Len;
	}

	/// <summary>
	/// Empty body: no container bookkeeping is kept for this base.
	/// </summary>
	internal static unsafe void InitContainer(std._Container_base0* self)
	{
	}

	internal static unsafe void InitContainer(std._Container_base0* self, std._Fake_allocator* allocator)
	{
	}

	internal static unsafe void AdoptIterator(std._Iterator_base0* self, void* parent)
	{
	}

	/// <summary>
	/// Copies the first pointer-sized field of the parent into the first field of self; a null
	/// parent leaves that field null.
	/// </summary>
	internal static unsafe void AdoptIterator(std._Iterator_base12* self, std._Container_base12* _Parent)
	{
		if (_Parent != null)
		{
			*(std._Container_proxy**)self = *(std._Container_proxy**)_Parent;
		}
		else
		{
			*(std._Container_proxy**)self = null;
		}
	}

	internal static unsafe std._Fake_proxy_ptr_impl* InitFakeProxy(std._Fake_proxy_ptr_impl* self, std._Fake_allocator* allocator, std._Container_base0* container)
	{
		return self;
	}

	internal static unsafe void ReleaseFakeProxy(std._Fake_proxy_ptr_impl* self)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ActivationRegEntryNotEqual(ActivationRegEntry* self, ActivationRegEntry* rhs)
	{
		return !div(self, rhs);
	}

	internal static unsafe void DestroyActivationHelperWin(FNEActivationHelperWin* self)
	{
		dkt((FNEActivationHelperBase*)self);
	}

	[SpecialName]
	internal static unsafe std.gb* AssignEmptyObject(std.gb* self, std.gb* other)
	{
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsUrlAllowed(string url, [MarshalAs(UnmanagedType.U1)] bool initial)
	{
		return true;
	}

	internal static unsafe void DestroyProgInfo(ProgInfo* self)
	{
		dbj((std.ga*)self);
	}

	internal static unsafe void DestroyUTF8String(UTF8String* self)
	{
		eke((UTF8StringBase*)self);
	}

	/// <summary>
	/// Returns false as soon as cxw yields anything but -1. With -1 it returns true when
	/// tryToActivate is false, otherwise the inverse of cxj; e.g. cxw -1, tryToActivate true, cxj
	/// true gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckActivationFailed(ActivateCheck* self, [MarshalAs(UnmanagedType.U1)] bool showWarning, [MarshalAs(UnmanagedType.U1)] bool tryToActivate)
	{
		if (cxw(self, showWarning) != -1)
		{
			return false;
		}
		if (!tryToActivate)
		{
			return true;
		}
		return !cxj(self);
	}

	/// <summary>
	/// The static flag aai picks between cxz and cxy; nothing else is consulted.
	/// </summary>
	internal static unsafe ActivationReturnValue RunActivationCheck(ActivateCheck* self)
	{
		if (aai)
		{
			return cxz(self);
		}
		return cxy(self);
	}

	/// <summary>
	/// Reads the pointer stored at the start of self.
	/// </summary>
	internal static unsafe sbyte* IteratorPointer(std.gd* self)
	{
		return *(sbyte**)self;
	}

	internal static unsafe sbyte* IteratorPointer(std.ge* self)
	{
		return *(sbyte**)self;
	}

	/// <summary>
	/// Reads the base pointer at self and steps _Pos elements of 32 bytes, e.g. _Pos 3 lands 96
	/// bytes past the start; _Pos is not range-checked.
	/// </summary>
	internal static unsafe std.cw* StringVectorAt(std.gh* self, ulong _Pos)
	{
		return (std.cw*)(*(byte**)self + _Pos * 32ul);
	}

	internal static unsafe std.cw* StringVectorBegin(std.gh* self)
	{
		return *(std.cw**)self;
	}

	internal static unsafe void DestroyVector(std.gh* self)
	{
		dbf(self);
	}

	internal static unsafe void DestroyVector(std.gj* self)
	{
		dbg(self);
	}

	internal static unsafe void PushBackProductLevel(std.ga* self, ProgInfo.ValidProductAndLevel* _Val)
	{
		czs(self, _Val);
	}

	internal static unsafe void DestroyVector(std.ga* self)
	{
		dbj(self);
	}

	internal static unsafe std.fs* AddAssignWideChar(std.fs* self, [MarshalAs(UnmanagedType.U2)] char _Ch)
	{
		dbn(self, _Ch);
		return self;
	}

	/// <summary>
	/// Measures the null-terminated _Ptr with strlen, then passes pointer and length to dah, so
	/// _Ptr must be terminated.
	/// </summary>
	internal static unsafe std.cw* AppendCString(std.cw* self, sbyte* _Ptr)
	{
		ulong length = strlen(_Ptr);
		return dah(self, _Ptr, length);
	}

	internal static unsafe std.cw* AddAssignCString(std.cw* self, sbyte* _Ptr)
	{
		ulong length = strlen(_Ptr);
		return dah(self, _Ptr, length);
	}

	/// <summary>
	/// Like AppendCString, but the measured text goes to dby instead of dah.
	/// </summary>
	internal static unsafe std.cw* AssignOperatorCString(std.cw* self, sbyte* _Ptr)
	{
		ulong length = strlen(_Ptr);
		return dby(self, _Ptr, length);
	}

	internal static unsafe void DestroyAllocatorHolder(std.hl* self)
	{
	}

	/// <summary>
	/// Stores pointer in the first field of self; container is not used.
	/// </summary>
	internal static unsafe std.gd* InitConstIterator(std.gd* self, sbyte* pointer, std._Container_base0* container)
	{
		*(sbyte**)self = pointer;
		return self;
	}

	internal static unsafe void DestroyAllocatorHolder(std.hm* self)
	{
	}

	internal static unsafe void DestroyStringValue(std.hq* self)
	{
	}

	internal static unsafe void DestroyStringValue(std.hs* self)
	{
	}

	internal static unsafe sbyte* Unfancy(sbyte* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// The offset is in bytes because the stored pointer is sbyte*, e.g. a pointer at 100 with _Off
	/// 3 becomes 97.
	/// </summary>
	internal static unsafe std.gd* IteratorSubtract(std.gd* self, long _Off)
	{
		*(sbyte**)self -= _Off;
		return self;
	}

	internal static unsafe std.ge* IteratorSubtract(std.ge* self, long _Off)
	{
		*(sbyte**)self -= _Off;
		return self;
	}

	internal static unsafe std.ge* InitIterator(std.ge* self, sbyte* _Parg, std._Container_base0* _Pstring)
	{
		*(sbyte**)self = _Parg;
		return self;
	}

	internal static unsafe std.hu* GetAllocator(std.ga* self)
	{
		return (std.hu*)self;
	}

	internal static unsafe void OrphanRange(std.ga* self, ProgInfo.ValidProductAndLevel* _First, ProgInfo.ValidProductAndLevel* _Last)
	{
	}

	internal static unsafe std.hw* GetAllocator(std.fs* self)
	{
		return (std.hw*)self;
	}

	internal static unsafe std.fs* AppendWideCString(std.fs* self, char* _Ptr)
	{
		ulong length = wcslen(_Ptr);
		return dbp(self, _Ptr, length);
	}

	internal static unsafe void DestroyBuffer(std.hq._Bxty* self)
	{
	}

	internal static unsafe std.hx* GetAllocator(std.cw* self)
	{
		return (std.hx*)self;
	}

	internal static unsafe std.hx* GetAllocatorConst(std.cw* self)
	{
		return (std.hx*)self;
	}

	internal static unsafe std.hx* SelectAllocator(std.cw* self, std.hx* allocator)
	{
		return allocator;
	}

	internal static unsafe std.cw* AssignCString(std.cw* self, sbyte* _Ptr)
	{
		ulong length = strlen(_Ptr);
		return dby(self, _Ptr, length);
	}

	internal static unsafe void DestroyBuffer(std.hs._Bxty* self)
	{
	}

	internal static unsafe std.hx* CopyAllocator(std.hx* self, std.hx* _Al)
	{
		return self;
	}

	/// <summary>
	/// Routes through AllocateBytes, so a zero count yields null and counts of 4096 or more go to
	/// dhj.
	/// </summary>
	internal static unsafe sbyte* Allocate(std.hx* self, ulong _Count)
	{
		return (sbyte*)AllocateBytes(_Count);
	}

	/// <summary>
	/// On equal values _Left is returned, e.g. 5 and 5 give _Left.
	/// </summary>
	internal static unsafe ulong* MaxOf(ulong* _Left, ulong* _Right)
	{
		if (*_Left < *_Right)
		{
			return _Right;
		}
		return _Left;
	}

	/// <summary>
	/// Chars are one byte here, so the count reaches dfs unchanged. The other Deallocate overloads
	/// scale by 32, 104, 8 or 2 bytes per element.
	/// </summary>
	internal static unsafe void Deallocate(std.hx* self, sbyte* _Ptr, ulong _Count)
	{
		dfs(_Ptr, _Count);
	}

	internal static int EofValue()
	{
		return -1;
	}

	/// <summary>
	/// Maps the end-of-file value -1 to 0 and passes every other value through.
	/// </summary>
	internal static unsafe int NotEof(int* _Meta)
	{
		if (*_Meta != -1)
		{
			return *_Meta;
		}
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualIntType(int* _Left, int* _Right)
	{
		return *_Left == *_Right;
	}

	/// <summary>
	/// Casting through byte widens to 0..255, so a char of -1 becomes 255 and cannot be mistaken
	/// for EofValue's -1.
	/// </summary>
	internal static unsafe int ToIntType(sbyte* _Ch)
	{
		return (byte)(*_Ch);
	}

	/// <summary>
	/// Keeps only the low 8 bits, e.g. 255 becomes -1.
	/// </summary>
	internal static unsafe sbyte ToCharType(int* _Meta)
	{
		return (sbyte)(*_Meta);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualChar(sbyte* _Left, sbyte* _Right)
	{
		return *_Left == *_Right;
	}

	internal static unsafe sbyte* CopyChars(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		return (sbyte*)memcpy(_First1, _First2, _Count);
	}

	internal static unsafe ulong CharLength(sbyte* _First)
	{
		return strlen(_First);
	}

	internal static unsafe char* CopyWideChars(char* _First1, char* _First2, ulong _Count)
	{
		return (char*)memcpy(_First1, _First2, _Count * 2ul);
	}

	internal static unsafe std.ge* IteratorAdd(std.ge* self, long _Off)
	{
		*(sbyte**)self += _Off;
		return self;
	}

	/// <summary>
	/// Each input bit is tested on its own. Clear 1 adds 4, clear 2 adds 2, set 8 adds 8, set 4
	/// adds 16. E.g. _Mode 3 gives 0, _Mode 0 gives 6, and _Mode 12 gives 4+2+8+16 = 30.
	/// </summary>
	internal static int TranslateOpenMode(int _Mode)
	{
		int flags = 0;
		if ((_Mode & 1) == 0)
		{
			flags |= 4;
		}
		if ((_Mode & 2) == 0)
		{
			flags |= 2;
		}
		if ((_Mode & 8) != 0)
		{
			flags |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			flags |= 16;
		}
		return flags;
	}

	internal static unsafe std.ib* GetAllocator(std.gh* self)
	{
		return (std.ib*)self;
	}

	/// <summary>
	/// Hands the range to dft with self reinterpreted as the std.ib pointer.
	/// </summary>
	internal static unsafe void DestroyRange(std.gh* self, std.cw* _First, std.cw* _Last)
	{
		dft(_First, _Last, (std.ib*)self);
	}

	internal static unsafe void Deallocate(std.ib* self, std.cw* _Ptr, ulong _Count)
	{
		dfs(_Ptr, _Count * 32ul);
	}

	internal static unsafe std.ie* GetAllocator(std.gj* self)
	{
		return (std.ie*)self;
	}

	internal static unsafe void DestroyRange(std.gj* self, FNELicense* _First, FNELicense* _Last)
	{
		dfu(_First, _Last, (std.ie*)self);
	}

	internal static unsafe void Deallocate(std.ie* self, FNELicense* _Ptr, ulong _Count)
	{
		dfs(_Ptr, _Count * 104ul);
	}

	internal static unsafe std.hu* GetAllocator(std.ig* self)
	{
		return (std.hu*)self;
	}

	internal static unsafe void DestroyRange(std.ga* self, ProgInfo.ValidProductAndLevel* _First, ProgInfo.ValidProductAndLevel* _Last)
	{
		DestroyProductLevels(_First, _Last, (std.hu*)self);
	}

	internal static unsafe void Deallocate(std.hu* self, ProgInfo.ValidProductAndLevel* _Ptr, ulong _Count)
	{
		dfs(_Ptr, _Count * 8ul);
	}

	internal static unsafe std.hw* GetAllocator(std.hl* self)
	{
		return (std.hw*)self;
	}

	/// <summary>
	/// Bitwise copy of the first 32 bytes of _Right onto self; nothing in _Right is changed or
	/// released.
	/// </summary>
	internal static unsafe void CopyRaw(std.fs* self, std.fs* _Right)
	{
		memcpy(self, _Right, 32ul);
	}

	internal static unsafe void Deallocate(std.hw* self, char* _Ptr, ulong _Count)
	{
		dfs(_Ptr, _Count * 2ul);
	}

	internal static unsafe std.hx* GetAllocator(std.hm* self)
	{
		return (std.hx*)self;
	}

	internal static unsafe std.hx* GetAllocatorConst(std.hm* self)
	{
		return (std.hx*)self;
	}

	internal static unsafe void CopyRaw(std.cw* self, std.cw* _Right)
	{
		memcpy(self, _Right, 32ul);
	}

	internal static unsafe std.hx* GetAllocator(std.hx* self)
	{
		return self;
	}

	internal static unsafe void AssignChar(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal static unsafe sbyte* MoveChars(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		return (sbyte*)memmove(_First1, _First2, _Count);
	}

	internal static unsafe void AssignWideChar(char* _Left, char* _Right)
	{
		*_Left = *_Right;
	}

	internal static unsafe char* MoveWideChars(char* _First1, char* _First2, ulong _Count)
	{
		return (char*)memmove(_First1, _First2, _Count * 2ul);
	}

	internal static unsafe ulong WideCharLength(char* _First)
	{
		return wcslen(_First);
	}

	internal static unsafe std.ib* GetAllocator(std.im* self)
	{
		return (std.ib*)self;
	}

	internal static unsafe std.ie* GetAllocator(std.io* self)
	{
		return (std.ie*)self;
	}

	internal static unsafe ulong MaxSize(std.hx* allocator)
	{
		return ulong.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(std.cw* _Left, std.cw* _Right)
	{
		return !Equal(_Left, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Equal(std.cw* _Left, std.cw* _Right)
	{
		// Comparison is done entirely by dgp; NotEqual above just negates this.
		return dgp(_Left, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Equal(std.cw* _Left, sbyte* _Right)
	{
		return dgp(_Left, _Right);
	}

	internal static unsafe sbyte** MaxOf(sbyte** _Left, sbyte** _Right)
	{
		if (*_Left < *_Right)
		{
			return _Right;
		}
		return _Left;
	}

	internal static unsafe sbyte* AddressOf(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.gf* Unfancy(std.gf* _Val)
	{
		return _Val;
	}

	internal static unsafe ProgInfo.ValidProductAndLevel* Unfancy(ProgInfo.ValidProductAndLevel* _Arg)
	{
		return _Arg;
	}

	internal static unsafe ProgInfo.ValidProductAndLevel* AddressOf(ProgInfo.ValidProductAndLevel* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.cw* Unfancy(std.cw* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns _Left on a tie, matching MaxOf's tie rule.
	/// </summary>
	internal static unsafe ulong* MinOf(ulong* _Left, ulong* _Right)
	{
		if (*_Right < *_Left)
		{
			return _Right;
		}
		return _Left;
	}

	internal static unsafe std.hw* Unfancy(std.hw* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte* Forward(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.hs* Unfancy(std.hs* _Val)
	{
		return _Val;
	}

	internal static unsafe sbyte* Move(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.hs* AddressOf(std.hs* _Val)
	{
		return _Val;
	}

	internal static unsafe std.cw* AddressOf(std.cw* _Val)
	{
		return _Val;
	}

	internal static unsafe std.cw* Forward(std.cw* _Val)
	{
		return _Val;
	}

	internal static unsafe std.hx* Unfancy(std.hx* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte* ToPointer(sbyte* _Val)
	{
		return _Val;
	}

	internal static unsafe void DestroyPointer(char** _Obj)
	{
	}

	internal static unsafe char* Unfancy(char* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void DestroyPointer(sbyte** _Obj)
	{
	}

	internal static unsafe void PropagateAllocatorOnCopy(std.hx* _Left, std.hx* _Right)
	{
	}

	internal static unsafe void AssignPointer(sbyte** _Obj, sbyte** source)
	{
		*_Obj = *source;
	}

	internal static unsafe void PropagateAllocatorOnSwap(std.hx* _Left, std.hx* _Right)
	{
	}

	internal static ulong CountOfBytes(ulong _Count)
	{
		return _Count;
	}

	internal static unsafe void* AllocateBytes(ulong _Bytes)
	{
		if (_Bytes >= 4096ul)
		{
			return dhj(_Bytes);
		}
		if (_Bytes != 0ul)
		{
			return @new(_Bytes);
		}
		return null;
	}

	internal static unsafe void DestroyProductLevels(ProgInfo.ValidProductAndLevel* _First, ProgInfo.ValidProductAndLevel* _Last, std.hu* _Al)
	{
	}

	internal static unsafe std.hq* Unfancy(std.hq* _Val)
	{
		return _Val;
	}

	internal static unsafe std.hq* AddressOf(std.hq* _Val)
	{
		return _Val;
	}

	internal static unsafe std.ie* GetAllocator(std.ie* self)
	{
		return self;
	}

	internal static unsafe ProgInfo.ValidProductAndLevel* UninitializedMove(std.ga* self, ProgInfo.ValidProductAndLevel* _First, ProgInfo.ValidProductAndLevel* _Last, ProgInfo.ValidProductAndLevel* _Dest)
	{
		// Delegates the whole move to dho and returns its result, presumably the destination end.
		return dho(_First, _Last, _Dest, (std.hu*)self);
	}

	internal static unsafe ProgInfo.ValidProductAndLevel* Allocate(std.hu* self, ulong _Count)
	{
		// 2305843009213693951 is 2^61 - 1, the largest count whose product with 8 still fits in a
		// ulong, so larger counts call cuc before the multiply.
		if (_Count > 2305843009213693951ul)
		{
			cuc();
		}
		return (ProgInfo.ValidProductAndLevel*)AllocateBytes(_Count * 8ul);
	}

	internal static unsafe std.hu* GetAllocator(std.hu* self)
	{
		return self;
	}

	internal static unsafe char* Allocate(std.hw* self, ulong _Count)
	{
		// 9223372036854775807 is 2^63 - 1, the largest count that can be doubled without wrapping;
		// larger counts call cuc first.
		if (_Count > 9223372036854775807ul)
		{
			cuc();
		}
		return (char*)AllocateBytes(_Count * 2ul);
	}

	internal static unsafe std.hw* GetAllocator(std.hw* self)
	{
		return self;
	}

	internal static unsafe std.cw* InsertCString(std.cw* self, ulong _Off, sbyte* _Ptr)
	{
		ulong length = strlen(_Ptr);
		return dgr(self, _Off, _Ptr, length);
	}

	/// <summary>
	/// memchr scans _Count bytes for *_Ch and returns null when it is absent, so embedded zero
	/// bytes do not stop the search.
	/// </summary>
	internal static unsafe sbyte* FindChar(sbyte* _First, ulong _Count, sbyte* _Ch)
	{
		return (sbyte*)memchr(_First, *_Ch, _Count);
	}

	internal static unsafe int CompareChars(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		return memcmp(_First1, _First2, _Count);
	}

	internal static unsafe std.hu* GetAllocatorConst(std.ga* self)
	{
		return (std.hu*)self;
	}

	internal static unsafe void UninitializedCopy(std.ga* self, ProgInfo.ValidProductAndLevel* _First, ProgInfo.ValidProductAndLevel* _Last, ProgInfo.ValidProductAndLevel* _Dest, std.ei tag)
	{
		dho(_First, _Last, _Dest, (std.hu*)self);
	}

	internal static unsafe ulong MaxSize(std.hu* allocator)
	{
		// Same limit Allocate(std.hu*) checks, keeping size queries and allocation consistent.
		return 2305843009213693951ul;
	}

	internal static unsafe std.hw* GetAllocatorConst(std.fs* self)
	{
		return (std.hw*)self;
	}

	internal static unsafe std.hq._Bxty* GetBuffer(std.hq._Bxty* self)
	{
		return self;
	}

	internal static unsafe ulong MaxSize(std.hw* allocator)
	{
		// Same limit Allocate(std.hw*) checks.
		return 9223372036854775807ul;
	}

	internal static unsafe std.hs._Bxty* GetBuffer(std.hs._Bxty* self)
	{
		return self;
	}

	internal static unsafe std.hu* GetAllocatorConst(std.ig* self)
	{
		return (std.hu*)self;
	}

	internal static unsafe std.hw* GetAllocatorConst(std.hl* self)
	{
		return (std.hw*)self;
	}

	internal static unsafe std.hw* Forward(std.hw* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.hx* Forward(std.hx* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignPointer(char** _Obj, char** source)
	{
		*_Obj = *source;
	}

	internal static unsafe sbyte** Unfancy(sbyte** _Val)
	{
		return _Val;
	}

	internal static unsafe sbyte** AddressOf(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.hx* Move(std.hx* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.cw* Move(std.cw* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe FNELicense* Unfancy(FNELicense* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe ProgInfo.ValidProductAndLevel* IteratorValue(ProgInfo.ValidProductAndLevel** _It)
	{
		return *_It;
	}

	/// <summary>
	/// Same bound and scaling as Allocate(std.hu*), but returns the byte count without allocating.
	/// </summary>
	internal static ulong ProductLevelBytes(ulong _Count)
	{
		if (_Count > 2305843009213693951ul)
		{
			cuc();
		}
		return _Count * 8ul;
	}

	internal static ulong WideCharBytes(ulong _Count)
	{
		if (_Count > 9223372036854775807ul)
		{
			cuc();
		}
		return _Count * 2ul;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualChars(sbyte* _Left, ulong _Left_size, sbyte* _Right, ulong _Right_size)
	{
		// Sizes are compared first so memcmp runs only on equal lengths; two zero-length inputs
		// compare equal without reading memory.
		return _Left_size == _Right_size && memcmp(_Left, _Right, _Left_size) == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocatorsEqual(std.hx* _Lhs, std.hx* _Rhs)
	{
		return true;
	}

	internal static unsafe char** Unfancy(char** _Val)
	{
		return _Val;
	}

	internal static unsafe char** AddressOf(char** _Arg)
	{
		return _Arg;
	}

	internal static unsafe ProgInfo.ValidProductAndLevel* Forward(ProgInfo.ValidProductAndLevel* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.hx* AddressOf(std.hx* _Arg)
	{
		return _Arg;
	}

	internal static unsafe ProgInfo.ValidProductAndLevel* Move(ProgInfo.ValidProductAndLevel* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void* @new(ulong size, void* _Where, af.__clr_placement_new_t placement)
	{
		return _Where;
	}

	internal static unsafe void* @new(ulong size, void* _Where, i.__clr_placement_new_t placement)
	{
		return _Where;
	}

	internal static void CreateAndShowActivationHTMLPage(string filename, string name, string version, string serial, string company, string email, string actcode)
	{
		string faxActivation;
		string emailActivation;
		string mergedFilename;
		// Empty strings fill the two slots that the final call fills with the generated page
		// names.
		faxActivation = CreateModifiedActivationHTMLPage("registerproductfax.html", name, version, serial, company, email, "", "", actcode);

		// Each page is built before the next one; an empty or null result ends the method quietly
		// and nothing is shown.
		if (string.IsNullOrEmpty(faxActivation))
		{
			return;
		}

		emailActivation = CreateModifiedActivationHTMLPage("registerproductemail.html", name, version, serial, company, email, "", "", actcode);
		if (string.IsNullOrEmpty(emailActivation))
		{
			return;
		}

		// Only the bare file names of the fax and email pages go into the final page, not their
		// full paths.
		mergedFilename = CreateModifiedActivationHTMLPage(filename, name, version, serial, company, email, Path.GetFileName(faxActivation), Path.GetFileName(emailActivation), actcode);
		if (string.IsNullOrEmpty(mergedFilename))
		{
			return;
		}

		ShowWebPage(mergedFilename, false);
	}

	internal static DialogResult MyMessageBox(string s1, string s2, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		Form dummyForm;
		// A throwaway topmost owner form makes the message box open above other windows.
		dummyForm = new Form();

		dummyForm.TopMost = true;


		DialogResult result = MessageBox.Show(dummyForm, s1, s2, buttons, icon, defaultButton);
		// the owner form only exists for TopMost; release its window once the box is closed
		dummyForm.Dispose();
		return result;
	}

	internal static void NameSplit(string name, ref string fname, ref string lname)
	{
		string trimmed;
		// Trimming first means the last space is an inner one, and a null name throws here.
		trimmed = name.Trim();
		int breakpos = trimmed.LastIndexOf(' ');
		// E.g. "Mary Ann Smith" gives fname "Mary Ann" and lname "Smith". A name with no space
		// gives breakpos -1, so fname is empty and lname is the whole trimmed name.
		if (breakpos > 0)
		{
			fname = trimmed.Substring(0, breakpos);
		}
		else
		{
			fname = "";
		}
		lname = trimmed.Substring(breakpos + 1);
	}

	internal static RegistryKey GetWriteableRegistryBranch()
	{
		// State 0 means not probed yet, 1 local machine, 2 current user, 3 neither. Any value
		// outside 1 to 3 falls to default and probes again.
		switch (writeable_registry_tree)
		{
			case 1:
				return Registry.LocalMachine;
			case 2:
				return Registry.CurrentUser;
			case 3:
				return null;
			case 0:
			default:
				if (CheckForWriteableKey(Registry.LocalMachine))
				{
					writeable_registry_tree = 1;
					return Registry.LocalMachine;
				}
				if (CheckForWriteableKey(Registry.CurrentUser))
				{
					writeable_registry_tree = 2;
					return Registry.CurrentUser;
				}
				// Remembering the failure stops later calls from probing again; they just get
				// null.
				writeable_registry_tree = 3;
				return null;
		}
	}

	/// <summary>
	/// With hkcu_first, current user is tried and then local machine, whose result is returned even
	/// if null. Without it, local machine is tried and then current user. OpenSubKey(string) opens
	/// read-only.
	/// </summary>
	internal static RegistryKey OpenSubkeyIfDataExists(string pathname, [MarshalAs(UnmanagedType.U1)] bool hkcu_first)
	{
		RegistryKey hkcu_key;
		RegistryKey hklm_key;
		if (hkcu_first)
		{
			hkcu_key = Registry.CurrentUser.OpenSubKey(pathname);
			if (hkcu_key != null)
			{
				return hkcu_key;
			}
		}
		hklm_key = Registry.LocalMachine.OpenSubKey(pathname);
		if ((hklm_key != null) || hkcu_first)
		{
			return hklm_key;
		}
		return Registry.CurrentUser.OpenSubKey(pathname);
	}

	internal static RegistryKey OpenSubkeyReadonly(string pathname)
	{
		string parsePathname;
		RegistryKey parentKey;
		parsePathname = pathname;
		// Both prefixes are 5 characters, e.g. "HKCU\\Software\\X" opens "Software\\X" under
		// current user. A path with no prefix is opened whole under local machine.
		if (parsePathname.StartsWith("HKLM\\"))
		{
			parentKey = Registry.LocalMachine;
			parsePathname = parsePathname.Substring(5);
		}
		else if (parsePathname.StartsWith("HKCU\\"))
		{
			parentKey = Registry.CurrentUser;
			parsePathname = parsePathname.Substring(5);
		}
		else
		{
			parentKey = Registry.LocalMachine;
		}
		return parentKey == null ? null : parentKey.OpenSubKey(parsePathname);
	}

	internal static long GetFNECallHomeTime(OfficeVer ver)
	{
		RegistryKey regKey;
		long fneCallHomeTime;
		regKey = null;

		regKey = OpenFNECallHomeSecurityKey(ver);
		if (regKey == null)
		{
			return -1;
		}

		// The key is closed only after the value is read; GetTimeFromOpenKey gets the key still
		// open.
		fneCallHomeTime = GetTimeFromOpenKey(regKey, "FNECallHome", true);
		regKey.Close();

		// Both -1 and 1 are reported as -1, so callers see a single no-value result.
		if ((fneCallHomeTime == -1) || (fneCallHomeTime == 1))
		{
			return -1;
		}

		return fneCallHomeTime;
	}

	internal static void GetCCNode(Dictionary<string, string> response, string keyword, string value)
	{
		// Only the first opening and the first closing tag are used; a missing tag leaves response
		// unchanged.
		int begin = value.IndexOf("<" + keyword + ">");
		if (begin != -1)
		{
			int end = value.IndexOf("</" + keyword + ">");
			if (end != -1)
			{
				// Moves begin past "<keyword>", e.g. keyword "id" at index 0 becomes 4, so "<id>
				// 42 </id>" yields "42" after trimming.
				begin += keyword.Length + 2;
				// Removing first lets a repeated keyword replace its old value; Dictionary.Add
				// would throw on an existing key.
				response.Remove(keyword);
				response.Add(keyword, value.Substring(begin, end - begin).Trim());
			}
		}
	}
}
