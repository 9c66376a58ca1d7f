// Stand-in for the C++ standard library internals (vectors, trees, stream buffers, facets).
using System;

internal partial class Module1
{
    internal static unsafe void ThrowBadArrayNewLength() => throw new OutOfMemoryException("bad array new length");

    internal static unsafe void ThrowLengthError() => throw new ArgumentOutOfRangeException(null, "vector too long");

    /// <summary>
    /// The allocators' rule for blocks: 4096 bytes or more through AllocateManuallyVectorAligned
    /// (32-byte aligned), fewer through new, none for zero bytes.
    /// </summary>
    private static unsafe void* AllocateBytes(uint bytes)
    {
        if (bytes >= 4096u)
            return AllocateManuallyVectorAligned(bytes);
        return bytes != 0u ? @new(bytes) : null;
    }

    /// <summary>
    /// Gives a block back the way AllocateBytes made it: AllocateManuallyVectorAligned keeps the
    /// raw block's address in the word just below the aligned pointer.
    /// </summary>
    private static unsafe void DeallocateBytes(void* block, uint bytes)
    {
        if (bytes >= 4096u)
            delete((void*)(uint)*(int*)((nint)block - 4), bytes + 35u);
        else
            delete(block, bytes);
    }

    /// <summary>
    /// A vector grows by half its capacity, or to `newSize` when that is more, up to `max`.
    /// </summary>
    private static uint CalculateGrowth(uint capacity, uint newSize, uint max)
    {
        if (capacity > max - capacity / 2u)
            return max;
        uint geometric = capacity + capacity / 2u;
        return geometric < newSize ? newSize : geometric;
    }

    /// <summary>
    /// Frees a vector's storage (begin +0, capacity end +8) and sets its three pointers anew.
    /// </summary>
    private static unsafe void ChangeVectorStorage(void* self, void* first, uint usedBytes, uint capacityBytes)
    {
        int oldFirst = *(int*)self;
        if (oldFirst != 0)
            DeallocateBytes((void*)(uint)oldFirst, (uint)(*(int*)((nint)self + 8) - oldFirst));
        *(int*)self = (int)first;
        *(int*)((nint)self + 4) = (int)first + (int)usedBytes;
        *(int*)((nint)self + 8) = (int)first + (int)capacityBytes;
    }

    internal static unsafe void ReallocatePoints(std.PointVector* self, uint newCapacity)
    {
        uint size = PointVectorSize(self);
        tagPOINT* first = PointAllocatorAllocate(PointVectorAllocator(self), newCapacity);
        PointVectorMoveRange(self, (tagPOINT*)*(int*)self, (tagPOINT*)*(int*)((nint)self + 4), first);
        ChangeVectorStorage(self, first, size * 8u, newCapacity * 8u);
    }

    internal static unsafe void EmplacePoint(std.PointVector* self, tagPOINT* val)
    {
        int last = *(int*)((nint)self + 4);
        if (last != *(int*)((nint)self + 8))
        {
            *(long*)last = *(long*)val;
            *(int*)((nint)self + 4) = last + 8;
            return;
        }
        uint size = PointVectorSize(self);
        if (size == PointVectorMaxSize(self))
            ThrowLengthError();
        uint capacity = (uint)(*(int*)((nint)self + 8) - *(int*)self) >> 3;
        uint newCapacity = CalculateGrowth(capacity, size + 1u, PointVectorMaxSize(self));
        tagPOINT* first = PointAllocatorAllocate(PointVectorAllocator(self), newCapacity);
        // The new point is built before the old ones move, since `val` may lie among them.
        *(long*)((nint)first + (nint)(size * 8u)) = *(long*)val;
        PointVectorMoveRange(self, (tagPOINT*)*(int*)self, (tagPOINT*)last, first);
        ChangeVectorStorage(self, first, (size + 1u) * 8u, newCapacity * 8u);
    }

    internal static unsafe void TidyPointVector(std.PointVector* self) => ChangeVectorStorage(self, null, 0u, 0u);

    internal static unsafe tagPOINT* CopyMemmovePoints(tagPOINT* first, tagPOINT* last, tagPOINT* dest)
    {
        uint bytes = (uint)((nint)last - (nint)first);
        memmove(dest, first, bytes);
        return (tagPOINT*)((nint)dest + (nint)bytes);
    }

