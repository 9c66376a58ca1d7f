/*
 * Low-level helpers that work on container and framework objects through raw memory, reading and
 * writing fields at fixed byte offsets and mostly storing pointers as 4-byte ints. One group
 * walks, copies and frees linked and tree nodes and releases list storage. Another group manages a
 * growable array of 8-byte colour entries: growth policy, capacity, range assignment and byte
 * copies through `memmove`. Temporary-node holders own a fresh node from `Init` through `Allocate`
 * until `Release` hands it on; if it is never released, `Destroy` frees it. The rest are thin
 * wrappers that map CRT error codes to framework exceptions or attach newly created GDI handles to
 * wrapper objects.
 */
using System;

internal partial class Module1
{
    internal unsafe static uint* CList_GetNext(CList* self, __POSITION** rPosition)
    {
        // The position holds the current node's address; the node's first 4 bytes are read as the
        // next position, so each call advances the caller's cursor.
        var node = (CList.CNode*)*(int*)rPosition;
        *(int*)rPosition = *(int*)node;
        // The caller receives the address 8 bytes into the node, past its leading 8 bytes.
        return (uint*)((nint)node + 8);
    }

    internal unsafe static void QList_Dealloc(QList* self, QListData.Data* d)
    {
        // The begin index is at offset 8 and the end index at offset 12, each scaled by the 4-byte
        // slot size from the array at offset 16. For example, begin 2 and end 5 give the range
        // d+24 to d+36, and `QList_NodeDestruct` destroys slots d+32, d+28 and d+24.
        QList_NodeDestruct(self, (QList.Node*)(((nint)(*(int*)((nint)d + 8)) * 4) + (nint)d + 16), (QList.Node*)(((nint)(*(int*)((nint)d + 12)) * 4) + (nint)d + 16));
        // The strings are destroyed first because disposing the block releases the memory their
        // slots live in.
        QListData_Dispose(d);
    }
    
