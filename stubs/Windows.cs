// Stand-in for the Windows API (user32, gdi32, comctl32, kernel32, oleaut32) that the program calls.
using System;

internal partial class Module1
{
    internal static unsafe int ClientToScreen(int hWnd, tagPOINT* lpPoint) => throw new NotImplementedException();
    internal static unsafe int DrawEdge(int hdc, tagRECT* qrc, uint edge, uint grfFlags) => throw new NotImplementedException();
    internal static unsafe int EnableWindow(int hWnd, int bEnable) => throw new NotImplementedException();
    internal static unsafe int GetClientRect(int hWnd, tagRECT* lpRect) => throw new NotImplementedException();
    internal static unsafe int GetParent(int hWnd) => throw new NotImplementedException();
    internal static unsafe int InvalidateRect(int hWnd, tagRECT* lpRect, int bErase) => throw new NotImplementedException();
    internal static unsafe int KillTimer(int hWnd, uint uIDEvent) => throw new NotImplementedException();
    internal static unsafe HICON__* LoadIconA(int hInstance, sbyte* lpIconName) => throw new NotImplementedException();
    internal static unsafe int PostMessageA(int hWnd, uint Msg, uint wParam, int lParam) => throw new NotImplementedException();
    internal static unsafe int ScreenToClient(int hWnd, tagPOINT* lpPoint) => throw new NotImplementedException();
    internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, int lParam) => throw new NotImplementedException();
    internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, sbyte* lParam) => throw new NotImplementedException();
    internal static unsafe int SendMessageA(int hWnd, uint Msg, int* wParam, int* lParam) => throw new NotImplementedException();
    internal static unsafe int SendMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam) => throw new NotImplementedException();
    internal static unsafe int SetWindowLongA(int hWnd, int nIndex, void* dwNewLong) => throw new NotImplementedException();
    internal static unsafe int UpdateWindow(int hWnd) => throw new NotImplementedException();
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
    internal static unsafe void Sleep(uint dwMilliseconds) => throw new NotImplementedException();
}
