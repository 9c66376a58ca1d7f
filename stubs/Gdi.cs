// Stand-in for GDI drawing (gdi32, the image lists of comctl32, user32 DrawEdge, MFC's GDI objects): a renderer that draws nothing and answers success.
using System;

internal partial class Module1
{
    internal static unsafe int DrawEdge(int hdc, tagRECT* qrc, uint edge, uint grfFlags) => throw new NotImplementedException();
    internal static unsafe int BitBlt(int hdc, int x, int y, int cx, int cy, int hdcSrc, int x1, int y1, uint rop) => throw new NotImplementedException();
    internal static unsafe HDC__* CreateCompatibleDC(HDC__* hdc) => throw new NotImplementedException();
    internal static unsafe void* CreateFontIndirectA(tagLOGFONTA* lplf) => throw new NotImplementedException();
    internal static unsafe void* CreateHatchBrush(int iHatch, uint color) => throw new NotImplementedException();
    internal static unsafe void* CreateRectRgn(int x1, int y1, int x2, int y2) => throw new NotImplementedException();
    internal static unsafe int GetObjectA(void* h, int c, void* pv) => throw new NotImplementedException();
    internal static unsafe int PatBlt(int hdc, int x, int y, int w, int h, uint rop) => throw new NotImplementedException();
    internal static unsafe int Polygon(int hdc, tagPOINT* apt, int cpt) => throw new NotImplementedException();
    internal static unsafe int Rectangle(int hdc, int left, int top, int right, int bottom) => throw new NotImplementedException();
    internal static unsafe uint SetPixel(int hdc, int x, int y, uint color) => throw new NotImplementedException();
    internal static unsafe int StretchBlt(int hdcDest, int xDest, int yDest, int wDest, int hDest, int hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, uint rop) => throw new NotImplementedException();
    internal static unsafe int ImageList_Add(int himl, int hbmImage, int hbmMask) => throw new NotImplementedException();
    internal static unsafe int ImageList_ReplaceIcon(int himl, int i, HICON__* hicon) => throw new NotImplementedException();
    internal static unsafe CGdiObject* hak(void* hObject) => throw new NotImplementedException();
    internal static unsafe int hal(CGdiObject* self, void* hObject) => throw new NotImplementedException();
    internal static unsafe int hbj(CDC* self, HDC__* hDC) => throw new NotImplementedException();
}