    /// <summary>
    /// Storage for one more PlyPoint at `whereptr`: the new block, whose slot for the new point
    /// the caller fills before PlyPointsMoveInto moves the old points round it.
    /// </summary>
    private static unsafe byte* PlyPointsGrow(std.PlyPointVector* self, out uint newCapacity)
    {
        uint size = PlyPointCount(self);
        if (size == 134217727u)
            ThrowLengthError();
        uint capacity = (uint)(*(int*)((nint)self + 8) - *(int*)self) >> 5;
        newCapacity = CalculateGrowth(capacity, size + 1u, 134217727u);
        return (byte*)AllocateBytes(GetSizeOfTreeNodes(newCapacity));
    }

    private static unsafe PlyPoint* PlyPointsMoveInto(std.PlyPointVector* self, uint whereptr, byte* first, uint newCapacity)
    {
        byte* oldFirst = (byte*)*(int*)self;
        byte* oldLast = (byte*)*(int*)((nint)self + 4);
        uint before = (uint)((byte*)whereptr - oldFirst);
        memmove(first, oldFirst, before);
        memmove(first + before + 32, (byte*)whereptr, (uint)(oldLast - (byte*)whereptr));
        ChangeVectorStorage(self, first, (uint)(oldLast - oldFirst) + 32u, newCapacity * 32u);
        return (PlyPoint*)(first + before);
    }

    internal static unsafe PlyPoint* EmplaceReallocate(std.PlyPointVector* self, uint whereptr, double* x, double* y, double* z)
    {
        byte* first = PlyPointsGrow(self, out uint newCapacity);
        ConstructPlyPoint(PlyPointVectorAllocator(self), (PlyPoint*)(first + (whereptr - (uint)*(int*)self)), x, y, z);
        return PlyPointsMoveInto(self, whereptr, first, newCapacity);
    }

    internal static unsafe PlyPoint* EmplaceReallocate(std.PlyPointVector* self, uint whereptr, double* x, double* y, double* z, byte* r, byte* g, byte* b)
    {
        byte* first = PlyPointsGrow(self, out uint newCapacity);
        ConstructColoredPlyPoint(PlyPointVectorAllocator(self), (PlyPoint*)(first + (whereptr - (uint)*(int*)self)), x, y, z, r, g, b);
        return PlyPointsMoveInto(self, whereptr, first, newCapacity);
    }

    internal static unsafe void TidyPlyPointVector(std.PlyPointVector* self) => ChangeVectorStorage(self, null, 0u, 0u);

    /// <summary>
    /// vector&lt;GDALColorEntry&gt;::_Clear_and_reserve_geometric: drops the entries and their
    /// block, then buys a block grown by ColorEntryVectorCalculateGrowth's rule.
    /// </summary>
    internal static unsafe void ColorEntryVectorClearAndReserveGeometric(std.ColorEntryVector* self, uint newSize)
    {
        if (newSize > ColorEntryVectorMaxSize(self))
            ThrowLengthError();
        uint newCapacity = ColorEntryVectorCalculateGrowth(self, newSize);
        ChangeVectorStorage(self, null, 0u, 0u);
        ChangeVectorStorage(self, AllocateBytes(newCapacity * 8u), 0u, newCapacity * 8u);
    }

    internal static unsafe std.TreeNode* AllocateTreeNodes(std.TreeNodeAllocator* al, uint count) => (std.TreeNode*)AllocateBytes(GetSizeOfTreeNodes(count));

    /// <summary>
    /// Buys a 32-byte tree node through the holder helpers (allocator +0, node +4): links all
    /// pointing at the head, red (byte 12 zero), not the head (byte 13 zero), the 16-byte value
    /// at +16.
    /// </summary>
    internal static unsafe std.TreeNode* BuyTreeNode(std.TreeNodeAllocator* al, std.TreeNode* myhead, std.TreeValue* val)
    {
        std.TreeTempNode* holder = (std.TreeTempNode*)@new(8u);
        InitTreeTempNode(holder, al);
        TreeTempNodeAllocate(holder);
        std.TreeNode* node = (std.TreeNode*)*(int*)((nint)holder + 4);
        memmove((void*)((nint)node + 16), val, 16u);
        *(int*)node = (int)myhead;
        *(int*)((nint)node + 4) = (int)myhead;
        *(int*)((nint)node + 8) = (int)myhead;
        *(short*)((nint)node + 12) = 0;
        node = TreeTempNodeRelease(holder);
        DestroyTreeTempNode(holder);
        delete(holder, 8u);
        return node;
    }

