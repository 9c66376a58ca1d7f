// Stand-in for GDI drawing (gdi32, the image lists of comctl32, user32 DrawEdge, MFC's GDI objects): a renderer that draws nothing and answers success.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    // The GDI objects made here, by handle, with what GetObject tells of each (null for the kinds
    // it does not describe: regions and DCs).
    private static readonly Dictionary<int, byte[]> gdiObjects = new Dictionary<int, byte[]>();
    // The MFC object attached to each GDI handle (MFC's handle map).
    private static readonly Dictionary<int, int> gdiWrappers = new Dictionary<int, int>();
    // The number of images in each image list.
    private static readonly Dictionary<int, int> imageCounts = new Dictionary<int, int>();
    private static int nextGdiHandle = 0x40000;

    private static unsafe void* NewGdiObject(byte[] description)
    {
        lock (gdiObjects)
        {
            nextGdiHandle += 4;
            gdiObjects.Add(nextGdiHandle, description);
            return (void*)nextGdiHandle;
        }
    }

    // Drawing: nothing is drawn. Each call answers as Win32 does when it succeeds, and fails
    // without a DC.
    internal static unsafe int DrawEdge(int hdc, tagRECT* qrc, uint edge, uint grfFlags) => hdc != 0 ? 1 : 0;
    internal static unsafe int BitBlt(int hdc, int x, int y, int cx, int cy, int hdcSrc, int x1, int y1, uint rop) => hdc != 0 ? 1 : 0;
    internal static unsafe int PatBlt(int hdc, int x, int y, int w, int h, uint rop) => hdc != 0 ? 1 : 0;
    internal static unsafe int Polygon(int hdc, tagPOINT* apt, int cpt) => hdc != 0 ? 1 : 0;
    internal static unsafe int Rectangle(int hdc, int left, int top, int right, int bottom) => hdc != 0 ? 1 : 0;
    internal static unsafe int StretchBlt(int hdcDest, int xDest, int yDest, int wDest, int hDest, int hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, uint rop) => hdcDest != 0 ? 1 : 0;

    /// <summary>
    /// Answers the colour the pixel was set to, or CLR_INVALID without a DC.
    /// </summary>
    internal static unsafe uint SetPixel(int hdc, int x, int y, uint color) => hdc != 0 ? color : uint.MaxValue;

    internal static unsafe HDC__* CreateCompatibleDC(HDC__* hdc) => (HDC__*)NewGdiObject(null);

    internal static unsafe void* CreateRectRgn(int x1, int y1, int x2, int y2) => NewGdiObject(null);

    /// <summary>
    /// The font keeps its LOGFONTA (60 bytes) for GetObject.
    /// </summary>
    internal static unsafe void* CreateFontIndirectA(tagLOGFONTA* lplf)
    {
        if (lplf == null)
            return null;
        byte[] logFont = new byte[60];
        Marshal.Copy((IntPtr)lplf, logFont, 0, logFont.Length);
        return NewGdiObject(logFont);
    }

    /// <summary>
    /// Hatch styles are HS_HORIZONTAL (0) to HS_DIAGCROSS (5). The brush keeps its LOGBRUSH
    /// (BS_HATCHED = 2, colour, hatch) for GetObject.
    /// </summary>
    internal static unsafe void* CreateHatchBrush(int iHatch, uint color)
    {
        if (iHatch < 0 || iHatch > 5)
            return null;
        byte[] logBrush = new byte[12];
        BitConverter.GetBytes(2).CopyTo(logBrush, 0);
        BitConverter.GetBytes(color).CopyTo(logBrush, 4);
        BitConverter.GetBytes(iHatch).CopyTo(logBrush, 8);
        return NewGdiObject(logBrush);
    }

    /// <summary>
    /// Copies up to c bytes of the object's description; with no buffer, answers its size. 0 for
    /// an unknown handle or a kind GetObject does not describe.
    /// </summary>
    internal static unsafe int GetObjectA(void* h, int c, void* pv)
    {
        byte[] description;
        lock (gdiObjects)
        {
            if (!gdiObjects.TryGetValue((int)h, out description) || description == null)
                return 0;
        }
        if (pv == null)
            return description.Length;
        int count = Math.Max(0, Math.Min(c, description.Length));
        Marshal.Copy(description, 0, (IntPtr)pv, count);
        return count;
    }

    /// <summary>
    /// Appends one image; answers its index, or -1 without a list or an image.
    /// </summary>
    internal static unsafe int ImageList_Add(int himl, int hbmImage, int hbmMask)
    {
        if (himl == 0 || hbmImage == 0)
            return -1;
        lock (imageCounts)
        {
            imageCounts.TryGetValue(himl, out int count);
            imageCounts[himl] = count + 1;
            return count;
        }
    }

    /// <summary>
    /// Index -1 appends the icon; an existing index is replaced in place. Answers the index, or -1.
    /// </summary>
    internal static unsafe int ImageList_ReplaceIcon(int himl, int i, HICON__* hicon)
    {
        if (himl == 0 || hicon == null)
            return -1;
        lock (imageCounts)
        {
            imageCounts.TryGetValue(himl, out int count);
            if (i == -1)
            {
                imageCounts[himl] = count + 1;
                return count;
            }
            return i >= 0 && i < count ? i : -1;
        }
    }

    /// <summary>
    /// CGdiObject::FromHandle: the object attached to the handle, or else a temporary one that
    /// holds the handle at +4, kept from then on; null for no handle.
    /// </summary>
    internal static unsafe CGdiObject* CGdiObject_FromHandle(void* hObject)
    {
        if (hObject == null)
            return null;
        lock (gdiWrappers)
        {
            if (!gdiWrappers.TryGetValue((int)hObject, out int wrapper))
            {
                wrapper = (int)@new(8);
                *(int*)(wrapper + 4) = (int)hObject;
                gdiWrappers[(int)hObject] = wrapper;
            }
            return (CGdiObject*)wrapper;
        }
    }

    /// <summary>
    /// CGdiObject::Attach: the object holds the handle at +4; FALSE for no handle.
    /// </summary>
    internal static unsafe int CGdiObject_Attach(CGdiObject* self, void* hObject)
    {
        if (hObject == null)
            return 0;
        *(int*)((byte*)self + 4) = (int)hObject;
        lock (gdiWrappers)
            gdiWrappers[(int)hObject] = (int)self;
        return 1;
    }

    /// <summary>
    /// CDC::Attach: the DC object holds the handle at +4; FALSE for no handle.
    /// </summary>
    internal static unsafe int CDC_Attach(CDC* self, HDC__* hDC)
    {
        if (hDC == null)
            return 0;
        *(int*)((byte*)self + 4) = (int)hDC;
        return 1;
    }
}
