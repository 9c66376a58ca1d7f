using System.Linq;
using Xunit;
using static Module1;
using static NativeLayout;

[Collection("native")]
public unsafe class SurveyDialogTests
{
    // A control of the dialog's template, shown.
    private static int Item(byte* dialog, int id, string className = "Static") =>
        CreateWindowExA(0, className, "", 0x10000000u, 0, 0, 0, 0, Of(dialog), id, 0, 0);

    private static Window W(int hWnd) => FindWindow(hWnd);

    // The window of an MFC object (a CWnd).
    private static int Of(void* wnd) => *(int*)((byte*)wnd + Hwnd);

    // The user puts the caret (or a selection) in the edit, which the dialog keeps on leaving it.
    private static void Select(CChoixTargetTrimble* dialog, int edit, int start, int end)
    {
        W(edit).SelStart = start;
        W(edit).SelEnd = end;
        CChoixTargetTrimble_GetSelection(dialog);
    }

    [Fact]
    public void KeypadTypesAtTheKeptSelectionBackRemovesAndClearEmpties()
    {
        byte* dialog = NewDialog(400);
        var self = (CChoixTargetTrimble*)dialog;
        int edit = Item(dialog, 1000, "Edit");
        AttachWindow((CWnd*)(dialog + TargetEdit), edit);
        W(edit).Text = "12";
        Select(self, edit, 1, 1);

        CChoixTargetTrimble_OnKey5(self);
        CChoixTargetTrimble_OnKeyMinus(self);
        Assert.Equal("15-2", W(edit).Text);
        Assert.Equal(3, *(int*)(dialog + TargetSelection));
        CChoixTargetTrimble_OnKeyBack(self);
        Assert.Equal("152", W(edit).Text);

        // Back removes a selection, not the character before it.
        Select(self, edit, 1, 3);
        CChoixTargetTrimble_OnKeyBack(self);
        Assert.Equal("1", W(edit).Text);

        CChoixTargetTrimble_OnKeyClear(self);
        CChoixTargetTrimble_OnKeyBack(self);
        Assert.Equal("", W(edit).Text);
        CChoixTargetTrimble_OnKey9(self);
        Assert.Equal("9", W(edit).Text);
    }

    [Fact]
    public void ActivatedItemIsChosenAndNoItemShowsAnEmptyInformationBox()
    {
        byte* dialog = NewDialog(400);
        var self = (CChoixTargetTrimble*)dialog;
        int edit = Item(dialog, 1000, "Edit");
        AttachWindow((CWnd*)(dialog + TargetEdit), edit);
        var notify = (tagNMHDR*)@new(48);
        int* result = (int*)@new(4);
        int boxes = messageBoxes.Count;

        *(int*)((byte*)notify + 12) = -1;
        CChoixTargetTrimble_OnItemActivate(self, notify, result);
        Assert.Equal(boxes + 1, messageBoxes.Count);
        Assert.Equal(64u, messageBoxes.Last().Type);
        Assert.Equal("", messageBoxes.Last().Text);
        Assert.Equal(-1, W(Of(dialog)).DialogResult);

        *(int*)((byte*)notify + 12) = 7;
        CChoixTargetTrimble_OnItemActivate(self, notify, result);
        Assert.Equal("7", W(edit).Text);
        Assert.Equal(1, W(Of(dialog)).DialogResult);

        CChoixTargetTrimble_OnClose(self);
        Assert.Equal(0, Of(dialog + TargetEdit));
        Assert.Equal(2, W(Of(dialog)).DialogResult);
        Assert.True(CChoixTargetTrimble_GetMessageMap(self) == CChoixTargetTrimble_GetMessageMap(null));
    }

