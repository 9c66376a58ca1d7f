using System.Linq;
using Xunit;
using static NativeLayout;

[Collection("native")]
public unsafe class SurveyDialogTests
{
    // A dialog object whose window the native side made, as CDialog::Create does.
    private static byte* NewDialog(uint size)
    {
        byte* dialog = (byte*)Module1.@new(size);
        Assert.Equal(1, Module1.CDialog_Create((CDialog*)dialog, 100, null));
        return dialog;
    }

    // A control of the dialog's template, shown.
    private static int Item(byte* dialog, int id, string className = "Static") =>
        Module1.CreateWindowExA(0, className, "", 0x10000000u, 0, 0, 0, 0, *(int*)(dialog + Hwnd), id, 0, 0);

    private static Window W(int hWnd) => Module1.FindWindow(hWnd);

    // The user puts the caret (or a selection) in the edit, which the dialog keeps on leaving it.
    private static void Select(CChoixTargetTrimble* dialog, int edit, int start, int end)
    {
        W(edit).SelStart = start;
        W(edit).SelEnd = end;
        Module1.CChoixTargetTrimble_GetSelection(dialog);
    }

    [Fact]
    public void KeypadTypesAtTheKeptSelectionBackRemovesAndClearEmpties()
    {
        byte* dialog = NewDialog(400);
        var self = (CChoixTargetTrimble*)dialog;
        int edit = Item(dialog, 1000, "Edit");
        Module1.AttachWindow((CWnd*)(dialog + TargetEdit), edit);
        W(edit).Text = "12";
        Select(self, edit, 1, 1);

        Module1.CChoixTargetTrimble_OnKey5(self);
        Module1.CChoixTargetTrimble_OnKeyMinus(self);
        Assert.Equal("15-2", W(edit).Text);
        Assert.Equal(3, *(int*)(dialog + TargetSelection));
        Module1.CChoixTargetTrimble_OnKeyBack(self);
        Assert.Equal("152", W(edit).Text);

        // Back removes a selection, not the character before it.
        Select(self, edit, 1, 3);
        Module1.CChoixTargetTrimble_OnKeyBack(self);
        Assert.Equal("1", W(edit).Text);

        Module1.CChoixTargetTrimble_OnKeyClear(self);
        Module1.CChoixTargetTrimble_OnKeyBack(self);
        Assert.Equal("", W(edit).Text);
        Module1.CChoixTargetTrimble_OnKey9(self);
        Assert.Equal("9", W(edit).Text);
        Assert.Equal(1, *(int*)(dialog + TargetSelection + 4));
    }

    [Fact]
    public void ActivatedItemIsChosenAndNoItemShowsAnEmptyInformationBox()
    {
        byte* dialog = NewDialog(400);
        var self = (CChoixTargetTrimble*)dialog;
        int edit = Item(dialog, 1000, "Edit");
        Module1.AttachWindow((CWnd*)(dialog + TargetEdit), edit);
        var notify = (tagNMHDR*)Module1.@new(48);
        int result = 5;
        int boxes = Module1.messageBoxes.Count;

        *(int*)((byte*)notify + 12) = -1;
        Module1.CChoixTargetTrimble_OnItemActivate(self, notify, &result);
        Assert.Equal(boxes + 1, Module1.messageBoxes.Count);
        Assert.Equal(64u, Module1.messageBoxes.Last().Type);
        Assert.Equal("", Module1.messageBoxes.Last().Text);
        Assert.Equal(-1, W(*(int*)(dialog + Hwnd)).DialogResult);
        Assert.Equal(0, result);

        *(int*)((byte*)notify + 12) = 7;
        Module1.CChoixTargetTrimble_OnItemActivate(self, notify, &result);
        Assert.Equal("7", W(edit).Text);
        Assert.Equal(1, W(*(int*)(dialog + Hwnd)).DialogResult);
        Assert.Equal(boxes + 1, Module1.messageBoxes.Count);

        Module1.CChoixTargetTrimble_OnClose(self);
        Assert.Equal(0, *(int*)(dialog + TargetEdit + Hwnd));
        Assert.NotNull(W(edit));
        Assert.Equal(2, W(*(int*)(dialog + Hwnd)).DialogResult);
        Assert.True(Module1.CChoixTargetTrimble_GetMessageMap(self) == Module1.CChoixTargetTrimble_GetMessageMap(null));
    }

