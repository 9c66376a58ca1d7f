/*
 * Tests Module1's native helpers on raw blocks from the program's allocator @new, filled in by
 * hand at the byte offsets the helpers read. It covers growing vectors of points, PLY points and
 * GDAL colour entries, MFC arrays and archives, handle slots found by reflection, libc FILE
 * wrappers and file buffers, string helpers, Qt map and list nodes, tree nodes, single pointer
 * slots, and MFC geometry and globals. Pointers are stored and compared as 32-bit words, matching
 * the 4-byte slots of these layouts.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading;
using Xunit;
using static Module1;

// Native objects laid out at the offsets the code reads (vectors: begin +0, end +4, capacity +8).
[Collection("native")]
public unsafe class ContainerTests
{
    static byte* New(uint n) => (byte*)@new(n);
    static int W(void* p, int off) => *(int*)((byte*)p + off);
    static bool Empty(void* v) => W(v, 0) == 0 && W(v, 4) == 0 && W(v, 8) == 0;

    [Fact]
    public void PointVectorKeepsEveryPointAsItGrows()
    {
        var v = ConstructPointVector((std.PointVector*)New(12));
        var p = (int*)New(8);
        for (int i = 0; i < 600; i++)
        {
            p[0] = i;
            p[1] = -i;
            PushBackPoint(v, (tagPOINT*)p);
            // At the fifth push (i == 4) the 4 points of capacity are full, so capacity grows by
            // half to 6 points, and 6 × 8 bytes gives the 48 checked here.
            Assert.True(i != 4 || W(v, 8) - W(v, 0) == 48); // 4 grows by half to 6
        }
        // 600 points of 8 bytes take 4800 bytes.
        int* d = (int*)GetPointData(v);
        Assert.True(PointCount(v) == 600 && (int)d % 32 == 0); // past 4096 bytes AllocateManuallyVectorAligned's block
        for (int i = 0; i < 600; i++)
            Assert.True(d[2 * i] == i && d[2 * i + 1] == -i);
        DestroyPointVector(v);
        Assert.True(Empty(v));
        // p still holds 599 and -599, the last values written to it, and the check after the
        // reserves reads them back.
        PushBackPoint(v, (tagPOINT*)p);
        ReservePoints(v, 10); // reserving only grows
        int data = W(v, 0);
        ReservePoints(v, 5);
        // 10 points × 8 bytes gives a capacity of 80; the smaller reserve keeps both the block and
        // that capacity.
        Assert.True(W(v, 0) == data && W(v, 8) - data == 80 && *(int*)GetPointData(v) == 599);
        // 536870912 points × 8 bytes is 4294967296, one more than a 32-bit size can hold, so the
        // request is refused.
        Assert.Throws<ArgumentOutOfRangeException>(() => ReservePoints(v, 536870912u));
    }

    [Fact]
    public void PlyPointVectorKeepsPlainAndColouredPoints()
    {
        var v = ConstructPlyPointVector((std.PlyPointVector*)New(12));
        var x = (double*)New(24);
        var c = New(3);
        for (int i = 0; i < 300; i++)
        {
            x[0] = x[2] = i;
            c[0] = c[2] = (byte)i;
            if (i % 2 == 0)
                EmplaceBackPoint(v, x, x + 1, x + 2);
            else
                EmplaceBackPoint(v, x, x + 1, x + 2, c, c + 1, c + 2);
        }
        var d = (byte*)GetPlyPointData(v);
        // Each PLY point takes 32 bytes, so 300 of them end 9600 bytes after the start; the third
        // coordinate sits at +16 and the third colour byte at +26, which the plain points leave 0.
        Assert.True(PlyPointCount(v) == 300 && (byte*)GetPlyPointEnd(v) == d + 9600);
        for (int i = 0; i < 300; i++)
            Assert.True(*(double*)(d + 32 * i + 16) == i && d[32 * i + 26] == (i % 2 == 0 ? 0 : (byte)i));
        int capacity = W(v, 8);
        ClearPlyPoints(v);
        // Clearing drops the count to 0 but keeps the allocated capacity, unlike
        // DestroyPlyPointVector after it, which empties all three words.
        Assert.True(PlyPointCount(v) == 0 && W(v, 8) == capacity);
        DestroyPlyPointVector(v);
        Assert.True(Empty(v));
    }

    // An archive storing into a buffer (start +0, position +4, end +8); Load loads what it stored.
    static CArchive* Archive()
    {
        // Words 0 to 2 cover a 16-byte buffer as start, position and end, so storing begins at the
        // start.
        var a = (int*)New(28);
        a[0] = a[1] = (int)New(16);
        a[2] = a[0] + 16;
        return (CArchive*)a;
    }

    static void Load(CArchive* ar)
    {
        // The stored range becomes the range to read: end moves to where storing stopped, position
        // goes back to the start, and word 6 (+24) is set to 1 so that the serializers load
        // instead of store.
        var a = (int*)ar;
        a[2] = a[1];
        a[1] = a[0];
        a[6] = 1;
    }

    [Fact]
    public void VisionArraysStoreToAnArchiveAndLoadBack()
    {
        BeamArray* beams = (BeamArray*)New(20), beams2 = (BeamArray*)New(20);
        CameraIdArray* ids = (CameraIdArray*)New(20), ids2 = (CameraIdArray*)New(20);
        var b = (CTrimbleVisionDialog.Beam*)New(8);
        for (int i = 0; i < 40; i++)
        {
            ConstructBeam(b, i, -i);
            // Each Add returns the index the element got, 0 to 39; the same 8-byte block, holding
            // the floats i and -i, fills both arrays.
            Assert.True(BeamArrayAdd(beams, b) == i && CameraIdArrayAdd(ids, (CTrimbleVisionDialog.CameraId*)b) == i);
        }
        *(float*)BeamArrayElementAt(beams, 5) = 99f;
        // Element 5 was overwritten with 99 before storing, so the loaded copy shows the change,
        // while element 7 keeps its constructed 7.
        var ar = Archive();
        BeamArraySerialize(beams, ar);
        CameraIdArraySerialize(ids, ar);
        Load(ar);
        BeamArraySerialize(beams2, ar);
        CameraIdArraySerialize(ids2, ar);
        Assert.True(BeamArrayGetSize(beams2) == 40 && CameraIdArrayGetSize(ids2) == 40);
        Assert.True(*(float*)BeamArrayGetAt(beams2, 5) == 99f && *(float*)CameraIdArrayElementAt(ids2, 7) == 7f);
        Assert.Equal(-39f, *(float*)((byte*)BeamArrayGetAt(beams2, 39) + 4));
        BeamArrayRemoveAll(beams2);
        Assert.True(BeamArrayGetSize(beams2) == 0 && W(beams2, 4) == 0);
        Assert.Throws<CInvalidArgException>(() => BeamArrayGetAt(beams, 40));
        Assert.Throws<CInvalidArgException>(() => BeamArrayElementAt(beams, -1));
        Assert.Throws<CInvalidArgException>(() => CameraIdArrayElementAt(ids, 40));
        // SerializeWordElements: a read short of the values throws endOfFile (3).
        uint* v = (uint*)New(40);
        // v[8] = 8000 is stored as the ninth of 10 values; loading 9 values into v + 1 puts it in
        // v[9] and leaves only one stored value, so a read of 2 falls short.
        v[8] = 8000;
        SerializeWordElements(ar = Archive(), v, 10);
        Load(ar);
        SerializeWordElements(ar, v + 1, 9);
        Assert.Equal(8000u, v[9]);
        Assert.Equal(3, Assert.Throws<CArchiveException>(() => SerializeWordElements(ar, v, 2)).Cause);
        Assert.Throws<CInvalidArgException>(() => SerializeWordElements(ar, null, 1));
    }

    // An object of an SDK interface.
    class Stand : RealProxy
    {
        /// <summary>
        /// A RealProxy gives a transparent proxy of any interface type, so a slot typed by an SDK
        /// interface has an object whose identity the getters can be checked against; Invoke
        /// answers every call with null.
        /// </summary>
        public Stand(Type t) : base(t) { }
        public override IMessage Invoke(IMessage msg) => null;
    }

    // Every slot family: made empty it holds a handle with no target; assigned (or made with
    // one) each getter gives the object back; freed it holds 0.
    [Fact]
    public void EveryHandleSlotCreatesAssignsGetsAndFrees()
    {
        // Each family is found from its free method (a name ending in RootFree, or FreeHandle) by
        // the type of its first parameter. Its other methods are split by name and return type.
        // Single throws when a family has more than one assign or free method of that shape, so
        // adding such a method breaks the test.
        var all = typeof(Module1).GetMethods(BindingFlags.Static | BindingFlags.NonPublic);
        int made = 0, got = 0;
        foreach (var t in all.Where(m => m.Name.EndsWith("RootFree") || m.Name == "FreeHandle").Select(m => m.GetParameters()[0].ParameterType))
        {
            var fs = all.Where(m => m.GetParameters().FirstOrDefault()?.ParameterType == t).ToList();
            var makes = fs.Where(m => m.Name.Contains("Create") || m.Name.Contains("Alloc")).ToList();
            var assign = fs.Single(m => m.ReturnType.IsPointer && !makes.Contains(m));
            var getters = fs.Where(m => !m.ReturnType.IsPointer && m.ReturnType != typeof(void)).ToList();
            var free = fs.Single(m => m.ReturnType == typeof(void));
            Type tt = assign.GetParameters()[1].ParameterType;
            // Classes are made with GetUninitializedObject, so no constructor runs; only the
            // reference is compared.
            object target = tt.IsInterface ? new Stand(tt).GetTransparentProxy() : FormatterServices.GetUninitializedObject(tt);
            got += getters.Count;
            foreach (var make in makes)
            {
                made++;
                int* slot = (int*)New(4);
                object p = (IntPtr)slot;
                // A make with only the slot parameter creates an empty handle, which each getter
                // must read as null until assign stores the target.
                bool empty = make.GetParameters().Length == 1;
                make.Invoke(null, empty ? new[] { p } : new[] { p, target });
                Assert.NotEqual(0, *slot);
                if (empty)
                {
                    Assert.All(getters, g => Assert.Null(g.Invoke(null, new[] { p })));
                    assign.Invoke(null, new[] { p, target });
                }
                Assert.All(getters, g => Assert.Same(target, g.Invoke(null, new[] { p })));
                free.Invoke(null, new[] { p });
                Assert.Equal(0, *slot);
            }
        }
        // The totals count 22 makes and 25 getters over all families, so adding or removing such a
        // method changes them.
        Assert.Equal((22, 25), (made, got));
    }

    [DllImport("libc")] static extern IntPtr tmpfile();
    [DllImport("libc")] static extern void rewind(IntPtr f);
    [DllImport("libc")] static extern IntPtr fopen(string path, string mode);
    [DllImport("libc")] static extern int ftrylockfile(IntPtr f);
    [DllImport("libc")] static extern void funlockfile(IntPtr f);

    /// <summary>
    /// ftrylockfile succeeds on a FILE that the calling thread already holds, since stdio locks
    /// count per owning thread, so the lock is probed from a new thread; nonzero means another
    /// thread holds it.
    /// </summary>
    static int TryLockElsewhere(IntPtr f)
    {
        int busy = 0;
        var t = new Thread(() => { if ((busy = ftrylockfile(f)) == 0) funlockfile(f); });
        t.Start();
        t.Join();
        return busy;
    }

    [Fact]
    public void FilesAndTheFileBufferHandOnToLibc()
    {
        var f = (_iobuf*)New(8); // the program's FILE: a word holding libc's FILE*
        IntPtr file = *(IntPtr*)f = tmpfile();
        var b = (sbyte*)New(1);
        // -1 is written as the byte 0xFF, and reading it back gives -1 with a true result, so the
        // end of the file shows only in the false return after the two bytes.
        Assert.True(FilePutByte((sbyte)'A', f) && FilePutByte(-1, f));
        rewind(file);
        Assert.True(FileGetByte(b, f) && *b == 'A');
        Assert.True(FileGetByte(b, f) && *b == -1); // 0xFF is a byte, not the end
        Assert.True(FileUngetByte(b, f) && FileGetByte(b, f) && *b == -1);
        Assert.False(FileGetByte(b, f));

        var fb = (std.FileBuffer*)New(88);
        // With no FILE at +76 yet, SetBuffer fails and the buffer reports closed; once +76 holds
        // f, a 1-byte buffer is refused and a 64-byte one is taken without touching the FILE.
        Assert.True(SetBuffer(fb, null, 0) == null && !FileBufferIsOpen(fb));
        *(int*)((byte*)fb + 76) = (int)f;
        Assert.True(SetBuffer(fb, (sbyte*)New(64), 1) == null); // a buffer needs 2 bytes
        Assert.True(SetBuffer(fb, (sbyte*)New(64), 64) == fb && W(fb, 76) == (int)f);
        Lock(fb);
        // While the file buffer holds its lock, another thread cannot take the FILE's lock; after
        // Unlock it can.
        Assert.NotEqual(0, TryLockElsewhere(file));
        Unlock(fb);
        Assert.Equal(0, TryLockElsewhere(file));

        // Without a converter the character goes back to the FILE.
        rewind(file);
        Assert.True(PutBackFail(fb, 'x') == 'x' && FileGetByte(b, f) && *b == 'x');
        // With one it waits in the one-byte store at +60; a second has no room.
        var loc = (int*)New(4);
        *loc = (int)New(12); // a facet that converts
        InitConversion(fb, (std.locale*)loc);
        // InitConversion keeps the locale's facet at +56 when the locale's first word is nonzero,
        // and puts 0 there when that word is 0.
        Assert.Equal(*loc, W(fb, 56));
        Assert.True(PutBackFail(fb, 'y') == 'y' && ((byte*)fb)[60] == 'y' && PutBackFail(fb, 'z') == -1);
        FileBufferResetBack(fb);
        Assert.Equal('z', PutBackFail(fb, 'z'));
        *loc = 0; // the classic locale never converts
        InitConversion(fb, (std.locale*)loc);
        Assert.Equal(0, W(fb, 56));
        FileBufferInitConverter(fb, (std.CodeConvert*)New(12));
        Assert.NotEqual(0, W(fb, 56));

        // The FILE* at +100 is the file buffer's own +76 slot, since 24 + 76 = 100, and +128
        // points back at that file buffer.
        var s = New(136); // an ifstream: file buffer +24 (FILE* +100), basic_ios +120 (locale +124, buffer +128)
        string path = System.IO.Path.GetTempFileName();
        var w = (_iobuf*)New(8);
        *(IntPtr*)w = fopen(path, "w");
        *(int*)(s + 100) = (int)w;
        *(int*)(s + 124) = (int)New(4);
        *(int*)(s + 128) = (int)(s + 24);
        Assert.True(SetBuffer((std.FileBuffer*)(s + 24), (sbyte*)New(64), 64) != null && FilePutByte((sbyte)'B', w));
        Assert.True(IsOpen((std.InputFileStream*)s));
        DestroyInputFileStream((std.InputFileStream*)s);
        // The buffer that set up its FILE closes it with the stream, writing out what it held.
        Assert.True(W(s, 100) == 0 && W(s, 124) == 0 && W(s, 128) == 0);
        Assert.Equal("B", System.IO.File.ReadAllText(path));
        System.IO.File.Delete(path);
        int eof = -1, ch = 0xFF;
        // CharTraitsNotEof maps EOF (-1) to 0, and CharTraitsToIntType widens the byte 0xFF to
        // 255, not -1, so it cannot be taken for EOF.
        Assert.True(CharTraitsNotEof(&eof) == 0 && CharTraitsToIntType((sbyte*)&ch) == 255);
    }

    [Fact]
    public void StringsSearchCopyCompareAndMapErrors()
    {
        sbyte* h = NativeLayout.NativeString("abcabd"), ab = NativeLayout.NativeString("ab"), d = (sbyte*)New(8);
        // In "abcabd" the first character outside "ab" is 'c' at 2; with an empty set any
        // character qualifies, so the search from 4 gives 4.
        Assert.True(FindFirstNotOf(h, 6, 0, ab, 2, default) == 2 && FindFirstNotOf(h, 6, 4, ab, 0, default) == 4);
        // From position 3 the 'c' at 2 is already behind, so "dc" first matches 'd' at 5; an empty
        // set matches nothing and gives uint.MaxValue.
        Assert.True(FindFirstOf(h, 6, 3, NativeLayout.NativeString("dc"), 2, default) == 5 && FindFirstOf(h, 6, 0, ab, 0, default) == uint.MaxValue);
        // _tcsncpy pads with zeros up to the count, which is why d[3], set to 9 here, reads 0
        // afterwards.
        d[3] = 9;
        _tcsncpy(d, ab, 4);
        Assert.True(d[1] == 'b' && d[3] == 0 && _tcscmp(ab, h) < 0 && _tcscmp(ab, d) == 0);
        CheckedMemcpy(d, 8, h, 6);
        Assert.True(d[5] == 'd');
        // A 6-byte source does not fit a 2-byte destination: the call throws and leaves the
        // destination cleared.
        Assert.Throws<CInvalidArgException>(() => CheckedMemcpy(d, 2, h, 6));
        Assert.True(d[0] == 0); // cleared
        Assert.Throws<CInvalidArgException>(() => CheckedMemcpy(d, 8, null, 6));
        // 80 (STRUNCATE) comes back unchanged, ENOMEM (12) throws CMemoryException and ERANGE (34)
        // throws CInvalidArgException.
        Assert.Equal(80, AfxCrtErrorCheck(80));
        Assert.Throws<CMemoryException>(() => AfxCrtErrorCheck(12));
        Assert.Throws<CInvalidArgException>(() => AfxCrtErrorCheck(34));
    }

    [Fact]
    public void CStringFieldsFillCompareAndEmpty()
    {
        var g = New(32); // seven CStrings, then a flag at +28
        for (int i = 0; i < 7; i++)
        {
            // Each of the seven 4-byte CStrings gets a 2-character buffer, written as "s0" to
            // "s6", so the third, at +8, holds "s2".
            var text = CSimpleStringT_GetBuffer((ATL.CSimpleStringT*)(g + 4 * i), 2);
            text[0] = (sbyte)'s';
            text[1] = (sbyte)('0' + i);
            text[2] = 0;
        }
        g[28] = 1;
        Assert.True(StringEquals((ATL.CStringT*)(g + 8), NativeLayout.NativeString("s2")) && !StringEquals((ATL.CStringT*)g, NativeLayout.NativeString("s2")));
        GenericSensorProperties_Clear((GenericSensorProperties*)g);
        // Clear zeros all seven string words and the flag at +28.
        Assert.True(Enumerable.Range(0, 7).All(i => W(g, 4 * i) == 0) && g[28] == 0 && StringEquals((ATL.CStringT*)g, NativeLayout.NativeString("")));
        var crs = New(92);
        Assert.Equal(0, *CCRS_GetName((CCRS*)crs));
        // The CSensorStatut at +84 keeps a word at +4 within it (+88 in the CCRS), which Release
        // sets to 0.
        CSensorStatut_Release((CSensorStatut*)(crs + 84));
        Assert.Equal(0, W(crs, 88));
    }

    // A QMap node: parent and colour +0, left +4, right +8, key +12, value +16.
    static byte* QNode(byte* key, int color, byte* left, byte* right)
    {
        // Parent and colour share word 0, so passing colour 1 with no children makes a root with
        // no parent. The key goes in both +12 and +16, and the key block's first word counts
        // references, starting at 1.
        var n = (int*)New(32);
        n[0] = color;
        n[1] = (int)left;
        n[2] = (int)right;
        n[3] = n[4] = (int)key;
        return (byte*)n;
    }

    [Fact]
    public void QtAndGdalContainersCopyWalkAssignAndFree()
    {
        var key = New(16);
        *(int*)key = 1;
        byte* a = QNode(key, 0, null, null), b = QNode(key, 0, null, null), root = QNode(key, 1, a, b), d = New(24);
        var copy = (byte*)QMapNode_Copy((QMapNode*)root, (QMapData*)d);
        byte* ca = (byte*)W(copy, 4), cb = (byte*)W(copy, 8);
        // Copying three nodes that share one key raises its count from 1 to 4 and records 3 nodes
        // at +4 of the new map data; the copied root keeps colour 1 and has no parent.
        Assert.True(W(d, 4) == 3 && W(key, 0) == 4 && W(copy, 0) == 1 && ca != a);
        // The copied children point back to the copied root, and the value word at +16 is copied
        // as it stands; each node adds only one count, so the total stays 4 rather than 7.
        Assert.True(W(ca, 0) == (int)copy && W(cb, 0) == (int)copy && W(cb, 16) == (int)key);
        var list = New(32); // QList data: begin +8, end +12, slots from +16
        *(int*)(list + 8) = 1;
        *(int*)(list + 12) = 3;
        for (int i = 0; i < 4; i++)
            *(int*)(list + 16 + 4 * i) = (int)key;
        // Only the slots from begin (1) up to before end (3), slots 1 and 2, are released, which
        // takes the key's count from 4 down to 2.
        QList_Dealloc(null, (QListData.Data*)list);
        Assert.Equal(2, W(key, 0));
        var pos = New(4); // CList nodes: next +0, data +8
        *(int*)pos = (int)a;
        *(int*)a = (int)b;
        // GetNext returns the node's data at +8 and moves the position to the node's next, here
        // from a to b.
        Assert.True(CList_GetNext(null, (__POSITION**)pos) == a + 8 && W(pos, 0) == (int)b);

        byte* v = New(12), e = New(48);
        e[40] = 7;
        // Colour entries are 8 bytes, so the first range is 5 entries (40 bytes), which sets both
        // size and capacity to 40.
        ColorEntryVectorAssignRange((std.ColorEntryVector*)v, (GDALColorEntry*)e, (GDALColorEntry*)(e + 40), default);
        int first = W(v, 0);
        Assert.True(W(v, 8) - first == 40 && W(v, 4) - first == 40);
        // Three entries (24 bytes) fit the capacity, so the block is reused, and e[40], the 7,
        // lands at +16 of it since 40 - 24 = 16.
        ColorEntryVectorAssignRange((std.ColorEntryVector*)v, (GDALColorEntry*)(e + 24), (GDALColorEntry*)(e + 48), default);
        Assert.True(W(v, 0) == first && W(v, 4) - first == 24 && ((byte*)first)[16] == 7);
        ColorEntryVectorAssignRange((std.ColorEntryVector*)v, (GDALColorEntry*)e, (GDALColorEntry*)(e + 48), default);
        Assert.Equal(56, W(v, 8) - W(v, 0)); // 5 grows by half to 7

        // Tree nodes (left +0, right +8, colour and head flag +12/+13, value +16) under a head.
        byte* head = New(32), tree = New(8);
        // The head's flag at +13 marks it as the head; the tree's first word points to the head,
        // and +4 holds a size of 3.
        head[13] = 1;
        *(int*)tree = (int)head;
        *(int*)(tree + 4) = 3;
        var nodes = new int[3];
        for (int i = 0; i < 3; i++)
        {
            byte* n = (byte*)TreeBuyNodeWithValue((std.Tree*)tree, (std.TreeValue*)(e + 32));
            // Each new node's +8 points at the head and its colour at +12 is 0; the value copied
            // from e + 32 puts e[40]'s 7 at +24 of the node.
            Assert.True(W(n, 8) == (int)head && W(n, 12) == 0 && n[24] == 7);
            nodes[i] = (int)n;
        }
        *(int*)nodes[0] = nodes[1];
        *(int*)(nodes[0] + 8) = nodes[2];
        // With nodes[1] and nodes[2] hung at +0 and +8 of nodes[0], erasing from nodes[0] frees
        // all three; sorting both sides below makes the check independent of the order the freed
        // nodes come back in.
        EraseTree(null, null, (std.TreeNode*)nodes[0]);
        // Freed, the three nodes are the next three handed out.
        Assert.Equal(nodes.OrderBy(n => n), new[] { 0, 1, 2 }.Select(i => (int)AllocateTreeNodes(null, 1)).OrderBy(n => n));

        var holder = New(8);
        StringMapTempNodeAllocate(InitStringMapTempNode((std.StringMapTempNode*)holder, null));
        // After allocation the temporary node holder has its node at +4; 100 nodes come 32-byte
        // aligned, and a count of 0 gives null.
        Assert.True(W(holder, 4) != 0 && (int)AllocateStringMapNodes(null, 100) % 32 == 0 && AllocateStringMapNodes(null, 0) == null);
        Assert.Throws<OutOfMemoryException>(() => AllocateStringMapNodes(null, 97612894u));
    }

    // A QVariant (data +0, type +8) holding a QString inline: the map copy counts one more
    // reference on it, as on the key, so freeing both maps frees it once.
    [Fact]
    public void MapCopyCountsTheStringHeldInAVariant()
    {
        byte* key = New(16), text = New(16);
        *(int*)key = *(int*)text = 1;
        byte* node = QNode(key, 1, null, null);
        *(int*)(node + 16) = (int)text;
        *(int*)(node + 24) = 10;
        QMapNode_Copy((QMapNode*)node, (QMapData*)New(24));
        // Both the key and the string held in the variant go from 1 to 2 after the single node is
        // copied.
        Assert.True(W(key, 0) == 2 && W(text, 0) == 2);
    }

    // Pointers live in 4-byte slots: each of these reads and writes its own slot only, whatever
    // the word after it holds.
    static int* Slots(int* s)
    {
        // The third word, 0x12345678, is a marker that must survive each call, showing that only 4
        // bytes per pointer are read or written.
        s[0] = 0x10001000;
        s[1] = 0x10002000;
        s[2] = 0x12345678;
        return s;
    }

    [Fact]
    public void PointerSlotsAreReadAndWrittenAsFourBytes()
    {
        int* s = (int*)New(12);
        SwapCharPointers((sbyte**)Slots(s), (sbyte**)(s + 1));
        Assert.True(s[0] == 0x10002000 && s[1] == 0x10001000 && s[2] == 0x12345678);
        // ExchangeTreeNode stores the second slot's value into the first and returns the first's
        // old value, leaving the second slot as it was.
        Assert.True(ExchangeTreeNode((std.TreeNode**)Slots(s), (std.TreeNode**)(s + 1)) == (std.TreeNode*)0x10001000 && s[1] == 0x10002000 && s[2] == 0x12345678);
        Assert.True(ExchangeTreeNode((std.TreeNode**)Slots(s), (void**)(s + 1)) == (std.TreeNode*)0x10001000 && s[0] == 0x10002000);
        Assert.True(ExchangeStringMapNode((std.StringMapNode**)Slots(s), (void**)(s + 1)) == (std.StringMapNode*)0x10001000 && s[0] == 0x10002000);
        // Slots is not called again here, so the previous exchange's 0x10002000 is still in s[0],
        // and these reads return it.
        Assert.True(UnwrapColorEntryIterator((GDALColorEntry**)s) == (GDALColorEntry*)0x10002000 && LoadColorEntryPointer((GDALColorEntry**)s) == (GDALColorEntry*)0x10002000);
        Assert.True(GetKeyTupleKey((std.KeyTuple*)s) == (CPLString*)0x10002000 && UnwrapPointIterator((tagPOINT**)s) == (tagPOINT*)0x10002000);
        // A GDI object's handle at +4; a CDC's attribute DC follows its DC handle.
        Assert.True(CGdiObject_GetSafeHandle((CGdiObject*)Slots(s)) == (void*)0x10002000 && CDC_GetSafeHdc((CDC*)s) == (HDC__*)0x10002000);
        // The module state is shared, so word 2 is changed to the marker only to show that
        // AfxGetApp reads word 1, and it is put back right after.
        int* state = (int*)AfxGetModuleState();
        int app = state[1], next = state[2];
        state[2] = 0x12345678;
        Assert.True(AfxGetApp() == (CWinApp*)app);
        state[2] = next;
    }

    [Fact]
    public void MfcCollectionsGeometryAndTheGlobal()
    {
        var arr = (CObArray*)New(20);
        for (int i = 0; i < 10; i++)
            Assert.Equal(i, CObArray_Add(arr, (CObject*)(i + 100)));
        // Ten adds fill indexes 0 to 9, and the tenth pointer, 109, sits at +36 of the data block,
        // since 9 × 4 = 36.
        Assert.True(CObArray_GetSize(arr) == 10 && CObArray_GetUpperBound(arr) == 9 && W((void*)W(arr, 4), 36) == 109);
        var sa = (CStringArray*)New(20);
        *(int*)((byte*)sa + 4) = (int)New(8);
        *(int*)((byte*)sa + 8) = 2;
        // The array's data is at +4 and its size at +8; with size 2 the upper bound is 1, and
        // element 1 is 4 bytes past the data.
        Assert.True(CStringArray_GetUpperBound(sa) == 1 && (int)CStringArray_ElementAt(sa, 1) == W(sa, 4) + 4);
        Assert.Throws<CInvalidArgException>(() => CStringArray_ElementAt(sa, 2));
        Assert.Throws<CInvalidArgException>(() => CStringArray_ElementAt(sa, -1));
        var r = CRect_Construct((CRect*)New(16), 10, 20, 70, 50);
        // From (10, 20) to (70, 50) the width is 70 - 10 = 60 and the height is 50 - 20 = 30.
        Assert.True(CRect_Width(r) == 60 && CRect_Height(r) == 30 && (void*)CRect_ToLPRECT(r) == r);
        var pt = CPoint_Construct((CPoint*)New(8), 3, -4);
        var t = CTime_Construct((ATL.CTime*)New(8), 1L << 40);
        Assert.True(W(pt, 0) == 3 && W(pt, 4) == -4 && *(long*)t == 1L << 40);
        InitializeBitmapRegistry();
        Assert.True(bitmapRegistry != null && GetBitmapRegistry() == bitmapRegistry);
        RegisterBitmapRegistryExit(); // DestroyBitmapRegistry, registered for the exit, destroys it
        RunAtExit();
        Assert.True(bitmapRegistry == null);
    }
}
