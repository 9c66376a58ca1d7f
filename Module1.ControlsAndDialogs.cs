using System.Runtime.InteropServices;
using Trimble.Ssi.Interfaces.Joystick;

internal partial class Module1
{
    /// <summary>
    /// Every CDC_ wrapper reads the device-context handle from the int at byte 4 of self, with no
    /// null check. It passes the other arguments through unchanged and returns the GDI result.
    /// </summary>
    internal static unsafe int CDC_DrawEdge(CDC* self, tagRECT* lpRect, uint nEdge, uint nFlags)
    {
        return DrawEdge(*(int*)((byte*)self + 4), lpRect, nEdge, nFlags);
    }

    internal static unsafe int CDC_Polygon(CDC* self, tagPOINT* lpPoints, int nCount)
    {
        return Polygon(*(int*)((byte*)self + 4), lpPoints, nCount);
    }

    internal static unsafe int CDC_Rectangle(CDC* self, int x1, int y1, int x2, int y2)
    {
        return Rectangle(*(int*)((byte*)self + 4), x1, y1, x2, y2);
    }

    /// <summary>
    /// The RECT is read as four ints at bytes 0, 4, 8 and 12 (left, top, right, bottom). So
    /// {10,20,110,70} draws the same box as CDC_Rectangle(self,10,20,110,70).
    /// </summary>
    internal static unsafe int CDC_Rectangle(CDC* self, tagRECT* lpRect)
    {
        return Rectangle(
            *(int*)((byte*)self + 4),
            *(int*)lpRect,
            *(int*)((byte*)lpRect + 4),
            *(int*)((byte*)lpRect + 8),
            *(int*)((byte*)lpRect + 12));
    }

    internal static unsafe int CDC_PatBlt(CDC* self, int x, int y, int nWidth, int nHeight, uint dwRop)
    {
        return PatBlt(*(int*)((byte*)self + 4), x, y, nWidth, nHeight, dwRop);
    }

    /// <summary>
    /// A null source CDC goes as handle 0, which suits only raster operations that ignore the
    /// source, such as a pattern fill.
    /// </summary>
    internal static unsafe int CDC_BitBlt(
        CDC* self,
        int x,
        int y,
        int nWidth,
        int nHeight,
        CDC* pSrcDC,
        int xSrc,
        int ySrc,
        uint dwRop)
    {
        return BitBlt(
            *(int*)((byte*)self + 4),
            x,
            y,
            nWidth,
            nHeight,
            (pSrcDC == null) ? 0 : *(int*)((byte*)pSrcDC + 4),
            xSrc,
            ySrc,
            dwRop);
    }

    /// <summary>
    /// Handle rules as in CDC_BitBlt. The nSrcWidth by nSrcHeight source area is stretched or
    /// shrunk to nWidth by nHeight.
    /// </summary>
    internal static unsafe int CDC_StretchBlt(
        CDC* self,
        int x,
        int y,
        int nWidth,
        int nHeight,
        CDC* pSrcDC,
        int xSrc,
        int ySrc,
        int nSrcWidth,
        int nSrcHeight,
        uint dwRop)
    {
        return StretchBlt(
            *(int*)((byte*)self + 4),
            x,
            y,
            nWidth,
            nHeight,
            (pSrcDC == null) ? 0 : *(int*)((byte*)pSrcDC + 4),
            xSrc,
            ySrc,
            nSrcWidth,
            nSrcHeight,
            dwRop);
    }

    internal static unsafe uint CDC_SetPixel(CDC* self, int x, int y, uint crColor)
    {
        return SetPixel(*(int*)((byte*)self + 4), x, y, crColor);
    }

    /// <summary>
    /// Null-safe: a null list gives a null handle instead of a read through the pointer.
    /// </summary>
    internal static unsafe _IMAGELIST* CImageList_GetSafeHandle(CImageList* self)
    {
        return (_IMAGELIST*)((self == null) ? 0 : *(int*)((byte*)self + 4));
    }

    /// <summary>
    /// Each CBitmap's handle comes from byte 4, and a null mask is sent as 0. ImageList_Add returns
    /// the index of the first new image, or -1 on failure.
    /// </summary>
    internal static unsafe int CImageList_Add(CImageList* self, CBitmap* pbmImage, CBitmap* pbmMask)
    {
        return ImageList_Add(
            *(int*)((byte*)self + 4),
            (pbmImage == null) ? 0 : *(int*)((byte*)pbmImage + 4),
            (pbmMask == null) ? 0 : *(int*)((byte*)pbmMask + 4));
    }

    /// <summary>
    /// ImageList_ReplaceIcon with index -1 appends the icon rather than replacing one, so the
    /// result is the new icon's index.
    /// </summary>
    internal static unsafe int CImageList_Add(CImageList* self, HICON__* hIcon)
    {
        return ImageList_ReplaceIcon(*(int*)((byte*)self + 4), -1, hIcon);
    }

    /// <summary>
    /// Every CWnd wrapper reads the window handle from the int at byte 32 of self. SendMessageA
    /// waits for the window procedure and returns its result.
    /// </summary>
    internal static unsafe int CWnd_SendMessage(CWnd* self, uint message, uint wParam, int lParam)
    {
        return SendMessageA(*(int*)((byte*)self + 32), message, wParam, lParam);
    }

    /// <summary>
    /// Makes the same call as CWnd_SendMessage.
    /// </summary>
    internal static unsafe int CWnd_SendMessageEx(CWnd* self, uint message, uint wParam, int lParam)
    {
        return SendMessageA(*(int*)((byte*)self + 32), message, wParam, lParam);
    }

    /// <summary>
    /// PostMessageA queues the message and returns at once, nonzero on success, without waiting for
    /// a handler.
    /// </summary>
    internal static unsafe int CWnd_PostMessage(CWnd* self, uint message, uint wParam, int lParam)
    {
        return PostMessageA(*(int*)((byte*)self + 32), message, wParam, lParam);
    }

    /// <summary>
    /// Sends WM_SETFONT (48) with the handle from byte 4 of the CFont. A null font sends 0, which
    /// selects the system font. bRedraw goes in lParam, and the control repaints only when it is
    /// nonzero.
    /// </summary>
    internal static unsafe void CWnd_SetFont(CWnd* self, CFont* pFont, int bRedraw)
    {
        SendMessageA(*(int*)((byte*)self + 32), 48u, (pFont == null) ? 0u : *(uint*)((byte*)pFont + 4), bRedraw);
    }

