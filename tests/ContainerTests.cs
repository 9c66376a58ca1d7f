using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using Xunit;
using Beam = CTrimbleVisionDialog.Beam;
using CameraId = CTrimbleVisionDialog.CameraId;

// Containers, files and strings as the native side lays them out: vectors begin +0/end +4/
// capacity +8, CArray data +4/size +8, file buffer FILE* +76, archive mode +24.
[Collection("native")]
public unsafe class ContainerTests
{
    static byte* New(uint n) => (byte*)Module1.@new(n);
    static int W(void* p, int off) => *(int*)((byte*)p + off);

    [Fact]
    public void PointVectorKeepsEveryPointAsItGrows()
    {
        var v = (std.PointVector*)New(12);
        Module1.ConstructPointVector(v);
        var p = New(8);
        for (int i = 0; i < 600; i++)
        {
            *(int*)p = i;
            *(int*)(p + 4) = -i;
            Module1.PushBackPoint(v, (tagPOINT*)p);
            if (i == 4)
                Assert.Equal(6, (W(v, 8) - W(v, 0)) / 8); // 4 grows by half to 6
        }
        Assert.Equal(600u, Module1.PointCount(v));
        int* d = (int*)Module1.GetPointData(v);
        for (int i = 0; i < 600; i++)
            Assert.True(d[2 * i] == i && d[2 * i + 1] == -i);
        Assert.Equal(0, (int)d % 32); // past 4096 bytes the block is fme's
        Module1.DestroyPointVector(v);
        Assert.True(W(v, 0) == 0 && W(v, 4) == 0 && W(v, 8) == 0);
    }