    [Fact]
    public void BaseDialogShowsTheGroupOfItsSelectionAndCloseKillsTheTimer()
    {
        byte* dialog = NewDialog(512);
        var self = (CGPSTrimbleBaseDialog*)dialog;
        int hWnd = Of(dialog);
        int combo = Item(dialog, 1, "ComboBox");
        *(int*)(dialog + BaseCombo) = combo;
        int[] first = new[] { 4304, 4989, 11391 }.Select(id => Item(dialog, id)).ToArray();
        int[] second = new[] { 4519, 3292, 11209, 4520, 59126, 59127, 59128, 59129 }.Select(id => Item(dialog, id)).ToArray();

        W(combo).Selection = 0;
        CGPSTrimbleBaseDialog_UpdateControls(self);
        Assert.All(first, h => Assert.True(W(h).Visible));
        Assert.All(second, h => Assert.False(W(h).Visible));
        // No selection shows the second group.
        W(combo).Selection = -1;
        CGPSTrimbleBaseDialog_UpdateControls(self);
        Assert.All(first, h => Assert.False(W(h).Visible));
        Assert.All(second, h => Assert.True(W(h).Visible));

        Window window = W(hWnd);
        SetTimer(hWnd, 100, 1000);
        Assert.Equal(1, CGPSTrimbleBaseDialog_Close(self));
        Assert.Empty(window.Timers);
        Assert.Null(W(hWnd));

        byte* rtk = NewDialog(400);
        hWnd = Of(rtk);
        Assert.Equal(1, CGPSTrimbleRTKDialog_Close((CGPSTrimbleRTKDialog*)rtk));
        Assert.Null(W(hWnd));
    }

    [Fact]
    public void RecordPositionDialogShowsTheGroupOfSelectionOneOrTwo()
    {
        byte* dialog = NewDialog(400);
        int combo = Item(dialog, 1, "ComboBox");
        *(int*)(dialog + RecordCombo) = combo;
        var self = (CGPSTrimbleEnregistrerPosDialog*)dialog;
        int[] first = new[] { 4582, 2820, 4583, 2807 }.Select(id => Item(dialog, id)).ToArray();
        int[] second = new[] { 4576, 4573, 4577, 4574, 4578, 4575, 4572 }.Select(id => Item(dialog, id)).ToArray();

        W(combo).Selection = 2;
        CGPSTrimbleEnregistrerPosDialog_OnSelChange(self);
        Assert.All(first, h => Assert.False(W(h).Visible));
        Assert.All(second, h => Assert.True(W(h).Visible));

        W(combo).Selection = 0;
        CGPSTrimbleEnregistrerPosDialog_OnSelChange(self);
        Assert.All(first.Concat(second), h => Assert.False(W(h).Visible));
    }

    [Fact]
    public void TemperaturePressureComputesAndOkEndsTheDialog()
    {
        byte* dialog = NewDialog(400);
        double* inputs = (double*)(dialog + TemperatureInputs);
        inputs[0] = 20.0;
        inputs[1] = 2.0;
        inputs[2] = 293.13;
        inputs[3] = 10.0;

        CTemperaturePressionDialog_Compute((CTemperaturePressionDialog*)dialog);
        CTemperaturePressionDialog_OnOK((CTemperaturePressionDialog*)dialog);

        Assert.Equal(8.0, *(double*)(dialog + TemperatureResult), 9);
        Assert.Equal(1, W(Of(dialog)).DialogResult);
    }

    [Fact]
    public void SearchRangeInitShowsBothValuesAndSetsTheSpinRanges()
    {
        byte* dialog = NewDialog(600);
        *(int*)(dialog + SearchRanges) = 150;
        *(int*)(dialog + SearchRanges + 4) = -40;
        int horizontal = Item(dialog, 2645, "Edit"), vertical = Item(dialog, 2783, "Edit");
        int spin = Item(dialog, 2393, "msctls_updown32"), spin2 = Item(dialog, 2394, "msctls_updown32");

        Assert.Equal(1, CDialogPlageDeRecherche_OnInitDialog((CDialogPlageDeRecherche*)dialog));

        Assert.Equal("150", W(horizontal).Text);
        Assert.Equal("-40", W(vertical).Text);
        Assert.Equal(spin, Of(dialog + SearchSpins));
        Assert.Equal(spin2, Of(dialog + SearchSpin2));
        Assert.Equal((0, 400), (W(spin).RangeMin, W(spin).RangeMax));
        Assert.Equal((0, 200), (W(spin2).RangeMin, W(spin2).RangeMax));
    }

