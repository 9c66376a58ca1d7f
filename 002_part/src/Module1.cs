using System;

internal partial class Module1
{
    /// <summary>
    /// Advances a list position. The current node's first word is its next link, which becomes the
    /// new position. The element starts 8 bytes into the node. A null next link leaves the position
    /// at null, which ends the walk.
    /// </summary>
    internal unsafe static uint* CList_GetNext(bcu* a, __POSITION** rPosition)
    {
        var CNode = (bcu.CNode*)*(int*)rPosition;
        *(int*)rPosition = *(int*)CNode;
        return (uint*)((nint)CNode + 8);
    }

    /// <summary>
    /// Destroys every element of the list block, then frees the block itself.
    /// </summary>
    internal unsafe static void QList_Dealloc(mr* a, QListData.Data* d)
    {
        // The word at offset 8 is the begin index and the word at offset 12 is the end index.
        // Element slots are 4 bytes wide and start at offset 16. For example, begin 2 and end 5
        // destroy the slots at offsets 24, 28 and 32.
        QList_NodeDestruct(a, (mr.Node*)(((nint)(*(int*)((nint)d + 8)) * 4) + (nint)d + 16), (mr.Node*)(((nint)(*(int*)((nint)d + 12)) * 4) + (nint)d + 16));
        // The block is freed only after the elements are destroyed, because the elements live
        // inside it.
        QListData_Dispose(d);
    }
    
    /// <summary>
    /// Copies a map subtree into `d` by recursion, so stack depth grows with tree height. The key
    /// is at offset 12, the value at offset 16, the left child at offset 4 and the right child at
    /// offset 8.
    /// </summary>
    internal unsafe static ayc* QMapNode_Copy(ayc* a, awi* d)
    {
        ayc* copy = QMapData_CreateNode(d, (QString*)((nint)a + 12), (QVariant*)((nint)a + 16), 0, false);
        QMapNodeBase_SetColor((QMapNodeBase*)copy, QMapNodeBase_Color((QMapNodeBase*)a));
        int left = *(int*)((nint)a + 4);
        if ((uint)left != 0u)
        {
            ayc* leftCopy = QMapNode_Copy((ayc*)((uint)left), d);
            *(int*)((nint)copy + 4) = (int)leftCopy;
            // Each copied child is linked back to its new parent, never to the parent in the
            // source tree.
            QMapNodeBase_SetParent((QMapNodeBase*)leftCopy, (QMapNodeBase*)copy);
        }
        else
        {
            *(int*)((nint)copy + 4) = 0;
        }

        int right = *(int*)((nint)a + 8);
        if ((uint)right != 0u)
        {
            ayc* rightCopy = QMapNode_Copy((ayc*)((uint)right), d);
            *(int*)((nint)copy + 8) = (int)rightCopy;
            QMapNodeBase_SetParent((QMapNodeBase*)rightCopy, (QMapNodeBase*)copy);
        }
        else
        {
            *(int*)((nint)copy + 8) = 0;
        }

        return copy;
    }

    internal unsafe static void SwapCharPointers(sbyte** _Left, sbyte** _Right)
    {
        sbyte* temp = (sbyte*)*(int*)_Left;
        *(int*)_Left = *(int*)_Right;
        *(int*)_Right = (int)temp;
    }

    /// <summary>
    /// Reads or writes `nCount` 4-byte values through the archive. A null buffer is allowed only
    /// when `nCount` is zero.
    /// </summary>
    internal unsafe static void SerializeWordElements(CArchive* ar, uint* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        // Bit 0 of the word at offset 24 selects the direction. When it is clear the values are
        // written, and when it is set they are read.
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            uint remaining = (uint)nCount;
            uint* ptr = pElements;
            if (remaining > 0u)
            {
                do
                {
                    // Chunks are capped at 536870911 values so that `chunk * 4` still fits in 32
                    // bits (536870911 * 4 = 2147483644).
                    uint chunk = (remaining >= 536870911u) ? 536870911u : remaining;
                    CArchive_Write(ar, (void*)ptr, chunk * 4u);
                    remaining -= chunk;
                    ptr += chunk;
                }
                while (remaining > 0u);
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            uint* ptr = pElements;
            if (remaining > 0u)
            {
                do
                {
                    uint chunk = (remaining >= 536870911u) ? 536870911u : remaining;
                    uint bytes = chunk * 4u;
                    // A read that returns fewer bytes than asked throws an archive exception with
                    // code 3.
                    if (CArchive_Read(ar, (void*)ptr, bytes) != bytes)
                    {
                        AfxThrowArchiveException(3, 0);
                        return;
                    }

                    remaining -= chunk;
                    ptr += chunk;
                }
                while (remaining > 0u);
            }
        }
    }