    [Fact]
    public void BaseDialogShowsTheGroupOfItsSelectionAndCloseKillsTheTimer()
    {
        byte* dialog = NewDialog(512);
        int hWnd = *(int*)(dialog + Hwnd);
        int combo = Item(dialog, 1, "ComboBox");
        *(int*)(dialog + BaseCombo) = combo;
        W(combo).Items.AddRange(new[] { "a", "b" });
        int[] first = new[] { 4304, 4989, 11391 }.Select(id => Item(dialog, id)).ToArray();
        int[] second = new[] { 4519, 3292, 11209, 4520, 59126, 59127, 59128, 59129 }.Select(id => Item(dialog, id)).ToArray();

        W(combo).Selection = 0;
        Module1.CGPSTrimbleBaseDialog_UpdateControls((CGPSTrimbleBaseDialog*)dialog);
        Assert.All(first, h => Assert.True(W(h).Visible));
        Assert.All(second, h => Assert.False(W(h).Visible));
        // No selection shows the second group.
        W(combo).Selection = -1;
        Module1.CGPSTrimbleBaseDialog_UpdateControls((CGPSTrimbleBaseDialog*)dialog);
        Assert.All(first, h => Assert.False(W(h).Visible));
        Assert.All(second, h => Assert.True(W(h).Visible));

        Window window = W(hWnd);
        Module1.SetTimer(hWnd, 100, 1000);
        Assert.Equal(1, Module1.CGPSTrimbleBaseDialog_Close((CGPSTrimbleBaseDialog*)dialog));
        Assert.Empty(window.Timers);
        Assert.Null(W(hWnd));
        Assert.Null(W(combo));

        byte* rtk = NewDialog(400);
        hWnd = *(int*)(rtk + Hwnd);
        Assert.Equal(1, Module1.CGPSTrimbleRTKDialog_Close((CGPSTrimbleRTKDialog*)rtk));
        Assert.Null(W(hWnd));
        Assert.Equal(0, *(int*)(rtk + Hwnd));
    }

    [Fact]
    public void RecordPositionDialogShowsTheGroupOfSelectionOneOrTwoAndHidesBothOtherwise()
    {
        byte* dialog = NewDialog(400);
        int combo = Item(dialog, 1, "ComboBox");
        *(int*)(dialog + RecordCombo) = combo;
        W(combo).Items.AddRange(new[] { "a", "b", "c" });
        int[] first = new[] { 4582, 2820, 4583, 2807 }.Select(id => Item(dialog, id)).ToArray();
        int[] second = new[] { 4576, 4573, 4577, 4574, 4578, 4575, 4572 }.Select(id => Item(dialog, id)).ToArray();

        W(combo).Selection = 2;
        Module1.CGPSTrimbleEnregistrerPosDialog_OnSelChange((CGPSTrimbleEnregistrerPosDialog*)dialog);
        Assert.All(first, h => Assert.False(W(h).Visible));
        Assert.All(second, h => Assert.True(W(h).Visible));

        W(combo).Selection = 0;
        Module1.CGPSTrimbleEnregistrerPosDialog_OnSelChange((CGPSTrimbleEnregistrerPosDialog*)dialog);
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

        Module1.CTemperaturePressionDialog_Compute((CTemperaturePressionDialog*)dialog);
        Module1.CTemperaturePressionDialog_OnOK((CTemperaturePressionDialog*)dialog);

        Assert.Equal(8.0, *(double*)(dialog + TemperatureResult), 9);
        Assert.Equal(1, W(*(int*)(dialog + Hwnd)).DialogResult);
    }

    [Fact]
    public void SearchRangeInitShowsBothValuesAndSetsTheSpinRanges()
    {
        byte* dialog = NewDialog(600);
        *(int*)(dialog + SearchRanges) = 150;
        *(int*)(dialog + SearchRanges + 4) = -40;
        int horizontal = Item(dialog, 2645, "Edit"), vertical = Item(dialog, 2783, "Edit");
        int spin = Item(dialog, 2393, "msctls_updown32"), spin2 = Item(dialog, 2394, "msctls_updown32");

        Assert.Equal(1, Module1.CDialogPlageDeRecherche_OnInitDialog((CDialogPlageDeRecherche*)dialog));

        Assert.Equal("150", W(horizontal).Text);
        Assert.Equal("-40", W(vertical).Text);
        Assert.Equal(spin, *(int*)(dialog + SearchSpins + Hwnd));
        Assert.Equal(spin2, *(int*)(dialog + SearchSpin2 + Hwnd));
        Assert.Equal((0, 400), (W(spin).RangeMin, W(spin).RangeMax));
        Assert.Equal((0, 200), (W(spin2).RangeMin, W(spin2).RangeMax));
    }
}