    /// <summary>
    /// Deep-copies a subtree recursively into `d`, so recursion depth equals the subtree height.
    /// </summary>
    internal unsafe static QMapNode* QMapNode_Copy(QMapNode* self, QMapData* d)
    {
        // The new node gets the key at offset 12 and the value at offset 16; its child links are
        // filled in below.
        QMapNode* copy = QMapData_CreateNode(d, (QString*)((nint)self + 12), (QVariant*)((nint)self + 16), 0, false);
        QMapNodeBase_SetColor((QMapNodeBase*)copy, QMapNodeBase_Color((QMapNodeBase*)self));
        // The child at offset 4 is copied first, and the copy's parent link is then pointed back
        // at the new node.
        int left = *(int*)((nint)self + 4);
        if ((uint)left != 0u)
        {
            QMapNode* leftCopy = QMapNode_Copy((QMapNode*)((uint)left), d);
            *(int*)((nint)copy + 4) = (int)leftCopy;
            QMapNodeBase_SetParent((QMapNodeBase*)leftCopy, (QMapNodeBase*)copy);
        }
        else
        {
            *(int*)((nint)copy + 4) = 0;
        }

        // The child at offset 8 is handled the same way. A zero link is written as zero, so the
        // copy keeps the source's shape exactly.
        int right = *(int*)((nint)self + 8);
        if ((uint)right != 0u)
        {
            QMapNode* rightCopy = QMapNode_Copy((QMapNode*)((uint)right), d);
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

    internal unsafe static void SerializeWordElements(CArchive* ar, uint* pElements, int nCount)
    {
        // A null buffer is allowed only when the count is zero.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        // Bit 0 of the flags at offset 24 selects the direction: clear means write the elements,
        // set means read into them.
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            uint remaining = (uint)nCount;
            uint* ptr = pElements;
            if (remaining > 0u)
            {
                do
                {
                    // A chunk is capped at 536870911 elements so that its byte count (536870911 ×
                    // 4 = 2147483644) stays within range. For example, 600000000 elements go out
                    // as 536870911 and then 63129089.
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
                    // A short read of any chunk raises an archive exception with code 3, leaving
                    // earlier chunks already filled.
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

    internal static unsafe std.TreeNodeAllocator* ForwardTreeNodeAllocator(std.TreeNodeAllocator* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Zeroes both 4-byte fields and ignores every argument passed in.
    /// </summary>
    internal unsafe static std.TreeComparePair* InitTreeComparePair(std.TreeComparePair* self, std._One_then_variadic_args_t tag, std.TreeCompare* _Val1, std._One_then_variadic_args_t* tagArg, std.TreeNodeAllocator* allocator)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    /// <summary>
    /// Stores the new node pointer and returns the previous one.
    /// </summary>
    internal unsafe static std.TreeNode* ExchangeTreeNode(std.TreeNode** _Val, std.TreeNode** _New_val)
    {
        std.TreeNode* old = (std.TreeNode*)*(int*)_Val;
        *(int*)_Val = *(int*)_New_val;
        return old;
    }

    internal unsafe static void DeallocateTreeNode(std.TreeNodeAllocator* _Al, std.TreeNode* _Ptr)
    {
        // Tree nodes are 32 bytes; this size matches `GetSizeOfTreeNodes` and `EraseTree`.
        delete(_Ptr, 32u);
    }

    internal unsafe static void FreeTreeNode(std.TreeNodeAllocator* _Al, std.TreeNode* _Ptr)
    {
        delete(_Ptr, 32u);
    }

    internal unsafe static bool StringMapLowerBoundDuplicate(std.StringMap* self, std.StringMapNode* _Bound, CPLString* _Keyval)
    {
        // A nonzero byte at offset 13 marks the sentinel node, which never matches. Otherwise the
        // result is true when the key is not less than the node's key at offset 16; for a node
        // whose key is not less than `_Keyval`, this means the two keys are equal.
        return *(sbyte*)((nint)_Bound + 13) == 0 && !StringLessThan((std.BasicString*)_Keyval, (std.BasicString*)((nint)_Bound + 16));
    }

    /// <summary>
    /// The result is laid out as the node pointer at offset 0 followed by the bool flag at offset
    /// 4.
    /// </summary>
    internal unsafe static std.StringMapInsertResult* MakeStringMapInsertResult(std.StringMapInsertResult* self, std.StringMapNode** _Val1, bool* _Val2)
    {
        *(int*)self = *(int*)_Val1;
        *(bool*)((nint)self + 4) = *_Val2;
        return self;
    }

    internal static unsafe CPLString* ForwardCPLString(CPLString* _Arg)
    {
        return _Arg;
    }

    internal unsafe static std.KeyTuple* ConstructKeyTuple(std.KeyTuple* self, CPLString* _Swaparg)
    {
        *(int*)self = (int)_Swaparg;
        return self;
    }

    internal static unsafe std.EmptyTuple* ForwardEmptyTuple(std.EmptyTuple* _Arg)
    {
        return _Arg;
    }

    internal unsafe static std.StringMapInsertResult* ConstructStringMapInsertResult(std.StringMapInsertResult* self, std.StringMapNode** _Val1, bool* _Val2)
    {
        *(int*)self = *(int*)_Val1;
        *(bool*)((nint)self + 4) = *_Val2;
        return self;
    }

    internal static unsafe std.ColorEntryAllocator* ForwardColorEntryAllocator(std.ColorEntryAllocator* _Arg)
    {
        return _Arg;
    }

    internal unsafe static GDALColorEntry* UninitializedMoveColorEntries(GDALColorEntry* _First, GDALColorEntry* _Last, GDALColorEntry* _Dest, std.ColorEntryAllocator* _Al)
    {
        CopyMemmoveColorEntries(_First, _Last, _Dest);
        // Returns the end of the copied range: the count of 8-byte entries times 8, added to
        // `_Dest`. Three entries (24 bytes) give `_Dest` + 24.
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

    internal unsafe static uint FindFirstNotOf(sbyte* _Haystack, uint _Hay_size, uint _Start_at, sbyte* _Needle, uint _Needle_size, std.false_type tag)
    {
        // A start at or past the end returns `uint.MaxValue` without scanning.
        if (_Start_at < _Hay_size)
        {
            sbyte* end = _Haystack + (int)_Hay_size;
            // Each haystack byte is checked against every needle byte, so the cost is haystack
            // length times needle length.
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

                // The first byte not found in the needle is returned as an offset. With an empty
                // needle, the start position itself is returned. For the haystack "  ab", needle "
                // " and start 0, the result is 2.
                if (!found)
                {
                    return (uint)(ptr - _Haystack);
                }
            }
        }

        return uint.MaxValue;
    }

    internal unsafe static uint FindFirstOf(sbyte* _Haystack, uint _Hay_size, uint _Start_at, sbyte* _Needle, uint _Needle_size, std.false_type tag)
    {
        // An empty needle can match nothing, so it returns `uint.MaxValue` at once.
        if (_Needle_size != 0u && _Start_at < _Hay_size)
        {
            sbyte* end = _Haystack + (int)_Hay_size;
            for (sbyte* ptr = _Haystack + (int)_Start_at; ptr < end; ptr++)
            {
                for (uint i = 0u; i < _Needle_size; i++)
                {
                    if (_Needle[i] == *ptr)
                    {
                        // Returns the offset of the first haystack byte equal to any needle byte.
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

    internal unsafe static void ColorEntryVectorAssignRange(std.ColorEntryVector* self, GDALColorEntry* _First, GDALColorEntry* _Last, std.forward_iterator_tag tag)
    {
        // The element count is the byte distance divided by the 8-byte entry size.
        uint count = (uint)(int)(((nint)_Last - (nint)_First) >> 3);
        GDALColorEntry** ptr = (GDALColorEntry**)((nint)self + 4);
        // Capacity is measured from the storage start at offset 0 to the storage end at offset 8.
        // If the new range is larger than that, the storage is cleared and reserved anew before
        // copying.
        if (count > (uint)((*(int*)((nint)self + 8) - *(int*)self) >> 3))
        {
            ColorEntryVectorClearAndReserveGeometric(self, count);
        }

        // The range overwrites from the storage start, and the position just past the last copied
        // entry becomes the new end at offset 4.
        GDALColorEntry* first = (GDALColorEntry*)*(int*)self;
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

    internal unsafe static void* AllocateManuallyVectorAligned(uint _Bytes)
    {
        // The 35 extra bytes cover up to 31 bytes of padding to reach a 32-byte boundary, plus 4
        // bytes to store the raw block address.
        uint _Nbytes = _Bytes + 35u;
        // If adding 35 wraps past the 32-bit limit, `ThrowBadArrayNewLength` is called.
        if (_Nbytes <= _Bytes)
        {
            ThrowBadArrayNewLength();
        }

        uint block = (uint)@new(_Nbytes);
        if (block != 0u)
        {
            // The mask clears the low five bits, rounding down to a multiple of 32. For example,
            // block 0x1004 + 35 = 0x1027, which rounds to 0x1020. The raw address is then stored
            // at 0x101C, just below the returned pointer.
            void* ptr = (void*)((block + 35u) & 4294967264u);
            *(int*)((nint)ptr - 4) = (int)block;
            return ptr;
        }

        // A zero result from `@new` ends in `_invalid_parameter_noinfo_noreturn`.
        _invalid_parameter_noinfo_noreturn();
        return null;
    }

    internal unsafe static void ConstructTreeNodePointer(std.TreeNode** _Obj, std.TreeNode** source)
    {
        *(int*)_Obj = *(int*)source;
    }

    internal unsafe static char** MoveWideCharPointer(char** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void DestroyStringMapNodePointer(std.StringMapNode** _Obj)
    {
    }

    internal static unsafe std.StringMapValue* StringMapValueAddress(std.StringMapValue* _Val)
    {
        return _Val;
    }

    internal unsafe static std.StringMapNode* ExchangeStringMapNode(std.StringMapNode** _Val, void** _New_val)
    {
        // Stores the new node pointer and returns the previous one.
        std.StringMapNode* old = (std.StringMapNode*)*(int*)_Val;
        *(int*)_Val = *(int*)_New_val;
        return old;
    }

    internal unsafe static int* AtomicAddressAs(std.AtomicStorage* _Source)
    {
        return (int*)_Source;
    }

    internal unsafe static int* AtomicConstAddressAs(std.AtomicStorage* _Source)
    {
        return (int*)_Source;
    }

    internal unsafe static uint GetSizeOfTreeNodes(uint _Count)
    {
        // 134217727 × 32 = 4294967264 is the largest byte count that fits in a `uint`, so any
        // larger count is refused before multiplying.
        if (_Count > 134217727u)
        {
            ThrowBadArrayNewLength();
        }

        return _Count * 32u;
    }

    internal static unsafe std.StringMapStorage* StringMapStorageAddress(std.StringMapStorage* _Val)
    {
        return _Val;
    }

    internal unsafe static GDALColorEntry* ColorEntryBackoutRelease(std.ColorEntryBackout* self)
    {
        // Copies the current position at offset 4 into offset 0 and returns it, so everything up
        // to that point is no longer covered by this holder.
        int value = *(int*)((nint)self + 4);
        *(int*)self = value;
        return (GDALColorEntry*)value;
    }

    internal unsafe static void ColorEntryBackoutDestroy(std.ColorEntryBackout* self)
    {
    }

    /// <summary>
    /// Both the start and the current position begin at `_Dest`, and the allocator is kept at
    /// offset 8.
    /// </summary>
    internal unsafe static std.ColorEntryBackout* ColorEntryBackoutInit(std.ColorEntryBackout* self, GDALColorEntry* _Dest, std.ColorEntryAllocator* _Al_)
    {
        *(int*)self = (int)_Dest;
        *(int*)((nint)self + 4) = (int)_Dest;
        *(int*)((nint)self + 8) = (int)_Al_;
        return self;
    }

    internal unsafe static QHashNode* QHash_ConcreteNode(QHashData.Node* node)
    {
        return (QHashNode*)node;
    }

    internal unsafe static std.TreeStorage* InitTreeStorage(std.TreeStorage* self)
    {
        *((int*)self) = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    internal unsafe static bool StringLessInvoke(std.StringLess* self, CPLString* _Left, CPLString* _Right)
    {
        return StringLessThan((std.BasicString*)_Left, (std.BasicString*)_Right);
    }

    internal unsafe static std.StringMapStorage* GetStringMapStorage(std.StringMap* self)
    {
        return (std.StringMapStorage*)self;
    }

    internal unsafe static std.StringLess* GetStringMapCompare(std.StringMap* self)
    {
        return (std.StringLess*)self;
    }

    /// <summary>
    /// The allocator pointer is at offset 0, and the owned node lands at offset 4. That slot is
    /// zeroed before the call, so it reads as empty if allocation throws.
    /// </summary>
    internal unsafe static void StringMapTempNodeAllocate(std.StringMapTempNode* self)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 4) = (int)AllocateStringMapNodes((std.StringMapNodeAllocator*)*(int*)self, 1u);
    }

    internal unsafe static std.StringMapTempNode* InitStringMapTempNode(std.StringMapTempNode* self, std.StringMapNodeAllocator* _Al_)
    {
        *(int*)self = (int)_Al_;
        *((int*)self + 1) = 0;
        return self;
    }

    internal static unsafe std.StringLess* GetStringMapCompareFromPair(std.StringMapComparePair* _Coll)
    {
        return (std.StringLess*)_Coll;
    }

    internal unsafe static uint ColorEntryVectorCalculateGrowth(std.ColorEntryVector* self, uint _Newsize)
    {
        // Capacity is the number of 8-byte entries between the storage start at offset 0 and the
        // storage end at offset 8.
        uint capacity = (uint)((*(int*)((nint)self + 8) - *(int*)self) >> 3);
        uint half = capacity >> 1;
        // If growing by half would exceed the 536870911-entry maximum, the maximum is returned
        // instead.
        if (capacity > 536870911u - half)
        {
            return 536870911u;
        }

        // Grows by 1.5 times, unless the requested size is larger. For example, capacity 10 gives
        // 15: a request of 12 gets 15, and a request of 20 gets 20.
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

    internal unsafe static uint ColorEntryVectorMaxSize(std.ColorEntryVector* self)
    {
        return 536870911u;
    }

    internal unsafe static std.StringMapNode* AllocateStringMapNodes(std.StringMapNodeAllocator* self, uint _Count)
    {
        // String-map nodes are 44 bytes, and 97612893 × 44 = 4294967292 is the largest product
        // that fits in a `uint`.
        if (_Count > 97612893u)
        {
            ThrowBadArrayNewLength();
        }

        uint bytes = _Count * 44u;
        void* block;
        // Requests of 4096 bytes or more go through the 32-byte-aligned path; for example, 100
        // nodes need 4400 bytes. Zero bytes gives null without allocating.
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

        return (std.StringMapNode*)block;
    }

    internal unsafe static uint ColorEntryVectorCapacity(std.ColorEntryVector* self)
    {
        return (uint)((*(int*)((nint)self + 8) - *(int*)self) >> 3);
    }

    internal unsafe static uint ColorEntryAllocatorMaxSize(std.ColorEntryAllocator* _Al)
    {
        return 536870911u;
    }

    internal unsafe static void QList_NodeDestruct(QList* self, QList.Node* from, QList.Node* to)
    {
        // Walks backward one 4-byte slot at a time from `to` down to `from`, destroying the string
        // in each slot; an empty range does nothing.
        if (from != to)
        {
            do
            {
                to = (QList.Node*)((nint)to - 4);
                QString_Destroy((QString*)to);
            }
            while (to != from);
        }
    }

    /// <summary>
    /// Zeroes both fields and ignores the allocator argument.
    /// </summary>
    internal unsafe static std.TreeAllocatorPair* InitTreeAllocatorPair(std.TreeAllocatorPair* self, std._One_then_variadic_args_t tag, std.TreeNodeAllocator* _Val1)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    internal static unsafe std.TreeCompare* ForwardTreeCompare(std.TreeCompare* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std._One_then_variadic_args_t* ForwardOneThenVariadicArgs(std._One_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.TreeValue* TreeValueAddress(std.TreeValue* _Val)
    {
        return _Val;
    }

    internal unsafe static void DestroyTreeValue(std.TreeNodeAllocator* _Al, std.TreeValue* _Ptr)
    {
    }

    internal unsafe static void DestroyTreeNodePointer(std.TreeNode** _Obj)
    {
    }

    internal static unsafe CPLString* StringMapValueKey(std.StringMapValue* _Val)
    {
        return (CPLString*)_Val;
    }

    internal static unsafe std.StringMapNode** ForwardStringMapNodePointer(std.StringMapNode** _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* ForwardBool(bool* _Arg)
    {
        return _Arg;
    }

    internal unsafe static std.KeyTuple* InitKeyTuple(std.KeyTuple* self, CPLString* _This_arg)
    {
        *(int*)self = (int)_This_arg;
        return self;
    }

    internal static unsafe std.piecewise_construct_t* ForwardPiecewiseConstruct(std.piecewise_construct_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.KeyTuple* ForwardKeyTuple(std.KeyTuple* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.EmptyTuple* MoveEmptyTuple(std.EmptyTuple* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void ConstructStringMapNodePointer(std.StringMapNode** _Obj, std.StringMapNode** source)
    {
        *(int*)_Obj = *(int*)source;
    }

    internal static unsafe std.StringMapNode** MoveStringMapNodePointer(std.StringMapNode** _Arg)
    {
        return _Arg;
    }

    internal static unsafe GDALColorEntry* ColorEntryAddress(GDALColorEntry* _Ptr)
    {
        return _Ptr;
    }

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

    internal unsafe static GDALColorEntry* OffsetColorEntry(GDALColorEntry* _First, int _Off)
    {
        // The offset is computed in 64-bit arithmetic: 8 bytes per entry, added to the address.
        return (GDALColorEntry*)((long)_Off * 8L + (long)((ulong)((nint)_First)));
    }

    internal unsafe static GDALColorEntry* CopyColorEntries(GDALColorEntry* _First, GDALColorEntry* _Last, GDALColorEntry* _Dest)
    {
        return CopyMemmoveColorEntries(_First, _Last, _Dest);
    }

    internal unsafe static std.TreeNode** TreeNodePointerAddress(std.TreeNode** _Val)
    {
        return _Val;
    }

    internal unsafe static void* VoidifyTreeNodePointer(std.TreeNode** _It)
    {
        return (void*)_It;
    }

    internal unsafe static std.TreeNode** ForwardTreeNodePointer(std.TreeNode** _Arg)
    {
        return _Arg;
    }

    internal unsafe static bool StringLessThan(std.BasicString* _Left, std.BasicString* _Right)
    {
        // True only when the comparison result is negative, which gives the strict ordering used
        // by the string map.
        return BasicStringCompare(_Left, _Right) < 0;
    }

    internal static unsafe std.StringMapStorage* ConstStringMapStorageAddress(std.StringMapStorage* _Val)
    {
        return _Val;
    }

    internal unsafe static uint GetSizeOfStringMapNodes(uint _Count)
    {
        // Uses the same 97612893 limit and 44-byte node size as `AllocateStringMapNodes`.
        if (_Count > 97612893u)
        {
            ThrowBadArrayNewLength();
        }

        return _Count * 44u;
    }

    internal unsafe static std.TreeNode* TreeCopyOrMove(std.Tree* self, std.TreeValue* _Val, std.Tree._Copy_tag copyTag, std.false_type tag)
    {
        // Passes the tree itself as the allocator and the node pointer at offset 0 as the extra
        // node argument to `BuyTreeNode`.
        return BuyTreeNode((std.TreeNodeAllocator*)self, (std.TreeNode*)*(int*)self, _Val);
    }

    internal unsafe static void EraseTree(std.TreeStorage* self, std.TreeNodeAllocator* _Al, std.TreeNode* _Rootnode)
    {
        // The loop stops at a node whose byte at offset 13 is nonzero, which is the sentinel, so
        // the sentinel itself is never freed here.
        while (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            // Recursion follows only the link at offset 8, while the loop continues down the link
            // at offset 0. Call depth therefore grows with one side of the tree only.
            EraseTree(self, _Al, (std.TreeNode*)*(int*)((nint)_Rootnode + 8));
            std.TreeNode* ptr = _Rootnode;
            // The next link is read before `delete`, since the node's memory is gone afterwards.
            _Rootnode = (std.TreeNode*)*(int*)_Rootnode;
            delete(ptr, 32u);
        }
    }

    internal unsafe static std.KeyTuple* ConstructKeyTupleExact(std.KeyTuple* self, std._Exact_args_t tag, CPLString* _This_arg)
    {
        *(int*)self = (int)_This_arg;
        return self;
    }

    internal static unsafe void* VoidifyStringMapValue(std.StringMapValue* _It)
    {
        return (void*)_It;
    }

    internal static unsafe std.StringMapNode** StringMapNodePointerAddress(std.StringMapNode** _Val)
    {
        return _Val;
    }

    internal static unsafe void* VoidifyStringMapNodePointer(std.StringMapNode** _It)
    {
        return (void*)_It;
    }

    internal static unsafe std.StringMapNode** ForwardStringMapNodePointerReference(std.StringMapNode** _Arg)
    {
        return _Arg;
    }

    internal static unsafe GDALColorEntry* ForwardColorEntry(GDALColorEntry* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void AdvanceColorEntry(GDALColorEntry** _Where, int _Off)
    {
        *(int*)_Where = *(int*)_Where + _Off * 8;
    }

    internal unsafe static std.TreeNode* TreeBuyNodeWithValue(std.Tree* self, std.TreeValue* _Val)
    {
        return BuyTreeNode((std.TreeNodeAllocator*)self, (std.TreeNode*)*(int*)self, _Val);
    }

    internal unsafe static std.EmptyTuple* ConstructEmptyTuple(std.EmptyTuple* self, std._Exact_args_t tag)
    {
        return self;
    }

    internal unsafe static std.KeyTupleValue* ConstructKeyTupleValue(std.KeyTupleValue* self, CPLString* _Arg)
    {
        *(int*)self = (int)_Arg;
        return self;
    }

    internal static unsafe CPLString* GetKeyTupleKey(std.KeyTuple* _Tuple)
    {
        return (CPLString*)*(int*)_Tuple;
    }

    internal static unsafe void* VoidifyColorEntry(GDALColorEntry* _It)
    {
        return (void*)_It;
    }

    internal static unsafe std.TreeValue* ForwardTreeValue(std.TreeValue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.KeyTuple* MoveKeyTuple(std.KeyTuple* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees the node only if it is still owned. After `TreeTempNodeRelease` the slot is zero, so a
    /// released node is left alone.
    /// </summary>
    internal unsafe static void DestroyTreeTempNode(std.TreeTempNode* self)
    {
        std.TreeNode* node = (std.TreeNode*)*(int*)((nint)self + 4);
        if (node != null)
        {
            delete(node, 32u);
        }
    }

    internal unsafe static void TreeTempNodeAllocate(std.TreeTempNode* self)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 4) = (int)AllocateTreeNodes(*(std.TreeNodeAllocator**)self, 1u);
    }

    /// <summary>
    /// Hands the node to the caller and clears the slot, moving ownership away from the holder.
    /// </summary>
    internal unsafe static std.TreeNode* TreeTempNodeRelease(std.TreeTempNode* self)
    {
        std.TreeNode* result = (std.TreeNode*)*(int*)((nint)self + 4);
        *(int*)((nint)self + 4) = 0;
        return result;
    }

    internal unsafe static std.TreeTempNode* InitTreeTempNode(std.TreeTempNode* self, std.TreeNodeAllocator* _Al_)
    {
        *(int*)self = (int)_Al_;
        *((int*)self + 1) = 0;
        return self;
    }

    internal unsafe static void MoveConstructTreeNodePointer(std.TreeNode** _Obj, std.TreeNode** source)
    {
        *(int*)_Obj = *(int*)source;
    }

    internal unsafe static std.TreeNode* ExchangeTreeNode(std.TreeNode** _Val, void** _New_val)
    {
        std.TreeNode* old = (std.TreeNode*)*(int*)_Val;
        *(int*)_Val = *(int*)_New_val;
        return old;
    }

    internal unsafe static void* VoidifyTreeValue(std.TreeValue* _It)
    {
        return (void*)_It;
    }

    internal unsafe static std.TreeNode** MoveTreeNodePointer(std.TreeNode** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Placement form: allocates nothing and returns the supplied address.
    /// </summary>
    internal unsafe static void* @new(uint size, void* _Where, __clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void delete(void* block, void* _Where, __clr_placement_new_t tag)
    {
    }

    internal unsafe static sbyte* _tcsncpy(sbyte* _Dst, sbyte* _Source, uint _Count)
    {
        // Uses `_mbsnbcpy`, so `_Count` is a byte count rather than a character count.
        return (sbyte*)_mbsnbcpy((byte*)_Dst, (byte*)_Source, _Count);
    }

    internal unsafe static int _tcscmp(sbyte* _s1, sbyte* _s2)
    {
        return _mbscmp((byte*)_s1, (byte*)_s2);
    }

    internal unsafe static int GetObject(void* h, int c, void* pv)
    {
        return GetObjectA(h, c, pv);
    }

    internal unsafe static int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return SendMessageA(hWnd, Msg, wParam, lParam);
    }

    internal static int AfxCrtErrorCheck(int error)
    {
        // Codes 0 and 80 pass through unchanged. Code 12 raises a memory exception, and every
        // other code raises an invalid-argument exception.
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
                // Returns 0 for unlisted codes, in contrast to the listed codes, which return the
                // code itself.
                return 0;
        }
    }

    /// <summary>
    /// Applies the same error mapping to the result of `memcpy_s`.
    /// </summary>
    internal unsafe static void CheckedMemcpy(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        // Codes 22 and 34 are not listed here but reach the default case, so they raise an
        // invalid-argument exception just as in `AfxCrtErrorCheck`.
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

    internal unsafe static ATL.CTime* CTime_Construct(ATL.CTime* self, long time)
    {
        *(long*)self = time;
        return self;
    }

    internal unsafe static CPoint* CPoint_Construct(CPoint* self, int initX, int initY)
    {
        *(int*)self = initX;
        *(int*)((nint)self + 4) = initY;
        return self;
    }

    internal unsafe static CRect* CRect_Construct(CRect* self, int l, int t, int r, int b)
    {
        *(int*)self = l;
        *(int*)((nint)self + 4) = t;
        *(int*)((nint)self + 8) = r;
        *(int*)((nint)self + 12) = b;
        return self;
    }

    internal unsafe static int CRect_Width(CRect* self)
    {
        // Right (the third int) minus left (the first int); the result is negative if the
        // rectangle is inverted.
        return *((int*)self + 2) - *(int*)self;
    }

    internal unsafe static int CRect_Height(CRect* self)
    {
        // Bottom (the fourth int) minus top (the second int).
        return *((int*)self + 3) - *((int*)self + 1);
    }

    internal static unsafe tagRECT* CRect_ToLPRECT(CRect* self)
    {
        return (tagRECT*)self;
    }

    internal unsafe static int CObArray_GetSize(CObArray* self)
    {
        // The element count is the third int of the array object.
        return *((int*)self + 2);
    }

    internal unsafe static int CObArray_GetUpperBound(CObArray* self)
    {
        // One less than the count, so an empty array gives -1.
        return *((int*)self + 2) - 1;
    }

    internal unsafe static int CObArray_Add(CObArray* self, CObject* newElement)
    {
        // The new element goes at the current size: an array of 5 elements receives index 5, and
        // `CObArray_SetAtGrow` extends it.
        int index = *((int*)self + 2);
        CObArray_SetAtGrow(self, index, newElement);
        return index;
    }

    internal unsafe static int CStringArray_GetUpperBound(CStringArray* self)
    {
        return *((int*)self + 2) - 1;
    }

    internal unsafe static ATL.CStringT* CStringArray_ElementAt(CStringArray* self, int nIndex)
    {
        // The index must lie in [0, size), with the size at int index 2; anything else raises an
        // invalid-argument exception.
        if (nIndex >= 0 && nIndex < *((int*)self + 2))
        {
            // Elements are 4 bytes each, starting from the data pointer at int index 1, so index 3
            // gives data + 12.
            return (ATL.CStringT*)((long)((long)nIndex * 4L + *((int*)self + 1)));
        }

        AfxThrowInvalidArgException();
        return null;
    }

    internal unsafe static void* CObject_New(uint nSize)
    {
        return @new(nSize);
    }

    internal unsafe static void RegisterBitmapRegistryExit()
    {
        // Registers `DestroyBitmapRegistry` to run at process exit.
        _atexit_m((delegate*<void>)(&DestroyBitmapRegistry));
    }

    internal unsafe static void InitializeBitmapRegistry()
    {
        // Builds the bitmap registry that `RegisterBitmapRegistryExit` later arranges to tear
        // down.
        ConstructBitmapRegistry();
    }

    internal unsafe static CWinApp* AfxGetApp()
    {
        // The application pointer is read from offset 4 of the module state.
        return (CWinApp*)*(int*)((nint)AfxGetModuleState() + 4);
    }

    internal unsafe static void* CGdiObject_GetSafeHandle(CGdiObject* self)
    {
        // A null wrapper gives a null handle; otherwise the handle is read from offset 4.
        return (self != null) ? (void*)*(int*)((nint)self + 4) : null;
    }

    internal unsafe static int CBrush_CreateHatchBrush(CBrush* self, int nIndex, uint crColor)
    {
        // `CGdiObject_Attach` binds the brush handle from `CreateHatchBrush` to the wrapper and
        // returns its result.
        return CGdiObject_Attach((CGdiObject*)self, CreateHatchBrush(nIndex, crColor));
    }

    internal unsafe static int CFont_CreateFontIndirect(CFont* self, tagLOGFONTA* lpLogFont)
    {
        // The font is created from the logical description and attached to the wrapper.
        return CGdiObject_Attach((CGdiObject*)self, CreateFontIndirectA(lpLogFont));
    }

    internal static unsafe CBitmap* CBitmap_FromHandle(HBITMAP__* hBitmap)
    {
        return (CBitmap*)CGdiObject_FromHandle((void*)hBitmap);
    }

    internal unsafe static int CRgn_CreateRectRgn(CRgn* self, int x1, int y1, int x2, int y2)
    {
        // The rectangular region handle is created from the two corners and attached to the
        // wrapper.
        return CGdiObject_Attach((CGdiObject*)self, CreateRectRgn(x1, y1, x2, y2));
    }

    internal unsafe static HDC__* CDC_GetSafeHdc(CDC* self)
    {
        // A null wrapper gives a null device context; otherwise the handle is read from offset 4.
        return (self != null) ? (HDC__*)*(int*)((nint)self + 4) : null;
    }

    internal unsafe static int CDC_CreateCompatibleDC(CDC* self, CDC* pDC)
    {
        // A null `pDC` passes a null handle, which makes `CreateCompatibleDC` create a memory DC
        // compatible with the screen.
        return CDC_Attach(self, CreateCompatibleDC(CDC_GetSafeHdc(pDC)));
    }
}