    internal static unsafe std.awv* ForwardTreeNodeAllocator(std.awv* _Arg)
    {
        return _Arg;
    }

    internal unsafe static std.bep* InitTreeComparePair(std.bep* a, std._One_then_variadic_args_t tag, std.aww* _Val1, std._One_then_variadic_args_t* tagArg, std.awv* allocator)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        return a;
    }

    internal unsafe static std.avr* ExchangeTreeNode(std.avr** _Val, std.avr** _New_val)
    {
        std.avr* old = (std.avr*)*(int*)_Val;
        *(int*)_Val = *(int*)_New_val;
        return old;
    }

    internal unsafe static void DeallocateTreeNode(std.awv* _Al, std.avr* _Ptr)
    {
        Module1.delete((void*)_Ptr, (uint)32);
    }

    internal unsafe static void FreeTreeNode(std.awv* _Al, std.avr* _Ptr)
    {
        Module1.delete((void*)_Ptr, (uint)32);
    }

    /// <summary>
    /// True only when the bound node is not the end marker (byte 13 is zero) and `_Keyval` is not
    /// less than the bound's key at offset 16.
    /// </summary>
    internal unsafe static bool StringMapLowerBoundDuplicate(std.bga* a, std.bfe* _Bound, CPLString* _Keyval)
    {
        return *(sbyte*)((nint)_Bound + 13) == 0 && !StringLessThan((std.ir*)_Keyval, (std.ir*)((nint)_Bound + 16));
    }

    internal unsafe static std.ben* MakeStringMapInsertResult(std.ben* a, std.bfe** _Val1, bool* _Val2)
    {
        *(int*)a = *(int*)_Val1;
        *(bool*)((nint)a + 4) = *_Val2;
        return a;
    }

    internal static unsafe CPLString* ForwardCPLString(CPLString* _Arg)
    {
        return _Arg;
    }

    internal unsafe static std.bgv* ConstructKeyTuple(std.bgv* a, CPLString* _Swaparg)
    {
        *(int*)a = (int)_Swaparg;
        return a;
    }

    internal static unsafe std.jb* ForwardEmptyTuple(std.jb* _Arg)
    {
        return _Arg;
    }

    internal unsafe static std.ben* ConstructStringMapInsertResult(std.ben* a, std.bfe** _Val1, bool* _Val2)
    {
        *(int*)a = *(int*)_Val1;
        *(bool*)((nint)a + 4) = *_Val2;
        return a;
    }

    internal static unsafe std.axn* ForwardColorEntryAllocator(std.axn* _Arg)
    {
        return _Arg;
    }

    internal unsafe static GDALColorEntry* UninitializedMoveColorEntries(GDALColorEntry* _First, GDALColorEntry* _Last, GDALColorEntry* _Dest, std.axn* _Al)
    {
        CopyMemmoveColorEntries(_First, _Last, _Dest);
        return (GDALColorEntry*)(((((nint)_Last - (nint)_First) >> 3) * 8) + (nint)_Dest);
    }

    internal unsafe static GDALColorEntry* UnwrapColorEntryIterator(GDALColorEntry** _It)
    {
        return (GDALColorEntry*)*(int*)_It;
    }

    internal static unsafe std.axq* flq(std.axq* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the index of the first byte at or after `_Start_at` that is not in the needle set,
    /// or uint.MaxValue if there is none. With an empty needle, `_Start_at` itself is returned.
    /// </summary>
    internal unsafe static uint fgn(sbyte* _Haystack, uint _Hay_size, uint _Start_at, sbyte* _Needle, uint _Needle_size, std.en tag)
    {
        if (_Start_at < _Hay_size)
        {
            sbyte* end = _Haystack + (int)_Hay_size;
            for (sbyte* ptr = _Haystack + (int)_Start_at; ptr < end; ptr++)
            {
                bool found = false;
                for (uint i = 0u; i < _Needle_size; i++)
                {
                    if (_Needle[i] == *ptr)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    return (uint)(ptr - _Haystack);
                }
            }
        }

        return uint.MaxValue;
    }

    /// <summary>
    /// Returns the index of the first byte at or after `_Start_at` that is in the needle set. An
    /// empty needle, or a start at or past the end, gives uint.MaxValue.
    /// </summary>
    internal unsafe static uint fgr(sbyte* _Haystack, uint _Hay_size, uint _Start_at, sbyte* _Needle, uint _Needle_size, std.en tag)
    {
        if (_Needle_size != 0u && _Start_at < _Hay_size)
        {
            sbyte* end = _Haystack + (int)_Hay_size;
            for (sbyte* ptr = _Haystack + (int)_Start_at; ptr < end; ptr++)
            {
                for (uint i = 0u; i < _Needle_size; i++)
                {
                    if (_Needle[i] == *ptr)
                    {
                        return (uint)(ptr - _Haystack);
                    }
                }
            }
        }

        return uint.MaxValue;
    }

    internal static unsafe uint* ForwardUInt(uint* _Arg)
    {
        return _Arg;
    }

    internal unsafe static sbyte** CharPointerAddress(sbyte** _Val)
    {
        return _Val;
    }

    internal unsafe static void* VoidifyCharPointer(sbyte** _It)
    {
        return (void*)_It;
    }

    internal unsafe static sbyte** ForwardCharPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.atr* flv(std.atr* _Arg)
    {
        return _Arg;
    }

    internal unsafe static sbyte** MoveCharPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.atr* flx(std.atr* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.atr* fly(std.atr* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void VerifyColorEntryRange(GDALColorEntry** _First, GDALColorEntry** _Last)
    {
    }

    /// <summary>
    /// Replaces the array contents with [_First, _Last). The buffer is reallocated only when the
    /// count exceeds the current capacity. The end pointer at offset 4 is then set past the last
    /// copied entry.
    /// </summary>
    internal unsafe static void ColorEntryVectorAssignRange(std.ato* a, GDALColorEntry* _First, GDALColorEntry* _Last, std.forward_iterator_tag tag)
    {
        uint count = (uint)(int)(((nint)_Last - (nint)_First) >> 3);
        GDALColorEntry** ptr = (GDALColorEntry**)((nint)a + 4);
        if (count > (uint)((*(int*)((nint)a + 8) - *(int*)a) >> 3))
        {
            ColorEntryVectorClearAndReserveGeometric(a, count);
        }

        GDALColorEntry* first = (GDALColorEntry*)*(int*)a;
        *(int*)ptr = (int)CopyMemmoveColorEntries(_First, _Last, first);
    }

    internal unsafe static char** WideCharPointerAddress(char** _Val)
    {
        return _Val;
    }

    internal unsafe static void* VoidifyWideCharPointer(char** _It)
    {
        return (void*)_It;
    }

    internal unsafe static char** ForwardWideCharPointer(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Allocates `_Bytes` on a 32-byte boundary. The 35 extra bytes cover up to 31 bytes of padding
    /// plus a 4-byte slot for the raw block address.
    /// </summary>
    internal unsafe static void* AllocateManuallyVectorAligned(uint _Bytes)
    {
        uint _Nbytes = _Bytes + 35u;
        // If adding 35 wraps past the 32-bit limit, `ThrowBadArrayNewLength` is called.
        if (_Nbytes <= _Bytes)
        {
            ThrowBadArrayNewLength();
        }

        uint block = (uint)Module1.@new(_Nbytes);
        if (block != 0u)
        {
            // For example, a raw block at 0x1000 gives (0x1023 & ~31) = 0x1020. The raw address is
            // then stored at 0x101C, just below the returned pointer.
            void* ptr = (void*)((block + 35u) & 4294967264u);
            *(int*)((nint)ptr - 4) = (int)block;
            return ptr;
        }

        _invalid_parameter_noinfo_noreturn();
        return null;
    }

    internal unsafe static void ConstructTreeNodePointer(std.avr** _Obj, std.avr** a)
    {
        *(int*)_Obj = *(int*)a;
    }

    internal unsafe static char** MoveWideCharPointer(char** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void DestroyStringMapNodePointer(std.bfe** _Obj)
    {
    }

    internal static unsafe std.bgz* StringMapValueAddress(std.bgz* _Val)
    {
        return _Val;
    }

    internal unsafe static std.bfe* ExchangeStringMapNode(std.bfe** _Val, void** _New_val)
    {
        std.bfe* old = (std.bfe*)*(int*)_Val;
        *(int*)_Val = *(int*)_New_val;
        return old;
    }

    internal unsafe static int* AtomicAddressAs(std.bhb* _Source)
    {
        return (int*)_Source;
    }

    internal unsafe static int* AtomicConstAddressAs(std.bhb* _Source)
    {
        return (int*)_Source;
    }

    /// <summary>
    /// 134217727 is the largest count whose size in 32-byte units fits in 32 bits (134217727 * 32 =
    /// 4294967264).
    /// </summary>
    internal unsafe static uint GetSizeOfTreeNodes(uint _Count)
    {
        if (_Count > 134217727u)
        {
            ThrowBadArrayNewLength();
        }

        return _Count * 32u;
    }

    internal static unsafe std.bfz* StringMapStorageAddress(std.bfz* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Copies the word at offset 4 into offset 0 and returns it.
    /// </summary>
    internal unsafe static GDALColorEntry* ColorEntryBackoutRelease(std.bhi* a)
    {
        int value = *(int*)((IntPtr)a + 4);
        *(int*)a = value;
        return (GDALColorEntry*)value;
    }

    internal unsafe static void ColorEntryBackoutDestroy(std.bhi* a)
    {
    }

    /// <summary>
    /// The first and last pointers both start at `_Dest`, and the allocator goes at offset 8.
    /// </summary>
    internal unsafe static std.bhi* ColorEntryBackoutInit(std.bhi* a, GDALColorEntry* _Dest, std.axn* _Al_)
    {
        *(int*)a = (int)_Dest;
        *(int*)((IntPtr)a + 4) = (int)_Dest;
        *(int*)((IntPtr)a + 8) = (int)_Al_;
        return a;
    }

    internal unsafe static bgr* QHash_ConcreteNode(QHashData.Node* node)
    {
        return (bgr*)node;
    }

    internal unsafe static std.avs* InitTreeStorage(std.avs* a)
    {
        *((int*)a) = 0;
        *(int*)((IntPtr)a + 4) = 0;
        return a;
    }

    internal unsafe static bool StringLessInvoke(std.biy* a, CPLString* _Left, CPLString* _Right)
    {
        return StringLessThan((std.ir*)_Left, (std.ir*)_Right);
    }

    internal unsafe static std.bfz* GetStringMapStorage(std.bga* a)
    {
        return (std.bfz*)a;
    }

    internal unsafe static std.biy* GetStringMapCompare(std.bga* a)
    {
        return (std.biy*)a;
    }

    /// <summary>
    /// The holder is cleared before the allocation, so it holds null if the allocation throws.
    /// </summary>
    internal unsafe static void StringMapTempNodeAllocate(std.bfd* a)
    {
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)((IntPtr)a + 4) = (int)AllocateStringMapNodes((std.bgb*)*(int*)a, 1u);
    }

    internal unsafe static std.bfd* InitStringMapTempNode(std.bfd* a, std.bgb* _Al_)
    {
        *(int*)a = (int)_Al_;
        *((int*)a + 1) = 0;
        return a;
    }

    internal static unsafe std.biy* GetStringMapCompareFromPair(std.bjb* _Coll)
    {
        return (std.biy*)_Coll;
    }

    /// <summary>
    /// Computes a new capacity for an array of 8-byte entries. It grows by half the current
    /// capacity, or to `_Newsize` if that is larger, and is capped at 536870911. For example,
    /// capacity 10 becomes 15, or 20 if 20 is asked for.
    /// </summary>
    internal unsafe static uint ColorEntryVectorCalculateGrowth(std.ato* a, uint _Newsize)
    {
        uint capacity = (uint)((*(int*)((nint)a + 8) - *(int*)a) >> 3);
        uint half = capacity >> 1;
        // This check comes before the addition so that `half + capacity` cannot go past the cap.
        if (capacity > 536870911u - half)
        {
            return 536870911u;
        }

        uint grown = half + capacity;
        uint result;
        if (grown >= _Newsize)
        {
            result = grown;
        }
        else
        {
            result = _Newsize;
        }

        return result;
    }

    internal unsafe static uint ColorEntryVectorMaxSize(std.ato* a)
    {
        return 536870911u;
    }

    /// <summary>
    /// Allocates `_Count` nodes of 44 bytes each. 97612893 is the largest count whose byte size
    /// still fits in 32 bits.
    /// </summary>
    internal unsafe static std.bfe* AllocateStringMapNodes(std.bgb* a, uint _Count)
    {
        if (_Count > 97612893u)
        {
            ThrowBadArrayNewLength();
        }

        uint bytes = _Count * 44u;
        void* block;
        // Requests of 4096 bytes or more go through the 32-byte aligned allocator. A request of
        // zero bytes returns null without allocating.
        if (bytes >= 4096u)
        {
            block = AllocateManuallyVectorAligned(bytes);
        }
        else if (bytes != 0u)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }

        return (std.bfe*)block;
    }

    internal unsafe static uint ColorEntryVectorCapacity(std.ato* a)
    {
        return (uint)((*(int*)((IntPtr)a + 8) - *(int*)a) >> 3);
    }

    internal unsafe static uint ColorEntryAllocatorMaxSize(std.axn* _Al)
    {
        return 536870911u;
    }

    /// <summary>
    /// Destroys the 4-byte slots in reverse order, from just before `to` back down to `from`. When
    /// `from` equals `to`, nothing is destroyed.
    /// </summary>
    internal unsafe static void QList_NodeDestruct(mr* a, mr.Node* from, mr.Node* to)
    {
        if (from != to)
        {
            do
            {
                to = (mr.Node*)((IntPtr)to - 4);
                QString_Destroy((QString*)to);
            }
            while (to != from);
        }
    }

    internal unsafe static std.ayr* InitTreeAllocatorPair(std.ayr* a, std._One_then_variadic_args_t tag, std.awv* _Val1)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        return a;
    }

    internal static unsafe std.aww* ForwardTreeCompare(std.aww* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std._One_then_variadic_args_t* ForwardOneThenVariadicArgs(std._One_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.alq* TreeValueAddress(std.alq* _Val)
    {
        return _Val;
    }

    internal unsafe static void DestroyTreeValue(std.awv* _Al, std.alq* _Ptr)
    {
    }

    internal unsafe static void DestroyTreeNodePointer(std.avr** _Obj)
    {
    }

    internal static unsafe CPLString* StringMapValueKey(std.bgz* _Val)
    {
        return (CPLString*)_Val;
    }

    internal static unsafe std.bfe** ForwardStringMapNodePointer(std.bfe** _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* ForwardBool(bool* _Arg)
    {
        return _Arg;
    }

    internal unsafe static std.bgv* InitKeyTuple(std.bgv* a, CPLString* _This_arg)
    {
        *(int*)a = (int)_This_arg;
        return a;
    }

    internal static unsafe std.piecewise_construct_t* ForwardPiecewiseConstruct(std.piecewise_construct_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bgv* ForwardKeyTuple(std.bgv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.jb* MoveEmptyTuple(std.jb* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void ConstructStringMapNodePointer(std.bfe** _Obj, std.bfe** a)
    {
        *(int*)_Obj = *(int*)a;
    }

    internal static unsafe std.bfe** MoveStringMapNodePointer(std.bfe** _Arg)
    {
        return _Arg;
    }

    internal static unsafe GDALColorEntry* ColorEntryAddress(GDALColorEntry* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Uses memmove, so the source and destination ranges may overlap. The return value is `_Dest`
    /// plus the byte length of the range.
    /// </summary>
    internal unsafe static GDALColorEntry* CopyMemmoveColorEntries(GDALColorEntry* _First, GDALColorEntry* _Last, GDALColorEntry* _Dest)
    {
        uint byteCount = (uint)(int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, byteCount);
        return (GDALColorEntry*)((int)byteCount + (nint)_Dest);
    }

    internal unsafe static GDALColorEntry* LoadColorEntryPointer(GDALColorEntry** _Val)
    {
        return (GDALColorEntry*)*(int*)_Val;
    }

    internal unsafe static int ColorEntryDistance(GDALColorEntry* _First, GDALColorEntry* _Last)
    {
        return (int)(((nint)_Last - (nint)_First) >> 3);
    }

    internal static unsafe GDALColorEntry* UncheckedColorEntry(GDALColorEntry* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// The offset is scaled by the 8-byte entry size in 64-bit arithmetic before it becomes a
    /// pointer.
    /// </summary>
    internal unsafe static GDALColorEntry* OffsetColorEntry(GDALColorEntry* _First, int _Off)
    {
        return (GDALColorEntry*)((long)_Off * 8L + (long)((ulong)((nint)_First)));
    }

    internal unsafe static GDALColorEntry* CopyColorEntries(GDALColorEntry* _First, GDALColorEntry* _Last, GDALColorEntry* _Dest)
    {
        return CopyMemmoveColorEntries(_First, _Last, _Dest);
    }

    internal unsafe static std.avr** TreeNodePointerAddress(std.avr** _Val)
    {
        return _Val;
    }

    internal unsafe static void* VoidifyTreeNodePointer(std.avr** _It)
    {
        return (void*)_It;
    }

    internal unsafe static std.avr** ForwardTreeNodePointer(std.avr** _Arg)
    {
        return _Arg;
    }

    internal unsafe static bool StringLessThan(std.ir* _Left, std.ir* _Right)
    {
        return ((BasicStringCompare(_Left, _Right) < 0) ? true : false);
    }

    internal static unsafe std.bfz* ConstStringMapStorageAddress(std.bfz* _Val)
    {
        return _Val;
    }

    internal unsafe static uint GetSizeOfStringMapNodes(uint _Count)
    {
        if (_Count > 97612893u)
        {
            ThrowBadArrayNewLength();
        }

        return _Count * 44u;
    }

    internal unsafe static std.avr* TreeCopyOrMove(std.fo* a, std.alq* _Val, std.fo._Copy_tag copyTag, std.en tag)
    {
        return BuyTreeNode((std.awv*)a, (std.avr*)*(int*)a, _Val);
    }

    /// <summary>
    /// Frees a whole subtree. The right side is handled by recursion and the left side by the loop.
    /// A node whose byte at offset 13 is nonzero ends the walk and is not freed.
    /// </summary>
    internal unsafe static void EraseTree(std.avs* a, std.awv* _Al, std.avr* _Rootnode)
    {
        while (*(sbyte*)((IntPtr)_Rootnode + 13) == 0)
        {
            EraseTree(a, _Al, (std.avr*)*(int*)((IntPtr)_Rootnode + 8));
            std.avr* ptr = _Rootnode;
            _Rootnode = (std.avr*)*(int*)_Rootnode;
            Module1.delete((void*)ptr, (uint)32);
        }
    }

    internal unsafe static std.bgv* ConstructKeyTupleExact(std.bgv* a, std._Exact_args_t tag, CPLString* _This_arg)
    {
        *(int*)a = (int)_This_arg;
        return a;
    }

    internal static unsafe void* VoidifyStringMapValue(std.bgz* _It)
    {
        return (void*)_It;
    }

    internal static unsafe std.bfe** StringMapNodePointerAddress(std.bfe** _Val)
    {
        return _Val;
    }

    internal static unsafe void* VoidifyStringMapNodePointer(std.bfe** _It)
    {
        return (void*)_It;
    }

    internal static unsafe std.bfe** ForwardStringMapNodePointerReference(std.bfe** _Arg)
    {
        return _Arg;
    }

    internal static unsafe GDALColorEntry* ForwardColorEntry(GDALColorEntry* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Moves the pointer by `_Off` entries of 8 bytes each. A negative offset moves it backwards.
    /// </summary>
    internal unsafe static void AdvanceColorEntry(GDALColorEntry** _Where, int _Off)
    {
        *(int*)_Where = *(int*)_Where + _Off * 8;
    }

    internal unsafe static std.avr* TreeBuyNodeWithValue(std.fo* a, std.alq* _Val)
    {
        return BuyTreeNode((std.awv*)a, (std.avr*)*(int*)a, _Val);
    }

    internal unsafe static std.jb* ConstructEmptyTuple(std.jb* a, std._Exact_args_t tag)
    {
        return a;
    }

    internal unsafe static std.bjf* ConstructKeyTupleValue(std.bjf* a, CPLString* _Arg)
    {
        *(int*)a = (int)_Arg;
        return a;
    }

    internal static unsafe CPLString* GetKeyTupleKey(std.bgv* _Tuple)
    {
        return (CPLString*)*(int*)_Tuple;
    }

    internal static unsafe void* VoidifyColorEntry(GDALColorEntry* _It)
    {
        return (void*)_It;
    }

    internal static unsafe std.alq* ForwardTreeValue(std.alq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bgv* MoveKeyTuple(std.bgv* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees the 32-byte node only if the holder still owns it.
    /// </summary>
    internal unsafe static void DestroyTreeTempNode(std.bjg* a)
    {
        std.avr* node = (std.avr*)*(int*)((IntPtr)a + 4);
        if (node != null)
        {
            Module1.delete((void*)node, (uint)32);
        }
    }

    /// <summary>
    /// The holder is cleared before the allocation, so it holds null if the allocation throws.
    /// </summary>
    internal unsafe static void TreeTempNodeAllocate(std.bjg* a)
    {
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)((IntPtr)a + 4) = (int)AllocateTreeNodes(*(std.awv**)a, 1u);
    }

    /// <summary>
    /// Hands the node to the caller and clears the holder, so the holder will not free it later.
    /// </summary>
    internal unsafe static std.avr* TreeTempNodeRelease(std.bjg* a)
    {
        std.avr* result = (std.avr*)*(int*)((IntPtr)a + 4);
        *(int*)((IntPtr)a + 4) = 0;
        return result;
    }

    internal unsafe static std.bjg* InitTreeTempNode(std.bjg* a, std.awv* _Al_)
    {
        *(int*)a = (int)_Al_;
        *((int*)a + 1) = 0;
        return a;
    }

    internal unsafe static void MoveConstructTreeNodePointer(std.avr** _Obj, std.avr** a)
    {
        *(int*)_Obj = *(int*)a;
    }

    internal unsafe static std.avr* ExchangeTreeNode(std.avr** _Val, void** _New_val)
    {
        std.avr* old = (std.avr*)*(int*)_Val;
        *(int*)_Val = *(int*)_New_val;
        return old;
    }

    internal unsafe static void* VoidifyTreeValue(std.alq* _It)
    {
        return (void*)_It;
    }

    internal unsafe static std.avr** MoveTreeNodePointer(std.avr** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void* @new(uint size, void* _Where, ad.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void delete(void* block, void* _Where, ad.__clr_placement_new_t tag)
    {
    }

    internal unsafe static sbyte* _tcsncpy(sbyte* _Dst, sbyte* _Source, uint _Count)
    {
        return (sbyte*)_mbsnbcpy((byte*)_Dst, (byte*)_Source, _Count);
    }

    internal unsafe static int _tcscmp(sbyte* _s1, sbyte* _s2)
    {
        return _mbscmp((byte*)_s1, (byte*)_s2);
    }

    /// <summary>
    /// Calls the ANSI variant.
    /// </summary>
    internal unsafe static int GetObject(void* h, int c, void* pv)
    {
        return GetObjectA(h, c, pv);
    }

    /// <summary>
    /// Calls the ANSI variant.
    /// </summary>
    internal unsafe static int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return SendMessageA(hWnd, Msg, wParam, lParam);
    }

    /// <summary>
    /// Codes 0 and 80 are returned as they are. Code 12 throws a memory exception. Every other code
    /// throws an invalid-argument exception.
    /// </summary>
    internal static int AfxCrtErrorCheck(int error)
    {
        switch (error)
        {
            case 0:
            case 80:
                return error;
            case 12:
                AfxThrowMemoryException();
                return error;
            case 22:
            case 34:
                AfxThrowInvalidArgException();
                return error;
            default:
                AfxThrowInvalidArgException();
                return 0;
        }
    }

    /// <summary>
    /// Applies the same error mapping to the result of `memcpy_s`.
    /// </summary>
    internal unsafe static void CheckedMemcpy(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        switch (memcpy_s(_S1, _S1max, _S2, _N))
        {
            case 0:
            case 80:
                break;
            case 12:
                AfxThrowMemoryException();
                break;
            default:
                AfxThrowInvalidArgException();
                break;
        }
    }

    internal unsafe static ATL.CTime* CTime_Construct(ATL.CTime* a, long time)
    {
        *(long*)a = time;
        return a;
    }

    internal unsafe static CPoint* CPoint_Construct(CPoint* a, int initX, int initY)
    {
        *(int*)a = initX;
        *(int*)((IntPtr)a + 4) = initY;
        return a;
    }

    internal unsafe static CRect* CRect_Construct(CRect* a, int l, int initY, int r, int b)
    {
        *(int*)a = l;
        *(int*)((IntPtr)a + 4) = initY;
        *(int*)((IntPtr)a + 8) = r;
        *(int*)((IntPtr)a + 12) = b;
        return a;
    }

    /// <summary>
    /// Width is right minus left.
    /// </summary>
    internal unsafe static int CRect_Width(CRect* a)
    {
        return *((int*)a + 2) - *(int*)a;
    }

    /// <summary>
    /// Height is bottom minus top.
    /// </summary>
    internal unsafe static int CRect_Height(CRect* a)
    {
        return *((int*)a + 3) - *((int*)a + 1);
    }

    internal static unsafe tagRECT* CRect_ToLPRECT(CRect* a)
    {
        return (tagRECT*)a;
    }

    internal unsafe static int CObArray_GetSize(CObArray* a)
    {
        return *((int*)a + 2);
    }

    /// <summary>
    /// With an empty array this returns -1.
    /// </summary>
    internal unsafe static int CObArray_GetUpperBound(CObArray* a)
    {
        return *((int*)a + 2) - 1;
    }

    /// <summary>
    /// Appends the element at index equal to the current count, and returns that index.
    /// </summary>
    internal unsafe static int CObArray_Add(CObArray* a, CObject* newElement)
    {
        int index = *((int*)a + 2);
        CObArray_SetAtGrow(a, index, newElement);
        return index;
    }

    internal unsafe static int CStringArray_GetUpperBound(CStringArray* a)
    {
        return *((int*)a + 2) - 1;
    }

    /// <summary>
    /// Out-of-range indices throw. An in-range index gives the data pointer in slot 1 plus 4 bytes
    /// per element.
    /// </summary>
    internal unsafe static ATL.gi* CStringArray_ElementAt(CStringArray* a, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *((int*)a + 2))
        {
            return (ATL.gi*)((long)((long)nIndex * 4L + *((int*)a + 1)));
        }

        AfxThrowInvalidArgException();
        return null;
    }

    internal unsafe static void* CObject_New(uint nSize)
    {
        return Module1.@new(nSize);
    }

    internal unsafe static void RegisterBitmapRegistryExit()
    {
        // Registers `DestroyBitmapRegistry` to run at process exit.
        _atexit_m((delegate*<void>)(&DestroyBitmapRegistry));
    }

    internal unsafe static void InitializeBitmapRegistry()
    {
        ConstructBitmapRegistry();
    }

    internal unsafe static CWinApp* AfxGetApp()
    {
        return (CWinApp*)*(int*)((IntPtr)AfxGetModuleState() + 4);
    }

    internal unsafe static void* CGdiObject_GetSafeHandle(CGdiObject* a)
    {
        // A null object yields a null handle.
        return (a != null) ? (void*)*(int*)((IntPtr)a + 4) : null;
    }

    internal unsafe static int CBrush_CreateHatchBrush(CBrush* a, int nIndex, uint crColor)
    {
        var hBrush = CreateHatchBrush(nIndex, crColor);
        return CGdiObject_Attach((CGdiObject*)a, (void*)hBrush);
    }

    internal unsafe static int CFont_CreateFontIndirect(CFont* a, tagLOGFONTA* lpLogFont)
    {
        var hObject = CreateFontIndirectA(lpLogFont);
        return CGdiObject_Attach((CGdiObject*)a, (void*)hObject);
    }

    internal static unsafe CBitmap* CBitmap_FromHandle(HBITMAP__* hBitmap)
    {
        return (CBitmap*)CGdiObject_FromHandle((void*)hBitmap);
    }

    internal unsafe static int CRgn_CreateRectRgn(CRgn* a, int x1, int initY1, int x2, int y2)
    {
        var hObject = CreateRectRgn(x1, initY1, x2, y2);
        return CGdiObject_Attach((CGdiObject*)a, (void*)hObject);
    }

    /// <summary>
    /// A null object yields a null handle.
    /// </summary>
    internal unsafe static HDC__* CDC_GetSafeHdc(CDC* a)
    {
        return (a != null) ? (HDC__*)*(int*)((IntPtr)a + 4) : null;
    }

    /// <summary>
    /// A null `pDC` passes a null handle, so the new memory DC is compatible with the screen.
    /// </summary>
    internal unsafe static int CDC_CreateCompatibleDC(CDC* a, CDC* pDC)
    {
        HDC__* pDC2 = (pDC != null) ? (HDC__*)*(int*)((IntPtr)pDC + 4) : null;
        var dc = CreateCompatibleDC(pDC2);
        return CDC_Attach(a, dc);
    }
}