    [Fact]
    public void BubbleDataIsFoundThroughItsControlAndRedrawPaintsAtOnce()
    {
        byte* dialog = NewDialog(400);
        int control = Item(dialog, 3000);
        var data = (XBubbleData*)@new(64);

        XBubbleData_Attach(data, (CDialog*)dialog, 3000);
        var found = (XBubbleData*)GetWindowLongA(control, -21);
        XBubbleData_SetRangeX(found, -1.0, 1.0);
        XBubbleData_SetAxes(found, true, false);
        XBubbleData_SetX(found, 0.25);
        XBubbleData_Redraw(found);

        Assert.True(found == data);
        Assert.Equal((1, 0), (W(control).Painted, W(control).Invalidated));
    }

    private static void SetTime(ushort* st, params ushort[] fields)
    {
        for (int i = 0; i < fields.Length; i++)
            st[i] = fields[i];
    }

    [Fact]
    public void OleDateConvertsBothWaysAroundItsOriginAndRefusesNoDate()
    {
        var date = (ATL.COleDateTime*)@new(16);
        COleDateTime_Construct(date);
        ushort* st = (ushort*)@new(16);
        // Milliseconds are not read, and the day of the week comes back from the date.
        SetTime(st, 2026, 12, 0, 14, 6, 38, 19, 700);
        Assert.Equal(1, COleDateTime_ConvertSystemTime(date, (_SYSTEMTIME*)st));
        SetTime(st, 0, 0, 0, 0, 0, 0, 0, 9);
        Assert.True(COleDateTime_GetAsSystemTime(date, (_SYSTEMTIME*)st));
        Assert.Equal(new ushort[] { 2026, 12, 1, 14, 6, 38, 19, 0 }, Enumerable.Range(0, 8).Select(i => st[i]));

        // Before 30 December 1899 the whole part counts back and the fraction stays the time.
        SetTime(st, 1899, 12, 0, 29, 6, 0, 0, 0);
        COleDateTime_ConvertSystemTime(date, (_SYSTEMTIME*)st);
        Assert.Equal(-1.25, *(double*)date);
        Assert.True(COleDateTime_GetAsSystemTime(date, (_SYSTEMTIME*)st));
        Assert.Equal((1899, 29, 6), (st[0], st[3], st[4]));

        SetTime(st, 2026, 2, 0, 30);
        Assert.Equal(0, COleDateTime_ConvertSystemTime(date, (_SYSTEMTIME*)st));
        *(double*)date = 3e6;
        Assert.False(COleDateTime_GetAsSystemTime(date, (_SYSTEMTIME*)st));
        *(double*)date = 0.5;
        *(int*)((byte*)date + 8) = (int)ATL.COleDateTime.DateTimeStatus.invalid;
        Assert.False(COleDateTime_GetAsSystemTime(date, (_SYSTEMTIME*)st));
    }

    [Fact]
    public void SightingIsValidWithBothValuesAndWithoutFlag8()
    {
        byte* visee = (byte*)@new(600);
        var sighting = (CVisee*)visee;
        *(double*)(visee + 544) = 1.0;
        Assert.Equal(0, CVisee_IsValid(sighting));
        *(double*)(visee + 560) = -2.0;
        Assert.Equal(1, CVisee_IsValid(sighting));
        CVisee_SetBit(sighting, 8, 1);
        Assert.Equal(0, CVisee_IsValid(sighting));
        Assert.Equal(256, CVisee_HasFlag8(sighting));
        CVisee_SetBit(sighting, 8, 0);
        Assert.Equal(1, CVisee_IsValid(sighting));
        Assert.Equal(2, entityModifications[(int)sighting]);
    }

    [Fact]
    public void StationBitsNotifyEveryChangeAndTargetResetKeepsItsDefaults()
    {
        byte* station = (byte*)@new(344);
        CStationTopo_SetBit((CStationTopo*)station, 15, 1);
        CStationTopo_SetBit((CStationTopo*)station, 3, 1);
        CStationTopo_SetBit((CStationTopo*)station, 15, 0);
        CStationTopo_SetBit((CStationTopo*)station, 15, 0);
        Assert.Equal(8, *(short*)(station + 340));
        Assert.Equal(4, entityModifications[(int)station]);

        byte* target = (byte*)@new(92);
        CSimpleStringT_GetBuffer((ATL.CSimpleStringT*)(target + 88), 4)[0] = (sbyte)'P';
        CTarget_Reset((CTarget*)target);
        Assert.Equal((3, 1, 2, 1, (short)1), (*(int*)(target + 4), *(int*)(target + 8), *(int*)(target + 12), *(int*)(target + 16), *(short*)(target + 72)));
        Assert.Equal(5000.0, *(double*)(target + 64));
        Assert.Equal(0, *(int*)(target + 88));
    }