    internal static unsafe void CWnd_GetClientRect(CWnd* self, tagRECT* lpRect)
    {
        GetClientRect(*(int*)((byte*)self + 32), lpRect);
    }

    internal static unsafe void CWnd_ClientToScreen(CWnd* self, tagPOINT* lpPoint)
    {
        ClientToScreen(*(int*)((byte*)self + 32), lpPoint);
    }

    internal static unsafe void CWnd_ScreenToClient(CWnd* self, tagPOINT* lpPoint)
    {
        ScreenToClient(*(int*)((byte*)self + 32), lpPoint);
    }

    /// <summary>
    /// A null rectangle invalidates the whole client area. Painting happens at the next WM_PAINT,
    /// not here.
    /// </summary>
    internal static unsafe void CWnd_Invalidate(CWnd* self, int bErase)
    {
        InvalidateRect(*(int*)((byte*)self + 32), null, bErase);
    }

    internal static unsafe int CWnd_KillTimer(CWnd* self, uint nIDEvent)
    {
        return KillTimer(*(int*)((byte*)self + 32), nIDEvent);
    }

    /// <summary>
    /// FromHandle wraps the parent's window handle in a CWnd pointer.
    /// </summary>
    internal static unsafe CWnd* CWnd_GetParent(CWnd* self)
    {
        return FromHandle(GetParent(*(int*)((byte*)self + 32)));
    }

    /// <summary>
    /// The key arguments are unused. CWnd_Default hands the message being processed to default
    /// processing.
    /// </summary>
    internal static unsafe void CWnd_OnKeyDown(CWnd* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        CWnd_Default(self);
    }

    internal static unsafe void CWnd_OnKeyUp(CWnd* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        CWnd_Default(self);
    }

    internal static unsafe void CWnd_DoDataExchange(CWnd* self, CDataExchange* pDX)
    {
    }

    /// <summary>
    /// EnableWindow with 0 disables the window, and CWnd_Enable passes 1 to enable it.
    /// </summary>
    internal static unsafe void CWnd_Disable(CWnd* self)
    {
        EnableWindow(*(int*)((byte*)self + 32), 0);
    }

    internal static unsafe void CWnd_Enable(CWnd* self)
    {
        EnableWindow(*(int*)((byte*)self + 32), 1);
    }

    /// <summary>
    /// The id is cut to 16 bits, the integer-resource form of a template name. So 65536 + 100 would
    /// name template 100.
    /// </summary>
    internal static unsafe int CDialog_Create(CDialog* self, uint nIDTemplate, CWnd* pParentWnd)
    {
        return CDialog_CreateFromTemplateName(self, (ushort)nIDTemplate, pParentWnd);
    }

