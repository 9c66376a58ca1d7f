// Stand-in for the C++ standard library internals (vectors, trees, stream buffers, facets).
using System;

internal partial class Module1
{
    internal static unsafe sbyte* DecrementPosition(std.StreamBuffer* self) => throw new NotImplementedException();
    internal static unsafe void DestroyBasicIos(std.InputFileStream* self) => throw new NotImplementedException();
    internal static unsafe void DestroyIosBase(std.IosBase* self) => throw new NotImplementedException();
    internal static unsafe void edz() => throw new NotImplementedException();
    internal static unsafe void EmplacePoint(std.PointVector* self, tagPOINT* val) => throw new NotImplementedException();
    internal static unsafe PlyPoint* EmplaceReallocate(std.PlyPointVector* self, uint whereptr, double* x, double* y, double* z) => throw new NotImplementedException();
    internal static unsafe PlyPoint* EmplaceReallocate(std.PlyPointVector* self, uint whereptr, double* x, double* y, double* z, byte* r, byte* g, byte* b) => throw new NotImplementedException();
    internal static unsafe int evb(std.ir* left, std.ir* right) => throw new NotImplementedException();
    internal static unsafe std.avr* fjn(std.awv* al, uint count) => throw new NotImplementedException();
    internal static unsafe void fnf(std.ato* self, uint newSize) => throw new NotImplementedException();
    internal static unsafe std.avr* fpr(std.awv* al, std.avr* myhead, std.alq* val) => throw new NotImplementedException();
    internal static unsafe sbyte* GetCurrentPosition(std.StreamBuffer* self) => throw new NotImplementedException();
    internal static unsafe tagPOINT* gqz(tagPOINT* first, tagPOINT* last, tagPOINT* dest) => throw new NotImplementedException();
    internal static unsafe int gzh(std.StreamBuffer* self) => throw new NotImplementedException();
    internal static unsafe int gzk(std.StreamBuffer* self) => (int)GetBackPosition(self);
    internal static unsafe void haa(std.StreamBuffer* self, sbyte* first, sbyte* next, sbyte* last) => throw new NotImplementedException();
    internal static unsafe void haa(std.StreamBuffer* self, int first, int next, int last) => throw new NotImplementedException();
    internal static unsafe void InitFileBuffer(std.FileBuffer* self, int file, std.FileBuffer._Initfl which) => throw new NotImplementedException();
    internal static unsafe void ReallocatePoints(std.PointVector* self, uint newCapacity) => throw new NotImplementedException();
    internal static unsafe void ThrowLengthError() => throw new NotImplementedException();
    internal static unsafe void TidyPlyPointVector(std.PlyPointVector* self) => throw new NotImplementedException();
    internal static unsafe void TidyPointVector(std.PointVector* self) => throw new NotImplementedException();
    internal static unsafe std.CodeConvert* UseCodeConvertFacet(std.locale* loc) => throw new NotImplementedException();
    internal static unsafe bool AlwaysNoConversion(std.codecvt_base* self) => throw new NotImplementedException();
    internal static unsafe void InitStreamBuffer(std.StreamBuffer* self) => throw new NotImplementedException();
    internal static unsafe sbyte* GetBackPosition(std.StreamBuffer* self) => throw new NotImplementedException();
}