    // A control of the dialog, joined to its MFC object as DDX_Control does.
    private static byte* Control(byte* dialog, int id, string className)
    {
        byte* control = (byte*)@new(64);
        Item(dialog, id, className);
        Assert.Equal(1, CWnd_SubclassDlgItem((CWnd*)control, (uint)id, (CWnd*)dialog));
        return control;
    }

    [Fact]
    public void ControlWrappersWorkOnTheirWindows()
    {
        byte* dialog = NewDialog(400);
        var button = (CButton*)Control(dialog, 1, "Button");
        var list = (CListBox*)Control(dialog, 2, "ListBox");
        var combo = (CComboBox*)Control(dialog, 3, "ComboBox");
        var edit = (CEdit*)Control(dialog, 4, "Edit");
        var listView = (CListCtrl*)Control(dialog, 5, "SysListView32");
        var slider = (CSliderCtrl*)Control(dialog, 7, "msctls_trackbar32");
        var spin = Control(dialog, 6, "msctls_updown32");

        CButton_SetCheck(button, 1);
        Assert.Equal(1, CButton_GetCheck(button));
        Assert.Equal(1, CListBox_AddString(list, NativeString("b")) + CListBox_AddString(list, NativeString("a")));
        CListBox_SetCurSel(list, 1);
        Assert.Equal(1, CListBox_GetCurSel(list));
        CComboBox_AddString(combo, NativeString("North"));
        CComboBox_AddString(combo, NativeString("East"));
        Assert.Equal(1, CComboBox_SetCurSel(combo, CComboBox_FindStringExact(combo, -1, NativeString("east"))));
        Assert.Equal(1, CComboBox_GetCurSel(combo));

        W(Of(edit)).Text = "12345";
        int* sel = (int*)@new(8);
        CEdit_SetSel(edit, 1, 3, 0);
        CEdit_GetSel(edit, sel, sel + 1);
        Assert.Equal((1, 3), (sel[0], sel[1]));
        CEdit_SetModify(edit, 1);
        Assert.Equal(1, W(Of(edit)).Modified);

        foreach (string item in new[] { "a", "b", "c" })
            CListCtrl_InsertItem(listView, 9, NativeString(item), 0);
        W(Of(listView)).SelectedItems.UnionWith(new[] { 0, 2 });
        var walked = new System.Collections.Generic.List<int>();
        __POSITION* pos = CListCtrl_GetFirstSelectedItemPosition(listView);
        while (pos != null)
            walked.Add(CListCtrl_GetNextSelectedItem(listView, &pos));
        Assert.Equal(new[] { 0, 2 }, walked);
        CListCtrl_SetColumnWidth(listView, 0, 120);
        Assert.Equal(120, W(Of(listView)).ColumnWidths[0]);
        var images = CImageList_FromHandle(0x777);
        Assert.True(CListCtrl_SetImageList(listView, images, 1) == null);
        Assert.True(CImageList_GetSafeHandle(CListCtrl_SetImageList(listView, null, 1)) == (_IMAGELIST*)0x777);

        CSpinButtonCtrl_SetRange((CSpinButtonCtrl*)spin, -10, 300);
        Assert.Equal((-10, 300), (W(Of(spin)).RangeMin, W(Of(spin)).RangeMax));
        CSliderCtrl_SetPageSize(slider, 10);
        CSliderCtrl_SetPos(slider, 40);
        Assert.Equal((40, 10), (CSliderCtrl_GetPos(slider), W(Of(slider)).PageSize));

        var wnd = (CWnd*)button;
        W(Of(button)).X = 5;
        W(Of(button)).Width = 80;
        int* rect = (int*)@new(16);
        CWnd_ClientToScreen(wnd, (tagPOINT*)rect);
        Assert.Equal(5, rect[0]);
        CWnd_ScreenToClient(wnd, (tagPOINT*)rect);
        Assert.Equal(0, rect[0]);
        CWnd_GetClientRect(wnd, (tagRECT*)rect);
        Assert.Equal(80, rect[2]);
        CWnd_SendMessage(wnd, 12, 0, (int)NativeString("OK"));
        Assert.Equal("OK", W(Of(button)).Text);
        CWnd_PostMessage(wnd, 0x0400, 7, 0);
        Assert.Equal(new uint[] { 7 }, TakePosted(Of(button)));
        CWnd_SetFont(wnd, (CFont*)CGdiObject_FromHandle((void*)0x555), 1);
        CWnd_Invalidate(wnd, 1);
        Assert.Equal((0x555, 1), (W(Of(button)).Font, W(Of(button)).Invalidated));
        SetTimer(Of(button), 3, 100);
        Assert.Equal(1, CWnd_KillTimer(wnd, 3) + CWnd_KillTimer(wnd, 3));
        Assert.True(CWnd_GetParent(wnd) == (CWnd*)dialog);
        CWnd_Disable(wnd);
        Assert.False(W(Of(button)).Enabled);
        CWnd_Enable(wnd);
        CWnd_OnKeyDown(wnd, 37, 1, 0);
        CWnd_OnKeyUp(wnd, 37, 1, 0);
        Assert.True(W(Of(button)).Enabled);
    }