    /// <summary>
    /// basic_string compare, on a 24-byte string: 16 bytes of characters held in place (or a
    /// pointer to them once the capacity at +20 reaches 16), the length at +16.
    /// </summary>
    internal static unsafe int BasicStringCompare(std.BasicString* left, std.BasicString* right)
    {
        byte* l = *(uint*)((nint)left + 20) >= 16u ? (byte*)*(int*)left : (byte*)left;
        byte* r = *(uint*)((nint)right + 20) >= 16u ? (byte*)*(int*)right : (byte*)right;
        uint leftLength = *(uint*)((nint)left + 16);
        uint rightLength = *(uint*)((nint)right + 16);
        for (uint i = 0; i < leftLength && i < rightLength; i++)
        {
            if (l[i] != r[i])
                return l[i] < r[i] ? -1 : 1;
        }
        return leftLength < rightLength ? -1 : leftLength > rightLength ? 1 : 0;
    }

    // The stream buffer's get area, a plain layout of our own after the vtable word: first
    // (eback) at +4, next (gptr) at +8, end (egptr) at +12.
    internal static unsafe void InitStreamBuffer(std.StreamBuffer* self) => SetGetArea(self, 0, 0, 0);
    internal static unsafe sbyte* GetBackPosition(std.StreamBuffer* self) => (sbyte*)(uint)*(int*)((nint)self + 4);
    internal static unsafe sbyte* GetCurrentPosition(std.StreamBuffer* self) => (sbyte*)(uint)*(int*)((nint)self + 8);
    internal static unsafe sbyte* GetEndPosition(std.StreamBuffer* self) => (sbyte*)(uint)*(int*)((nint)self + 12);

    internal static unsafe sbyte* DecrementPosition(std.StreamBuffer* self)
    {
        *(int*)((nint)self + 8) -= 1;
        return GetCurrentPosition(self);
    }

    internal static unsafe void SetGetArea(std.StreamBuffer* self, sbyte* first, sbyte* next, sbyte* last) => SetGetArea(self, (int)first, (int)next, (int)last);

    internal static unsafe void SetGetArea(std.StreamBuffer* self, int first, int next, int last)
    {
        *(int*)((nint)self + 4) = first;
        *(int*)((nint)self + 8) = next;
        *(int*)((nint)self + 12) = last;
    }

    /// <summary>
    /// basic_filebuf::_Init: an empty get area (every read goes to the FILE), the FILE at +76 and
    /// no conversion facet at +56. `which` decides whether the buffer closes the FILE when it is
    /// destroyed: only a buffer that opened it (_Openfl) does, kept in the byte at +72.
    /// </summary>
    internal static unsafe void InitFileBuffer(std.FileBuffer* self, int file, std.FileBuffer._Initfl which)
    {
        InitStreamBuffer((std.StreamBuffer*)self);
        *(int*)((nint)self + 76) = file;
        *(int*)((nint)self + 56) = 0;
        *((byte*)self + 72) = (byte)(which == std.FileBuffer._Initfl._Openfl ? 1 : 0);
    }

    // ~basic_filebuf: the get area comes back from the one-byte store, and a buffer that opened
    // its FILE closes it, which flushes what is still buffered.
    internal static unsafe void DestroyFileBuffer(std.FileBuffer* self)
    {
        uint file = (uint)*(int*)((nint)self + 76);
        if (file == 0u)
            return;
        FileBufferResetBack(self);
        if (*((byte*)self + 72) != 0)
        {
            fclose((_iobuf*)file);
            InitFileBuffer(self, 0, std.FileBuffer._Initfl._Closefl);
        }
    }

    // A locale is a word that points at its conversion facet, 0 for the classic locale, whose
    // char-to-char facet is one shared object. A facet's word at +8 is nonzero when it never
    // converts.
    private static unsafe std.CodeConvert* classicCodeConvert;

    internal static unsafe std.CodeConvert* UseCodeConvertFacet(std.locale* loc)
    {
        if (*(int*)loc != 0)
            return (std.CodeConvert*)(uint)*(int*)loc;
        if (classicCodeConvert == null)
        {
            std.CodeConvert* facet = (std.CodeConvert*)@new(12u);
            *(int*)((nint)facet + 8) = 1;
            classicCodeConvert = facet;
        }
        return classicCodeConvert;
    }

    internal static unsafe bool AlwaysNoConversion(std.codecvt_base* self) => *(int*)((nint)self + 8) != 0;

    // The stream's basic_ios, a plain layout of our own after the vtable word: the ios_base part
    // owns its locale (a 4-byte block) at +4; basic_ios points at its stream buffer at +8 and its
    // tied stream at +12, owning neither.
    internal static unsafe void DestroyBasicIos(std.InputFileStream* self)
    {
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    internal static unsafe void DestroyIosBase(std.IosBase* self)
    {
        delete((void*)(uint)*(int*)((nint)self + 4), 4u);
        *(int*)((nint)self + 4) = 0;
    }
}