    [Fact]
    public void ReservePointsOnlyGrowsAndStopsAtTheLimit()
    {
        var v = Module1.ConstructPointVector((std.PointVector*)New(12));
        var p = New(8);
        *(int*)p = 7;
        Module1.PushBackPoint(v, (tagPOINT*)p);
        Module1.ReservePoints(v, 10);
        int data = W(v, 0);
        Assert.Equal(10, (W(v, 8) - data) / 8);
        Module1.ReservePoints(v, 5);
        Assert.True(W(v, 0) == data && W(v, 8) - data == 80);
        Assert.Equal(7, *(int*)Module1.GetPointData(v));
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.ReservePoints(v, 536870912u));
        Module1.DestroyPointVector(v);
    }

    [Fact]
    public void PlyPointVectorKeepsPlainAndColouredPoints()
    {
        var v = Module1.ConstructPlyPointVector((std.PlyPointVector*)New(12));
        var x = (double*)New(24);
        var c = New(3);
        for (int i = 0; i < 300; i++)
        {
            x[0] = i; x[1] = i + 0.5; x[2] = -i;
            c[0] = (byte)i; c[1] = 1; c[2] = 2;
            if (i % 2 == 0)
                Module1.EmplaceBackPoint(v, x, x + 1, x + 2);
            else
                Module1.EmplaceBackPoint(v, x, x + 1, x + 2, c, c + 1, c + 2);
        }
        Assert.Equal(300u, Module1.PlyPointCount(v));
        var d = (byte*)Module1.GetPlyPointData(v);
        Assert.Equal((long)(d + 300 * 32), (long)(byte*)Module1.GetPlyPointEnd(v));
        for (int i = 0; i < 300; i++)
        {
            byte* q = d + i * 32;
            Assert.True(*(double*)q == i && *(double*)(q + 8) == i + 0.5 && *(double*)(q + 16) == -i);
            Assert.Equal(i % 2 == 0 ? 0 : (byte)i, q[24]);
            Assert.Equal(i % 2 == 0 ? 0 : 2, q[26]);
        }
        int capacity = W(v, 8);
        Module1.ClearPlyPoints(v);
        Assert.True(Module1.PlyPointCount(v) == 0 && W(v, 8) == capacity);
        Module1.DestroyPlyPointVector(v);
        Assert.True(W(v, 0) == 0 && W(v, 4) == 0 && W(v, 8) == 0);
    }

    // An archive over a 16-byte buffer (start +0, position +4, end +8); storing while mode +24 is 0.
    static CArchive* Archive()
    {
        var a = (int*)New(28);
        a[0] = a[1] = (int)New(16);
        a[2] = a[0] + 16;
        return (CArchive*)a;
    }

    // Loads back what was stored: the data ends where storing stopped; mode bit 0 set.
    static void Load(CArchive* ar)
    {
        var a = (int*)ar;
        a[2] = a[1];
        a[1] = a[0];
        a[6] = 1;
    }

    [Fact]
    public void VisionArraysStoreToAnArchiveAndLoadBack()
    {
        var beams = (bzf*)New(20);
        var ids = (cbe*)New(20);
        var b = (Beam*)New(8);
        for (int i = 0; i < 40; i++)
        {
            Module1.ConstructBeam(b, i, -i);
            Assert.Equal(i, Module1.BeamArrayAdd(beams, b));
            Assert.Equal(i, Module1.CameraIdArrayAdd(ids, (CameraId*)b));
        }
        *(float*)Module1.BeamArrayElementAt(beams, 5) = 99f;
        var ar = Archive();
        Module1.BeamArraySerialize(beams, ar);
        Module1.CameraIdArraySerialize(ids, ar);
        Load(ar);
        var beams2 = (bzf*)New(20);
        var ids2 = (cbe*)New(20);
        Module1.BeamArraySerialize(beams2, ar);
        Module1.CameraIdArraySerialize(ids2, ar);
        Assert.True(Module1.BeamArrayGetSize(beams2) == 40 && Module1.CameraIdArrayGetSize(ids2) == 40);
        Assert.Equal(99f, *(float*)Module1.BeamArrayGetAt(beams2, 5));
        Assert.Equal(-39f, *(float*)((byte*)Module1.BeamArrayGetAt(beams2, 39) + 4));
        Assert.Equal(7f, *(float*)Module1.CameraIdArrayElementAt(ids2, 7));
        Module1.BeamArrayRemoveAll(beams2);
        Assert.True(Module1.BeamArrayGetSize(beams2) == 0 && W(beams2, 4) == 0);
        Assert.Equal(1, Module1.CameraIdArrayIsEmpty((cbe*)New(20)));
    }

    [Fact]
    public void VisionArraysRejectIndexesOutOfRange()
    {
        var beams = (bzf*)New(20);
        Module1.BeamArrayAdd(beams, (Beam*)New(8));
        Assert.Throws<CInvalidArgException>(() => Module1.BeamArrayGetAt(beams, 1));
        Assert.Throws<CInvalidArgException>(() => Module1.BeamArrayElementAt(beams, -1));
        Assert.Throws<CInvalidArgException>(() => Module1.CameraIdArrayElementAt((cbe*)New(20), 0));
    }

    [Fact]
    public void FkxWritesAndReadsValuesAndAShortReadThrows()
    {
        var v = (uint*)New(40);
        for (uint i = 0; i < 10; i++)
            v[i] = i * 1000u;
        var ar = Archive();
        Module1.fkx(ar, v, 10);
        Load(ar);
        var back = (uint*)New(40);
        Module1.fkx(ar, back, 9);
        Assert.Equal(8000u, back[8]);
        var e = Assert.Throws<CArchiveException>(() => Module1.fkx(ar, back, 2));
        Assert.Equal(3, e.Cause);
        Assert.Throws<CInvalidArgException>(() => Module1.fkx(ar, null, 1));
    }

    // An object of an SDK interface, for the slots to hold.
    class Stand : RealProxy
    {
        public Stand(Type t) : base(t) { }
        public override IMessage Invoke(IMessage msg) => throw new NotSupportedException();
    }

    // Each slot family, found by its slot type: made empty it holds a live handle with no target;
    // assigned (or made with a target) every getter gives the object back; freed it holds 0.
    [Fact]
    public void EveryHandleSlotCreatesAssignsGetsAndFrees()
    {
        var slotTypes = new[] { typeof(JoystickHandle), typeof(bzr), typeof(bzs), typeof(bzt), typeof(bzu), typeof(bzv), typeof(bzw), typeof(bzx), typeof(bzy), typeof(bzz), typeof(caa), typeof(JoystickControlHandle), typeof(cac), typeof(SearchDelegateHandle), typeof(SearchHandle), typeof(FrameHandle), typeof(VisionDelegateHandle), typeof(FocusFeatureHandle), typeof(VideoFeatureHandle), typeof(SensorHandle) };
        int made = 0, got = 0;
        foreach (var t in slotTypes)
        {
            var fs = typeof(Module1).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Where(m => m.GetParameters().FirstOrDefault()?.ParameterType == t.MakePointerType()).ToList();
            var makes = fs.Where(m => m.ReturnType.IsPointer && (m.Name.Contains("Create") || m.Name.Contains("Alloc"))).ToList();
            var assign = fs.Single(m => m.ReturnType.IsPointer && !makes.Contains(m));
            var getters = fs.Where(m => !m.ReturnType.IsPointer && m.ReturnType != typeof(void)).ToList();
            var free = fs.Single(m => m.ReturnType == typeof(void));
            Type tt = assign.GetParameters()[1].ParameterType;
            object target = tt.IsInterface ? new Stand(tt).GetTransparentProxy() : FormatterServices.GetUninitializedObject(tt);
            got += getters.Count;
            foreach (var make in makes)
            {
                made++;
                int* slot = (int*)New(4);
                object p = (IntPtr)slot;
                make.Invoke(null, make.GetParameters().Length == 1 ? new[] { p } : new[] { p, target });
                Assert.True(*slot != 0 && getters.Count > 0, t.Name);
                if (make.GetParameters().Length == 1)
                {
                    Assert.All(getters, g => Assert.Null(g.Invoke(null, new[] { p })));
                    assign.Invoke(null, new[] { p, target });
                }
                Assert.All(getters, g => Assert.Same(target, g.Invoke(null, new[] { p })));
                free.Invoke(null, new[] { p });
                Assert.Equal(0, *slot);
            }
        }
        Assert.Equal((22, 25), (made, got));
    }

    [DllImport("libc")] static extern IntPtr tmpfile();
    [DllImport("libc")] static extern void rewind(IntPtr f);
    [DllImport("libc")] static extern int ftrylockfile(IntPtr f);
    [DllImport("libc")] static extern void funlockfile(IntPtr f);

    static int TryLockElsewhere(IntPtr f) => Task.Run(() =>
    {
        int busy = ftrylockfile(f);
        if (busy == 0)
            funlockfile(f);
        return busy;
    }).Result;

    [Fact]
    public void FilesAndTheFileBufferHandOnToLibc()
    {
        var f = (_iobuf*)New(8); // the program's FILE: a word holding libc's FILE*
        IntPtr file = *(IntPtr*)f = tmpfile();
        var b = (sbyte*)New(1);
        Assert.True(Module1.FilePutByte((sbyte)'A', f) && Module1.FilePutByte(-1, f));
        rewind(file);
        Assert.True(Module1.FileGetByte(b, f) && *b == 'A');
        Assert.True(Module1.FileGetByte(b, f) && *b == -1); // 0xFF is a byte, not the end
        Assert.True(Module1.FileUngetByte(b, f) && Module1.FileGetByte(b, f) && *b == -1);
        Assert.False(Module1.FileGetByte(b, f));

        var fb = (std.FileBuffer*)New(88);
        Assert.True(Module1.SetBuffer(fb, null, 0) == null && !Module1.FileBufferIsOpen(fb));
        *(int*)((byte*)fb + 76) = (int)f;
        Assert.True(Module1.SetBuffer(fb, (sbyte*)New(64), 1) == null); // a buffer needs 2 bytes
        Assert.True(Module1.SetBuffer(fb, (sbyte*)New(64), 64) == fb && W(fb, 76) == (int)f);
        Module1.Lock(fb);
        Assert.NotEqual(0, TryLockElsewhere(file));
        Module1.Unlock(fb);
        Assert.Equal(0, TryLockElsewhere(file));

        // Without a converter the character goes back to the FILE.
        rewind(file);
        Assert.Equal('x', Module1.PutBackFail(fb, 'x'));
        Assert.True(Module1.FileGetByte(b, f) && *b == 'x');
        // With one it waits in the one-byte store at +60; a second has no room.
        var loc = (int*)New(4);
        *loc = (int)New(12); // a facet that converts
        Module1.InitConversion(fb, (std.locale*)loc);
        Assert.Equal(*loc, W(fb, 56));
        Assert.True(Module1.PutBackFail(fb, 'y') == 'y' && ((byte*)fb)[60] == 'y');
        Assert.Equal(-1, Module1.PutBackFail(fb, 'z'));
        Module1.FileBufferResetBack(fb);
        Assert.Equal('z', Module1.PutBackFail(fb, 'z'));
        *loc = 0; // the classic locale never converts
        Module1.InitConversion(fb, (std.locale*)loc);
        Assert.Equal(0, W(fb, 56));
        Module1.FileBufferInitConverter(fb, (std.ath*)New(12));
        Assert.NotEqual(0, W(fb, 56));

        var stream = (std.InputFileStream*)New(136); // basic_ios at +120: locale +124, buffer +128
        *(int*)((byte*)stream + 100) = (int)f;
        *(int*)((byte*)stream + 124) = (int)New(4);
        *(int*)((byte*)stream + 128) = (int)fb;
        Assert.True(Module1.IsOpen(stream));
        Module1.DestroyInputFileStream(stream);
        Assert.True(W(stream, 124) == 0 && W(stream, 128) == 0);
        int eof = -1, ch = 0xFF;
        Assert.True(Module1.CharTraitsNotEof(&eof) == 0 && Module1.CharTraitsToIntType((sbyte*)&ch) == 255);
    }

    static sbyte* S(string s)
    {
        var p = New((uint)s.Length + 1);
        for (int i = 0; i < s.Length; i++)
            p[i] = (byte)s[i];
        return (sbyte*)p;
    }

    [Fact]
    public void StringsSearchCopyCompareAndMapErrors()
    {
        sbyte* h = S("abcabd"), ab = S("ab");
        Assert.Equal(2u, Module1.fgn(h, 6, 0, ab, 2, default));
        Assert.Equal(4u, Module1.fgn(h, 6, 4, ab, 0, default));
        Assert.Equal(5u, Module1.fgr(h, 6, 3, S("dc"), 2, default));
        Assert.Equal(uint.MaxValue, Module1.fgr(h, 6, 0, ab, 0, default));
        var d = (sbyte*)New(8);
        d[3] = 9;
        Module1._tcsncpy(d, ab, 4);
        Assert.True(d[1] == 'b' && d[3] == 0);
        Assert.True(Module1._tcscmp(ab, h) < 0 && Module1._tcscmp(ab, d) == 0);
        Module1.fqe(d, 8, h, 6);
        Assert.True(d[5] == 'd');
        Assert.Throws<CInvalidArgException>(() => Module1.fqe(d, 2, h, 6));
        Assert.Equal(0, d[0]);
        Assert.Throws<CInvalidArgException>(() => Module1.fqe(d, 8, null, 6));
        Assert.Equal(80, Module1.AfxCrtErrorCheck(80));
        Assert.Throws<CMemoryException>(() => Module1.AfxCrtErrorCheck(12));
        Assert.Throws<CInvalidArgException>(() => Module1.AfxCrtErrorCheck(34));
    }

    [Fact]
    public void CStringFieldsFillCompareAndEmpty()
    {
        var g = New(32); // seven CStrings, then a flag at +28
        for (int i = 0; i < 7; i++)
        {
            var text = (byte*)Module1.gys((ATL.avg*)(g + 4 * i), 2);
            text[0] = (byte)'s';
            text[1] = (byte)('0' + i);
            text[2] = 0;
        }
        g[28] = 1;
        Assert.True(Module1.StringEquals((ATL.gi*)(g + 8), S("s2")) && !Module1.StringEquals((ATL.gi*)g, S("s2")));
        Module1.GenericSensorProperties_Clear((GenericSensorProperties*)g);
        for (int i = 0; i < 7; i++)
            Assert.Equal(0, W(g, 4 * i));
        Assert.True(g[28] == 0 && Module1.StringEquals((ATL.gi*)g, S("")));
        var crs = New(92);
        Assert.Equal(0, *Module1.CCRS_GetName((CCRS*)crs));
        Module1.CSensorStatut_Release((CSensorStatut*)(crs + 84));
        Assert.Equal(0, W(crs, 88));
    }
}