    [Fact]
    public void GdiObjectsAreMadeAndAttachedAndDrawingAnswersSuccess()
    {
        var brush = (CBrush*)@new(8);
        Assert.Equal(1, CBrush_CreateHatchBrush(brush, 5, 0xFF));
        Assert.Equal(0, CBrush_CreateHatchBrush((CBrush*)@new(8), 6, 0));
        int* logFont = (int*)@new(60);
        *logFont = -12;
        var font = (CFont*)@new(8);
        Assert.Equal(1, CFont_CreateFontIndirect(font, (tagLOGFONTA*)logFont));
        int* described = (int*)@new(60);
        Assert.Equal(60, GetObject(CGdiObject_GetSafeHandle((CGdiObject*)font), 60, described));
        Assert.Equal(-12, *described);
        Assert.Equal(12, GetObject(CGdiObject_GetSafeHandle((CGdiObject*)brush), 60, described));
        Assert.Equal((2, 0xFF, 5), (described[0], described[1], described[2]));
        var region = (CRgn*)@new(8);
        Assert.Equal(1, CRgn_CreateRectRgn(region, 0, 0, 10, 10));
        Assert.Equal(0, GetObject(CGdiObject_GetSafeHandle((CGdiObject*)region), 60, described));
        Assert.True(CGdiObject_FromHandle(CGdiObject_GetSafeHandle((CGdiObject*)brush)) == (CGdiObject*)brush);

        var dc = (CDC*)@new(16);
        Assert.Equal(1, CDC_CreateCompatibleDC(dc, null));
        var rect = (tagRECT*)@new(16);
        var points = (tagPOINT*)@new(24);
        Assert.Equal(6, CDC_Rectangle(dc, rect) + CDC_DrawEdge(dc, rect, 10, 15) + CDC_Polygon(dc, points, 3)
            + CDC_PatBlt(dc, 0, 0, 4, 4, 0x00F00021) + CDC_BitBlt(dc, 0, 0, 4, 4, null, 0, 0, 0x00000042)
            + CDC_StretchBlt(dc, 0, 0, 8, 8, dc, 0, 0, 4, 4, 0x00CC0020));
        Assert.Equal(0x123u, CDC_SetPixel(dc, 1, 1, 0x123));
        Assert.Equal(0, CDC_Rectangle((CDC*)@new(16), 0, 0, 1, 1));

        var images = CImageList_FromHandle(0x888);
        Assert.Equal(0, CImageList_Add(images, CBitmap_FromHandle((HBITMAP__*)0x99), null));
        Assert.Equal(1, CImageList_Add(images, CWinApp_LoadStandardIcon(null, (sbyte*)32516)));
        Assert.Equal(-1, CImageList_Add(images, (HICON__*)null));
    }
}
