using System;
using Xunit;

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
}