    /// <summary>
    /// BM_GETCHECK (240) answers 0 for unchecked, 1 for checked and 2 for indeterminate.
    /// </summary>
    internal static unsafe int CButton_GetCheck(CButton* self)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 240u, 0u, 0);
    }

    internal static unsafe void CButton_SetCheck(CButton* self, int nCheck)
    {
        SendMessageA(*(int*)((byte*)self + 32), 241u, (uint)nCheck, 0);
    }

    /// <summary>
    /// LB_GETCURSEL (392) gives -1 when no item is selected.
    /// </summary>
    internal static unsafe int CListBox_GetCurSel(CListBox* self)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 392u, 0u, 0);
    }

    /// <summary>
    /// LB_SETCURSEL (390). Passing -1 clears the selection, and the call then returns -1 even
    /// though it worked.
    /// </summary>
    internal static unsafe int CListBox_SetCurSel(CListBox* self, int nSelect)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 390u, (uint)nSelect, 0);
    }

    /// <summary>
    /// LB_ADDSTRING (384) sends the string pointer as lParam and returns the new item's index. In a
    /// sorted list that index need not be the last.
    /// </summary>
    internal static unsafe int CListBox_AddString(CListBox* self, sbyte* lpszItem)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 384u, 0u, lpszItem);
    }

    /// <summary>
    /// LB_RESETCONTENT (388) removes every item.
    /// </summary>
    internal static unsafe void CListBox_ResetContent(CListBox* self)
    {
        SendMessageA(*(int*)((byte*)self + 32), 388u, 0u, 0);
    }

    /// <summary>
    /// CB_GETCURSEL (327) gives -1 when nothing is selected. The UpdateControls methods below rely
    /// on this value.
    /// </summary>
    internal static unsafe int CComboBox_GetCurSel(CComboBox* self)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 327u, 0u, 0);
    }

    /// <summary>
    /// CB_SETCURSEL (334). A value of -1 clears the selection.
    /// </summary>
    internal static unsafe int CComboBox_SetCurSel(CComboBox* self, int nSelect)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 334u, (uint)nSelect, 0);
    }

    /// <summary>
    /// CB_ADDSTRING (323) returns the new item's index.
    /// </summary>
    internal static unsafe int CComboBox_AddString(CComboBox* self, sbyte* lpszString)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 323u, 0u, lpszString);
    }

    internal static unsafe void CComboBox_ResetContent(CComboBox* self)
    {
        SendMessageA(*(int*)((byte*)self + 32), 331u, 0u, 0);
    }

    /// <summary>
    /// CB_FINDSTRINGEXACT (344) searches from the item after nIndexStart and wraps round, and -1
    /// searches from the start. The match ignores case, and -1 comes back when nothing matches.
    /// </summary>
    internal static unsafe int CComboBox_FindStringExact(CComboBox* self, int nIndexStart, sbyte* lpszFind)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 344u, (uint)nIndexStart, lpszFind);
    }

    /// <summary>
    /// EM_SETMODIFY (185) sets or clears the edit's modified flag from bModified.
    /// </summary>
    internal static unsafe void CEdit_SetModify(CEdit* self, int bModified)
    {
        SendMessageA(*(int*)((byte*)self + 32), 185u, (uint)bModified, 0);
    }

    /// <summary>
    /// EM_GETSEL (176) writes the start and the position after the selection's end through the two
    /// pointers. With no selection, both hold the caret.
    /// </summary>
    internal static unsafe void CEdit_GetSel(CEdit* self, int* nStartChar, int* nEndChar)
    {
        SendMessageA(*(int*)((byte*)self + 32), 176u, nStartChar, nEndChar);
    }

    /// <summary>
    /// EM_SETSEL (177). Start 0 with end -1 selects all the text.
    /// </summary>
    internal static unsafe void CEdit_SetSel(CEdit* self, int nStartChar, int nEndChar, int bNoScroll)
    {
        SendMessageA(*(int*)((byte*)self + 32), 177u, (uint)nStartChar, nEndChar);
        // Unless bNoScroll is set, EM_SCROLLCARET (183) scrolls the caret into view.
        if (bNoScroll == 0)
        {
            SendMessageA(*(int*)((byte*)self + 32), 183u, 0u, 0);
        }
    }

    /// <summary>
    /// A null instance makes LoadIconA load a predefined system icon. self is unused.
    /// </summary>
    internal static unsafe HICON__* CWinApp_LoadStandardIcon(CWinApp* self, sbyte* lpszIconName)
    {
        return LoadIconA(0, lpszIconName);
    }

    /// <summary>
    /// An empty date: time 0.0 at byte 0 and status 0 at byte 8, which GetStatus reads and
    /// GetAsSystemTime requires.
    /// </summary>
    internal static unsafe ATL.COleDateTime* COleDateTime_Construct(ATL.COleDateTime* self)
    {
        *(double*)self = 0.0;
        *(int*)((byte*)self + 8) = 0;
        return self;
    }

    internal static unsafe ATL.COleDateTime.DateTimeStatus COleDateTime_GetStatus(ATL.COleDateTime* self)
    {
        return (ATL.COleDateTime.DateTimeStatus)(*(int*)((byte*)self + 8));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool COleDateTime_GetAsSystemTime(ATL.COleDateTime* self, _SYSTEMTIME* sysTime)
    {
        // Both tests are needed. A nonzero status means the double is not a usable date, and
        // VariantTimeToSystemTime returns 1 only when it could convert the value.
        if (*(int*)((byte*)self + 8) == 0 && VariantTimeToSystemTime(*(double*)self, sysTime) == 1)
        {
            return true;
        }
        return false;
    }

    internal static unsafe int COleDateTime_ConvertSystemTime(ATL.COleDateTime* self, _SYSTEMTIME* systimeSrc)
    {
        // The result overwrites the double at byte 0 and leaves the status at byte 8 untouched.
        // The converter's result is returned for the caller to check.
        return AtlConvertSystemTimeToVariantTime(systimeSrc, (double*)self);
    }

    internal static unsafe CImageList* CListCtrl_SetImageList(CListCtrl* self, CImageList* pImageList, int nImageList)
    {
        // LVM_SETIMAGELIST (4099) sends the list kind in wParam and the handle, or 0, in lParam.
        // The control returns the list it had before, which comes back wrapped by
        // CImageList_FromHandle.
        return CImageList_FromHandle(SendMessageA(*(int*)((byte*)self + 32), 4099u, (uint)nImageList, (pImageList == null) ? 0 : *(int*)((byte*)pImageList + 4)));
    }

    internal static unsafe int CListCtrl_InsertItem(CListCtrl* self, int nItem, sbyte* lpszItem, int nImage)
    {
        // Mask 3 is LVIF_TEXT plus LVIF_IMAGE, so only the text and image index are used. State,
        // state mask and item data go as 0.
        return CListCtrl_InsertItem(self, 3u, nItem, lpszItem, 0u, 0u, nImage, 0);
    }

    internal static unsafe int CListCtrl_GetNextItem(CListCtrl* self, int nItem, int nFlags)
    {
        // LVM_GETNEXTITEM (4108) searches after nItem for the next item with the flags and returns
        // -1 when none matches. Only the low 16 bits of nFlags are sent.
        return SendMessageA(*(int*)((byte*)self + 32), 4108u, (uint)nItem, (ushort)nFlags);
    }

    internal static unsafe __POSITION* CListCtrl_GetFirstSelectedItemPosition(CListCtrl* self)
    {
        // Searching from -1 with LVNI_SELECTED (2) finds the first selected row. Adding 1 turns
        // its index into a position, so "none" (-1) becomes the null position 0. Example: first
        // selected row 3 gives position 4.
        return (__POSITION*)(SendMessageA(*(int*)((byte*)self + 32), 4108u, uint.MaxValue, 2) + 1);
    }

    internal static unsafe int CListCtrl_GetNextSelectedItem(CListCtrl* self, __POSITION** pos)
    {
        // The position holds the index plus one, so position 4 stands for row 3.
        uint itemIndex = (uint)(*(int*)pos - 1);
        int hWnd = *(int*)((byte*)self + 32);
        *(int*)pos = SendMessageA(hWnd, 4108u, itemIndex, 2) + 1;
        return (int)itemIndex;
    }

    internal static unsafe int CListCtrl_SetColumnWidth(CListCtrl* self, int nCol, int cx)
    {
        // LVM_SETCOLUMNWIDTH (4126) sends the width in the low 16 bits of lParam.
        return SendMessageA(*(int*)((byte*)self + 32), 4126u, (uint)nCol, (ushort)cx);
    }

    internal static unsafe void CSpinButtonCtrl_SetRange(CSpinButtonCtrl* self, short nLower, short nUpper)
    {
        // UDM_SETRANGE (1125) takes the maximum in the low word and the minimum in the high word.
        // So nLower 0 and nUpper 400 give lParam 400, and each bound is cut to 16 bits.
        SendMessageA(*(int*)((byte*)self + 32), 1125u, 0u, (ushort)nLower << 16 | (ushort)nUpper);
    }

    internal static unsafe int CSliderCtrl_SetPageSize(CSliderCtrl* self, int nSize)
    {
        // TBM_SETPAGESIZE (1045) returns the previous page size.
        return SendMessageA(*(int*)((byte*)self + 32), 1045u, 0u, nSize);
    }

    internal static unsafe int CSliderCtrl_GetPos(CSliderCtrl* self)
    {
        return SendMessageA(*(int*)((byte*)self + 32), 1024u, 0u, 0);
    }

    internal static unsafe void CSliderCtrl_SetPos(CSliderCtrl* self, int nPos)
    {
        // TBM_SETPOS (1029) with wParam 1 makes the slider redraw at the new position.
        SendMessageA(*(int*)((byte*)self + 32), 1029u, 1u, nPos);
    }

    internal static unsafe void CSingleLock_Release(CSingleLock* self)
    {
        CSingleLock_Unlock(self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FileGetByte(sbyte* _Byte, _iobuf* _File)
    {
        // fgetc gives 0..255, or -1 at end of file or on error, so -1 never collides with a byte.
        // The byte is then narrowed to sbyte, so 200 is stored as -56.
        int readByte = fgetc(_File);
        if (readByte == -1)
        {
            return false;
        }
        *_Byte = (sbyte)readByte;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FilePutByte(sbyte _Byte, _iobuf* _File)
    {
        // (int)_Byte sign-extends -56, and fputc writes it as the unsigned char 200. A -1 return
        // means the write failed.
        if (fputc((int)_Byte, _File) == -1)
        {
            return false;
        }
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FileUngetByte(sbyte* _Byte, _iobuf* _File)
    {
        // Casting to byte first turns a stored -1 into 255. ungetc then gets a real byte instead
        // of EOF, which it would refuse.
        if (ungetc((byte)(*_Byte), _File) == -1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The angle in radians goes to the double at byte 0, and the int at byte 8 is cleared.
    /// Returning self lets the result stand for the constructed object.
    /// </summary>
    internal static unsafe XAngle* XAngle_Construct(XAngle* self, double l)
    {
        (*(double*)self) = l;
        *(int*)((byte*)self + 8) = 0;
        return self;
    }

    internal static unsafe double XAngle_GetRadians(XAngle* self)
    {
        return *(double*)self;
    }

    /// <summary>
    /// Both fields are copied, so the int at byte 8 travels with the angle. Returns self, as an
    /// assignment does.
    /// </summary>
    internal static unsafe XAngle* XAngle_Assign(XAngle* self, XAngle* rhs)
    {
        (*(double*)self) = *(double*)rhs;
        *(int*)((byte*)self + 8) = *(int*)((byte*)rhs + 8);
        return self;
    }

    internal static unsafe void XExtendedDialog_EnableControls(XExtendedDialog* self, int bEnable)
    {
    }

    /// <summary>
    /// Every dialog passes here, so GDialog_OnOK always ends the dialog.
    /// </summary>
    internal static unsafe int GDialog_Validate(GDialog* self)
    {
        return 1;
    }

    internal static unsafe void GDialog_OnChange(GDialog* self, int Id)
    {
    }

    internal static unsafe int XCadApp_TestOption(XCadApp* self, int bit)
    {
        // Tests one bit of the 16-bit option word at byte 288 and returns its mask, not 1: a set
        // bit 3 gives 8. Only bits 0 to 15 exist in that word.
        return *(short*)((byte*)self + 288) & (1 << bit);
    }

    internal static unsafe sbyte* CCRS_GetName(CCRS* self)
    {
        // GetBuffer(0) returns the name string's own buffer at byte 88, not a copy.
        return CSimpleStringT_GetBuffer((ATL.CSimpleStringT*)((byte*)self + 88), 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CCRS_IsSetup(CCRS* self)
    {
        return *(int*)((byte*)self + 72) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CTopoApp_GetState(CTopoApp* self)
    {
        return *(bool*)((byte*)self + 2264);
    }

    internal static unsafe CTopoDoc* CTopoApp_GetDocument(CTopoApp* self)
    {
        // Returns the stored pointer to the document, not a copy.
        return *(CTopoDoc**)((byte*)self + 2988);
    }

    internal static unsafe double* CVisee_GetCoordinates(CVisee* self)
    {
        // The result points into the object itself, so coordinates are read and written in place.
        return (double*)((byte*)self + 288);
    }

    internal static unsafe int CVisee_HasFlag8(CVisee* self)
    {
        // 256 is bit 8 of the flag word at byte 276, the same word SetBit and TestBit use. The
        // result is 256 or 0.
        return *(int*)((byte*)self + 276) & 256;
    }

    internal static unsafe int CVisee_IsValid(CVisee* self)
    {
        // Valid needs both doubles at bytes 544 and 560 nonzero and bit 8 clear.
        // CVisee_SetBit(self, 8, 1) therefore makes any object invalid.
        if ((*(double*)((byte*)self + 544)) != 0.0 && (*(double*)((byte*)self + 560)) != 0.0 && (*(int*)((byte*)self + 276) & 256) == 0)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// The bit must be 0..31. XEntity_SetModified runs after every change, including one that
    /// leaves the flags as they were.
    /// </summary>
    internal static unsafe void CVisee_SetBit(CVisee* self, int bit, int doIt)
    {
        // Setting ORs the mask in, and clearing ANDs with its complement. Bit 2 on flags 0x100
        // gives 0x104, and clearing it gives 0x100 again.
        if (doIt != 0)
        {
            *(int*)((byte*)self + 276) |= 1 << bit;
        }
        else
        {
            *(int*)((byte*)self + 276) &= ~(1 << bit);
        }
        XEntity_SetModified((XEntity*)self);
    }

    internal static unsafe int CVisee_TestBit(CVisee* self, int bit)
    {
        // Returns the bit's mask, for example 4 for bit 2, or 0 when it is clear.
        return *(int*)((byte*)self + 276) & (1 << bit);
    }

    internal static unsafe void CStationTopo_SetBit(CStationTopo* self, int bit, int doIt)
    {
        // Works as CVisee_SetBit does, but on the 16-bit word at byte 340. Only bits 0 to 15
        // change anything, and the result is cut back to 16 bits.
        if (doIt != 0)
        {
            *(short*)((byte*)self + 340) = (short)((1 << bit) | *(short*)((byte*)self + 340));
        }
        else
        {
            *(short*)((byte*)self + 340) = (short)(~(1 << bit) & *(short*)((byte*)self + 340));
        }
        XEntity_SetModified((XEntity*)self);
    }

    internal static unsafe void GenericSensorProperties_Clear(GenericSensorProperties* self)
    {
        // Empties the seven strings stored every 4 bytes from byte 0 to byte 24, then clears the
        // flag at byte 28.
        CSimpleStringT_Empty((ATL.CSimpleStringT*)self);
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((byte*)self + 4));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((byte*)self + 8));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((byte*)self + 12));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((byte*)self + 16));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((byte*)self + 20));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((byte*)self + 24));
        *(bool*)((byte*)self + 28) = false;
    }

    /// <summary>
    /// Writes each field's reset value at its fixed offset and empties the string at byte 88. No
    /// step depends on another, so their order is free.
    /// </summary>
    internal static unsafe void CTarget_Reset(CTarget* self)
    {
        *(int*)((byte*)self + 4) = 3;
        *(int*)((byte*)self + 8) = 1;
        *(int*)((byte*)self + 12) = 2;
        *(int*)((byte*)self + 16) = 1;
        *(int*)((byte*)self + 24) = 0;
        *(double*)((byte*)self + 40) = 0.0;
        *(int*)((byte*)self + 28) = 0;
        *(int*)((byte*)self + 32) = 0;
        *(double*)((byte*)self + 48) = 0.0;
        *(double*)((byte*)self + 56) = 0.0;
        *(double*)((byte*)self + 64) = 5000.0;
        *(short*)((byte*)self + 72) = 1;
        *(double*)((byte*)self + 80) = 0.0;
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((byte*)self + 88));
    }

    internal static unsafe sbyte* CRS232_GetPortName(CRS232* self)
    {
        // Returns the address of the name buffer inside the object, usable only while the object
        // lives.
        return (sbyte*)((byte*)self + 48);
    }

    internal static unsafe short CRecepThreadInfo_GetBusyMode(CRecepThreadInfo* self)
    {
        // GetBusyMode and SetBusyMode share the 16-bit field at byte 5136.
        return *(short*)((byte*)self + 5136);
    }

    internal static unsafe void CRecepThreadInfo_SetBusyMode(CRecepThreadInfo* self, short busyMode)
    {
        *(short*)((byte*)self + 5136) = busyMode;
    }

    internal static unsafe CVisee* CRecepThreadInfo_GetVisee(CRecepThreadInfo* self)
    {
        // The CVisee is embedded at byte 5208, and its address is returned, not a copy.
        return (CVisee*)((byte*)self + 5208);
    }

    internal static unsafe CCriticalSection* CRecepThreadInfo_GetCriticalSection(CRecepThreadInfo* self)
    {
        // Returns the critical section embedded at byte 5104.
        return (CCriticalSection*)((byte*)self + 5104);
    }

    internal static unsafe void XBubbleData_Attach(XBubbleData* self, CDialog* pDialog, int id)
    {
        // The control with this id must exist in the dialog, since its CWnd is read at byte 32
        // without a test. Its window handle is kept at byte 0 of the data for Redraw.
        int controlWindow = *(int*)((byte*)GetDlgItem((CWnd*)pDialog, id) + 32);
        *(int*)self = controlWindow;
        // GWL_USERDATA (-21) stores this data's address in the control window, so code holding
        // only the control's handle can reach the data.
        SetWindowLongA(controlWindow, -21, self);
    }

    internal static unsafe void XBubbleData_Redraw(XBubbleData* self)
    {
        // InvalidateRect without erasing, then UpdateWindow, paints the control now instead of
        // waiting for the message loop.
        InvalidateRect(*(int*)self, null, 0);
        UpdateWindow(*(int*)self);
    }

    /// <summary>
    /// The range setters and the X/Y setters only store values. Nothing repaints until
    /// XBubbleData_Redraw.
    /// </summary>
    internal static unsafe void XBubbleData_SetRangeX(XBubbleData* self, double min, double max)
    {
        *(double*)((byte*)self + 24) = min;
        *(double*)((byte*)self + 32) = max;
    }

    internal static unsafe void XBubbleData_SetRangeY(XBubbleData* self, double min, double max)
    {
        *(double*)((byte*)self + 40) = min;
        *(double*)((byte*)self + 48) = max;
    }

    /// <summary>
    /// One flag per axis, at bytes 56 and 57.
    /// </summary>
    internal static unsafe void XBubbleData_SetAxes(XBubbleData* self, [MarshalAs(UnmanagedType.U1)] bool X, [MarshalAs(UnmanagedType.U1)] bool Y)
    {
        *(bool*)((byte*)self + 56) = X;
        *(bool*)((byte*)self + 57) = Y;
    }

    internal static unsafe void XBubbleData_SetX(XBubbleData* self, double x)
    {
        *(double*)((byte*)self + 8) = x;
    }

    internal static unsafe void XBubbleData_SetY(XBubbleData* self, double y)
    {
        *(double*)((byte*)self + 16) = y;
    }

    internal static unsafe void CSatellite_Reset(CSatellite* self)
    {
    }

    internal static unsafe sbyte* CFolderDialog_GetPath(CFolderDialog* self)
    {
        // The path is a character buffer inside the dialog object at byte 460.
        return (sbyte*)((byte*)self + 460);
    }

    internal static unsafe int CDialogPlageDeRecherche_OnInitDialog(CDialogPlageDeRecherche* self)
    {
        // Values must reach the cluster at byte 172 before GDialog_OnInitDialog, because that call
        // is what shows them in items 2645 and 2783.
        GEntryFieldCluster_SetValue((GEntryFieldCluster*)((byte*)self + 172), 2645, *(int*)((byte*)self + 552));
        GEntryFieldCluster_SetValue((GEntryFieldCluster*)((byte*)self + 172), 2783, *(int*)((byte*)self + 556));
        int result = GDialog_OnInitDialog((GDialog*)self);
        // Subclassing follows the base init, once the dialog's windows exist. Each CWnd's handle
        // then sits at its byte 32, hence 328 (296+32) and 456 (424+32).
        CWnd_SubclassDlgItem((CWnd*)((byte*)self + 296), 2393u, (CWnd*)self);
        // UDM_SETRANGE with lParam 400 gives minimum 0 in the high word and maximum 400 in the low
        // word. The second spin gets 0 to 200.
        SendMessageA(*(int*)((byte*)self + 328), 1125u, 0u, 400);
        CWnd_SubclassDlgItem((CWnd*)((byte*)self + 424), 2394u, (CWnd*)self);
        SendMessageA(*(int*)((byte*)self + 456), 1125u, 0u, 200);
        return result;
    }

    internal static unsafe BitmapRegistry* GetBitmapRegistry()
    {
        // Null before ConstructBitmapRegistry runs and after DestroyBitmapRegistry.
        return bitmapRegistry;
    }

    internal static unsafe void CConnectTrimbleDialog_DoDataExchange(CConnectTrimbleDialog* self, CDataExchange* pDX)
    {
        // DDX_Control ties dialog item 34108 to the CWnd at byte 312.
        DDX_Control(pDX, 34108, (CWnd*)((byte*)self + 312));
    }

    internal static unsafe AFX_MSGMAP* CConnectTrimbleDialog_GetMessageMap(CConnectTrimbleDialog* self)
    {
        // The virtual lookup returns the same map as the static accessor.
        return CConnectTrimbleDialog_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CConnectTrimbleDialog_GetThisMessageMap() => ThisMessageMap();

    /// <summary>
    /// Stores at byte 328: the value at 320 minus (312 × 304) divided by (296 + 273.13). Example:
    /// 296 = 20, a product of 586.26 and 320 = 10 give 10 − 586.26 / 293.13 = 8.
    /// </summary>
    internal static unsafe void CTemperaturePressionDialog_Compute(CTemperaturePressionDialog* self)
    {
        *(double*)((byte*)self + 328) = *(double*)((byte*)self + 320) - *(double*)((byte*)self + 312) * *(double*)((byte*)self + 304) / (*(double*)((byte*)self + 296) + 273.13);
    }

    internal static unsafe void CTemperaturePressionDialog_OnOK(CTemperaturePressionDialog* self)
    {
        GDialog_OnOK((GDialog*)self);
    }

    internal static unsafe AFX_MSGMAP* CTemperaturePressionDialog_GetMessageMap(CTemperaturePressionDialog* self)
    {
        return CTemperaturePressionDialog_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CTemperaturePressionDialog_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe AFX_MSGMAP* CConfigureTargetTrimble_GetMessageMap(CConfigureTargetTrimble* self)
    {
        return CConfigureTargetTrimble_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CConfigureTargetTrimble_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe void CChoixTargetTrimble_GetSelection(CChoixTargetTrimble* self)
    {
        // EM_GETSEL (176) writes straight into the dialog's fields at bytes 300 and 304, which
        // OnKey uses as its insertion point. The edit's handle is the int at byte 344.
        SendMessageA(*(int*)((byte*)self + 344), 176u, (uint)((byte*)self + 300), (int)((byte*)self + 304));
    }

    internal static unsafe void CChoixTargetTrimble_OnKey0(CChoixTargetTrimble* self)
    {
        // Each key button passes a character code to OnKey: 48 to 57 are '0' to '9', 45 is '-', 8
        // is Back and 12 is Clear.
        CChoixTargetTrimble_OnKey(self, 48);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey1(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 49);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey2(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 50);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey3(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 51);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey4(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 52);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey5(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 53);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey6(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 54);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey7(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 55);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey8(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 56);
    }

    internal static unsafe void CChoixTargetTrimble_OnKey9(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 57);
    }

    internal static unsafe void CChoixTargetTrimble_OnKeyBack(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 8);
    }

    internal static unsafe void CChoixTargetTrimble_OnKeyClear(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 12);
    }

    internal static unsafe void CChoixTargetTrimble_OnKeyMinus(CChoixTargetTrimble* self)
    {
        CChoixTargetTrimble_OnKey(self, 45);
    }

    /// <summary>
    /// Either way *result is set to 0.
    /// </summary>
    internal static unsafe void CChoixTargetTrimble_OnItemActivate(CChoixTargetTrimble* self, tagNMHDR* pNotifyStruct, int* result)
    {
        // iItem is the int right after the 12-byte NMHDR header of the activation notice.
        int item = *(int*)((byte*)pNotifyStruct + 12);
        // A negative index means no row was activated. The user then gets an information box (64)
        // and the dialog stays open.
        if (item >= 0)
        {
            CChoixTargetTrimble_ChooseTarget(self, item);
        }
        else
        {
            XMessageBox(64, GetString(33129, false));
        }
        *result = 0;
    }

    internal static unsafe void CChoixTargetTrimble_OnClose(CChoixTargetTrimble* self)
    {
        // The control at byte 312 is unsubclassed before cancelling, so its CWnd lets go of the
        // window before the dialog ends.
        CWnd_UnsubclassWindow((CWnd*)((byte*)self + 312));
        GDialog_OnCancel((GDialog*)self);
    }

    internal static unsafe AFX_MSGMAP* CChoixTargetTrimble_GetMessageMap(CChoixTargetTrimble* self)
    {
        return CChoixTargetTrimble_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CChoixTargetTrimble_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe void CSensorStatut_Release(CSensorStatut* self)
    {
        // Only the string at byte 4 is freed.
        CStringT_Destroy((ATL.CStringT*)((byte*)self + 4));
    }

    internal static unsafe int CGPSTrimbleBaseDialog_Close(CGPSTrimbleBaseDialog* self)
    {
        // Timer 100 stops before the window is destroyed.
        KillTimer(*(int*)((byte*)self + 32), 100u);
        return CWnd_DestroyWindow((CWnd*)self);
    }

    internal static unsafe void CGPSTrimbleBaseDialog_UpdateControls(CGPSTrimbleBaseDialog* self)
    {
        // The combo's handle is at byte 400. Selection 0 shows the first three items and hides the
        // other eight. Any other value, including -1 for no selection, does the reverse. 5 is
        // SW_SHOW and 0 is SW_HIDE.
        int comboSelection = SendMessageA(*(int*)((byte*)self + 400), 327u, 0u, 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4304), (comboSelection == 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4989), (comboSelection == 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 11391), (comboSelection == 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4519), (comboSelection != 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 3292), (comboSelection != 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 11209), (comboSelection != 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4520), (comboSelection != 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 59126), (comboSelection != 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 59127), (comboSelection != 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 59128), (comboSelection != 0) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 59129), (comboSelection != 0) ? 5 : 0);
    }

    internal static unsafe AFX_MSGMAP* CGPSTrimbleBaseDialog_GetMessageMap(CGPSTrimbleBaseDialog* self)
    {
        return CGPSTrimbleBaseDialog_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CGPSTrimbleBaseDialog_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe int CGPSTrimbleRTKDialog_Close(CGPSTrimbleRTKDialog* self)
    {
        return CWnd_DestroyWindow((CWnd*)self);
    }

    internal static unsafe AFX_MSGMAP* CGPSTrimbleRTKDialog_GetMessageMap(CGPSTrimbleRTKDialog* self)
    {
        return CGPSTrimbleRTKDialog_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CGPSTrimbleRTKDialog_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe void CGPSTrimbleEnregistrerPosDialog_UpdateControls(CGPSTrimbleEnregistrerPosDialog* self)
    {
        // Selection 1 shows the four items from 4582 to 2807, and selection 2 shows the seven
        // after them. Selection 0 or -1 hides all eleven. The combo is asked again for each item.
        int showFirstGroup = (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 1) ? 5 : 0;
        ShowWindow(GetDlgItem((CWnd*)self, 4582), showFirstGroup);
        ShowWindow(GetDlgItem((CWnd*)self, 2820), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 1) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4583), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 1) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 2807), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 1) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4576), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 2) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4573), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 2) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4577), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 2) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4574), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 2) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4578), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 2) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4575), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 2) ? 5 : 0);
        ShowWindow(GetDlgItem((CWnd*)self, 4572), (SendMessageA(*(int*)((byte*)self + 328), 327u, 0u, 0) == 2) ? 5 : 0);
    }

    internal static unsafe void CGPSTrimbleEnregistrerPosDialog_OnSelChange(CGPSTrimbleEnregistrerPosDialog* self)
    {
        // Each change of the combo's selection reruns the show/hide pass.
        CGPSTrimbleEnregistrerPosDialog_UpdateControls(self);
    }

    internal static unsafe AFX_MSGMAP* CGPSTrimbleEnregistrerPosDialog_GetMessageMap(CGPSTrimbleEnregistrerPosDialog* self)
    {
        return CGPSTrimbleEnregistrerPosDialog_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CGPSTrimbleEnregistrerPosDialog_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe void CGPSTrimbleFileSystemDialog_Reset(CGPSTrimbleFileSystemDialog* self)
    {
    }

    internal static unsafe AFX_MSGMAP* CGPSTrimbleFileSystemDialog_GetMessageMap(CGPSTrimbleFileSystemDialog* self)
    {
        return CGPSTrimbleFileSystemDialog_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CGPSTrimbleFileSystemDialog_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe void CNivelleTrimbleDialog_OnOK(CNivelleTrimbleDialog* self)
    {
        *(bool*)((byte*)self + 488) = true;
        // Order: the flag at byte 488 is set, streaming stops, and this thread blocks 1.5 s. Then
        // the handler is removed and the dialog ends.
        TiltRootGet((TiltHandle*)((byte*)self + 496)).StopStreamingTiltValues();
        Sleep(1500u);
        // A new delegate for the same callback object's OnTiltChanged compares equal to the one
        // that was added, so -= removes it.
        TiltRootGet((TiltHandle*)((byte*)self + 496)).TiltChanged -= new System.EventHandler<Trimble.Ssi.Interfaces.Tilt.TiltChangedEventArgs>(TiltCallbackRootGet((TiltCallbackHandle*)((byte*)self + 500)).OnTiltChanged);
        GDialog_OnOK((GDialog*)self);
    }

    /// <summary>
    /// Runs the same shutdown as OnOK, but ends with IDCANCEL through GDialog_OnCancel.
    /// </summary>
    internal static unsafe void CNivelleTrimbleDialog_OnCancel(CNivelleTrimbleDialog* self)
    {
        *(bool*)((byte*)self + 488) = true;
        TiltRootGet((TiltHandle*)((byte*)self + 496)).StopStreamingTiltValues();
        Sleep(1500u);
        TiltRootGet((TiltHandle*)((byte*)self + 496)).TiltChanged -= new System.EventHandler<Trimble.Ssi.Interfaces.Tilt.TiltChangedEventArgs>(TiltCallbackRootGet((TiltCallbackHandle*)((byte*)self + 500)).OnTiltChanged);
        GDialog_OnCancel((GDialog*)self);
    }

    internal static unsafe AFX_MSGMAP* CNivelleTrimbleDialog_GetMessageMap(CNivelleTrimbleDialog* self)
    {
        return CNivelleTrimbleDialog_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CNivelleTrimbleDialog_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe void CJoystickTrimble5600Dialog_SetTrackLight(CJoystickTrimble5600Dialog* self, Trimble.Ssi.Interfaces.TotalStation.TrackLightState tracklightState)
    {
        *(int*)((byte*)self + 316) = (int)tracklightState;
        // The state is kept at byte 316. Any state but TrackLightOff sends 6502 as wParam, and off
        // sends 6503.
        int wParam = (tracklightState != TrackLightOff) ? 6502 : 6503;
        SendMessageA(*(int*)((byte*)GetDlgItem((CWnd*)self, 6502) + 32), 1129u, (uint)wParam, 0);
    }

    internal static unsafe void CJoystickTrimble5600Dialog_OnSearch(CJoystickTrimble5600Dialog* self)
    {
        // WM_COMMAND (273) with IDCANCEL (2) is only queued. So the joystick's OnSearch runs
        // first, and the dialog closes after this handler returns.
        PostMessageA(*(int*)((byte*)self + 32), 273u, 2u, 0);
        SensorRootGet((JoystickControlHandle*)((byte*)self + 296)).OnSearch();
    }

    internal static unsafe AFX_MSGMAP* CJoystickTrimble5600Dialog_GetMessageMap(CJoystickTrimble5600Dialog* self)
    {
        return CJoystickTrimble5600Dialog_GetThisMessageMap();
    }

    internal static unsafe AFX_MSGMAP* CJoystickTrimble5600Dialog_GetThisMessageMap() => ThisMessageMap();

    internal static unsafe void CJoystickTrimbleDialog_OnKeyDown(CJoystickTrimbleDialog* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        // While the flag at byte 440 is set, every key is ignored.
        if (*(bool*)((byte*)self + 440))
        {
            return;
        }
        // Only the arrow keys 37 to 40 (left, up, right, down) drive the instrument. Other keys
        // are dropped without default processing.
        switch (nChar)
        {
        case 40u:
            DirectionHardButton(self, DirectionPreset.Down);
            break;
        case 39u:
            DirectionHardButton(self, DirectionPreset.Right);
            break;
        case 37u:
            DirectionHardButton(self, DirectionPreset.Left);
            break;
        case 38u:
            DirectionHardButton(self, DirectionPreset.Up);
            break;
        }
    }

    /// <summary>
    /// The program's one bitmap registry: the global that the module's initialiser
    /// (InitializeBitmapRegistry, through ConstructBitmapRegistry) makes and its exit destructor
    /// (DestroyBitmapRegistry, registered by RegisterBitmapRegistryExit) frees.
    /// </summary>
    internal static unsafe BitmapRegistry* bitmapRegistry;

    internal static unsafe void ConstructBitmapRegistry()
    {
        // CObject_New allocates sizeof(BitmapRegistry) bytes, and the global keeps the address.
        bitmapRegistry = (BitmapRegistry*)CObject_New((uint)sizeof(BitmapRegistry));
    }

    internal static unsafe void DestroyBitmapRegistry()
    {
        // Frees with the size used for the allocation, then nulls the global so GetBitmapRegistry
        // returns null.
        delete(bitmapRegistry, (uint)sizeof(BitmapRegistry));
        bitmapRegistry = null;
    }

    /// <summary>
    /// How often each entity (by address) has been modified. Whoever shows or saves an entity
    /// compares the count with the one it last saw to learn that the entity changed.
    /// </summary>
    internal static readonly System.Collections.Generic.Dictionary<int, int> entityModifications = new System.Collections.Generic.Dictionary<int, int>();

    /// <summary>
    /// XEntity's modified notification: counts one more change of the entity. Instrument events
    /// call it from their own threads, hence the lock.
    /// </summary>
    internal static unsafe void XEntity_SetModified(XEntity* self)
    {
        lock (entityModifications)
        {
            // An entity not seen before gets 0 from TryGetValue, so its first change stores 1. The
            // key is the address cast to int.
            entityModifications.TryGetValue((int)self, out int count);
            entityModifications[(int)self] = count + 1;
        }
    }

    /// <summary>
    /// The keypad: a digit or '-' is typed in at the selection that GetSelection keeps at 300/304,
    /// Back (8) removes that selection or else the character before the caret, and Clear (12)
    /// empties the edit. The new caret is kept there for the next key.
    /// </summary>
    internal static unsafe void CChoixTargetTrimble_OnKey(CChoixTargetTrimble* self, int ch)
    {
        // Start and end come from the last GetSelection, not from the edit now. They are refreshed
        // at the end of every key.
        int start = *(int*)((byte*)self + 300);
        int end = *(int*)((byte*)self + 304);
        if (ch == 12)
        {
            // EM_SETSEL from 0 to -1 selects all the text.
            start = 0;
            end = -1;
        }
        else if (ch == 8 && start == end && start > 0)
        {
            // Back with no selection widens it over the character before the caret: caret 3 gives
            // 2..3, which the replace then removes. At caret 0 nothing is widened.
            start--;
        }
        // Two bytes: room for the character and a terminator.
        sbyte* text = (sbyte*)@new(2u);
        if (ch != 8 && ch != 12)
        {
            *text = (sbyte)ch;
        }
        // EM_SETSEL, then EM_REPLACESEL (undoable, as typing is) with the character or with
        // nothing.
        SendMessageA(*(int*)((byte*)self + 344), 177u, (uint)start, end);
        SendMessageA(*(int*)((byte*)self + 344), 194u, 1u, text);
        delete(text, 2u);
        // Reads the new caret back into bytes 300 and 304 for the next key.
        CChoixTargetTrimble_GetSelection(self);
    }

    /// <summary>
    /// Chooses target number item: the edit shows the number, and the dialog ends through
    /// GDialog's OK path.
    /// </summary>
    internal static unsafe void CChoixTargetTrimble_ChooseTarget(CChoixTargetTrimble* self, int item)
    {
        SetWindowNumber(*(int*)((byte*)self + 344), item);
        GDialog_OnOK((GDialog*)self);
    }

    /// <summary>
    /// Shows a number as a window's text, as SetDlgItemInt does.
    /// </summary>
    private static unsafe void SetWindowNumber(int hWnd, int value)
    {
        // With the invariant culture the text is ASCII digits and '-' (-12 gives "-12"), so
        // copying one byte per char loses nothing.
        string digits = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        // One byte per character plus one for the terminator.
        sbyte* text = (sbyte*)@new((uint)digits.Length + 1);
        for (int i = 0; i < digits.Length; i++)
        {
            text[i] = (sbyte)digits[i];
        }
        // WM_SETTEXT (12) makes the buffer the window's text.
        SendMessageA(hWnd, 12u, 0u, text);
        delete(text, (uint)digits.Length + 1);
    }

    /// <summary>
    /// Address of the shared buffer, 0 until the first GetString.
    /// </summary>
    private static int emptyString;

    /// <summary>
    /// The program's string id. This part of the program holds no string table, so every id is
    /// one the table lacks and gives the empty string, which stays valid for the whole run. The
    /// flag is not used.
    /// </summary>
    internal static unsafe sbyte* GetString(int id, bool flag)
    {
        if (emptyString == 0)
        {
            // CompareExchange stores a buffer only while none is stored, so even when threads
            // race, every caller gets the same address.
            System.Threading.Interlocked.CompareExchange(ref emptyString, (int)@new(1u), 0);
        }
        return (sbyte*)emptyString;
    }

    // GEntryFieldCluster's layout is not in this part of the program, so each cluster's field
    // values are kept here, by the cluster's address.
    private static readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.SortedDictionary<int, int>> entryFields =
        new System.Collections.Generic.Dictionary<int, System.Collections.Generic.SortedDictionary<int, int>>();

    /// <summary>
    /// GDialog::OnInitDialog: each entry field of the dialog's cluster at 172 (inside GDialog,
    /// since the derived dialogs keep their own fields from 296 on) shows its value in the dialog
    /// item of its id. TRUE lets the focus go to the first control.
    /// </summary>
    internal static unsafe int GDialog_OnInitDialog(GDialog* self)
    {
        lock (entryFields)
        {
            // The lookup key is the dialog's address plus 172, the address SetValue was given. The
            // sorted table shows fields in ascending id order.
            if (entryFields.TryGetValue((int)self + 172, out var fields))
            {
                foreach (var field in fields)
                {
                    // Each value is written as text into the dialog item with its id, found
                    // through the dialog handle at byte 32.
                    SetWindowNumber(GetDlgItem(*(int*)((byte*)self + 32), field.Key), field.Value);
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// GDialog::OnCancel: the dialog ends with IDCANCEL.
    /// </summary>
    internal static unsafe void GDialog_OnCancel(GDialog* self)
    {
        EndDialog(*(int*)((byte*)self + 32), 2);
    }

    /// <summary>
    /// GDialog::OnOK: the dialog ends with IDOK once its values validate; otherwise it stays open.
    /// </summary>
    internal static unsafe void GDialog_OnOK(GDialog* self)
    {
        // Validate returns 1 here, so this always ends with IDOK (1).
        if (GDialog_Validate(self) != 0)
        {
            EndDialog(*(int*)((byte*)self + 32), 1);
        }
    }

    /// <summary>
    /// GEntryFieldCluster::SetValue: the cluster keeps the value of its entry field id until its
    /// dialog shows it.
    /// </summary>
    internal static unsafe void GEntryFieldCluster_SetValue(GEntryFieldCluster* self, int id, int value)
    {
        lock (entryFields)
        {
            // A cluster's first value creates its table. A second value for the same id replaces
            // the first.
            if (!entryFields.TryGetValue((int)self, out var fields))
            {
                entryFields[(int)self] = fields = new System.Collections.Generic.SortedDictionary<int, int>();
            }
            fields[id] = value;
        }
    }

    /// <summary>
    /// The program's message box, owned by no window: the text with the type's icon and buttons.
    /// Answers the button pressed.
    /// </summary>
    internal static unsafe int XMessageBox(int type, sbyte* text)
    {
        // The ANSI text becomes a .NET string. Owner 0 and a null caption are passed, and the type
        // carries icon and buttons, for example 64 for information with OK.
        return MessageBoxA(0, new string(text), null, (uint)type);
    }
}
