/*
 * Drives the native dialog handlers exposed through Module1 on raw memory blocks from NewDialog,
 * placing fields and feature handles at fixed offsets. A SimulatedInstrument sits behind the
 * joystick, servo, search, tilt, video and focus features. Child controls made by Item are tracked
 * as Window records. Each test can therefore check both the instrument's angles, tilt stream and
 * focus mode, and the messages, painting, enablement and text the handlers leave on those windows.
 * Every test starts from a new instrument, which the assertions take to be at horizontal angle 0
 * and vertical angle π/2.
 */
using System;
using System.Linq;
using Trimble.Ssi.Interfaces.TotalStation;
using Trimble.Ssi.Interfaces.Vision.Focus;
using Xunit;
using static NativeLayout;

[Collection("native")]
public unsafe class InstrumentDialogTests
{
    private const double Step = SimulatedInstrument.JoystickStep;
    private readonly SimulatedInstrument instrument = new SimulatedInstrument();

    /// <summary>
    /// Reads the int at offset 32 of a native window object; the tests use it as that window's
    /// handle for FindWindow and as the parent of new controls.
    /// </summary>
    private static int Hwnd(byte* self) => *(int*)(self + 32);

    /// <summary>A control of the dialog, as its template makes it.</summary>
    private static Window Item(byte* dialog, int id, string cls = "Button") =>
        Module1.FindWindow(Module1.CreateWindowExA(0, cls, "", 0x10000000u, 0, 0, 0, 0, Hwnd(dialog), id, 0, 0));

    /// <summary>A joystick dialog (either kind) holding a sensor on the instrument at 296.</summary>
    private byte* NewJoystickDialog()
    {
        byte* dialog = NewDialog(512);
        // All three sensor roles point at the same instrument, so every move or search shows up on
        // it.
        var sensor = new CTrimbleSensor { _joystick = instrument, _servo = instrument, _search = instrument };
        Module1.SensorRootAssign(Module1.SensorRootCreate((JoystickControlHandle*)(dialog + 296)), sensor);
        return dialog;
    }

    [Fact]
    public void JoystickButtonsKeysAndHorizontalTurnTheInstrument()
    {
        var dialog = (CJoystickTrimbleDialog*)NewJoystickDialog();

        // Up-right moves one step on both axes: horizontal becomes 0 + Step and vertical becomes
        // π/2 − Step.
        Module1.OnButtonUpRight(dialog);
        Assert.Equal(Step, instrument.HorizontalAngle, 12);
        Assert.Equal(Math.PI / 2 - Step, instrument.VerticalAngle, 12);
        Module1.CJoystickTrimbleDialog_OnKeyDown(dialog, 37u, 1u, 0u); // VK_LEFT
        // The left key undoes the horizontal step, taking it back to 0.
        Assert.Equal(0.0, instrument.HorizontalAngle, 12);
        Module1.OnHorizontal(dialog);
        // OnHorizontal resets the vertical angle to π/2.
        Assert.Equal(Math.PI / 2, instrument.VerticalAngle, 12);
    }

    [Fact]
    public void ArrowKeysAreIgnoredWhileTheFlagIsSet()
    {
        byte* dialog = NewJoystickDialog();
        *(bool*)(dialog + 440) = true;

        // With the byte at 440 true, the down key must leave the vertical angle exactly at its
        // start value, so no tolerance is given.
        Module1.CJoystickTrimbleDialog_OnKeyDown((CJoystickTrimbleDialog*)dialog, 40u, 1u, 0u); // VK_DOWN

        Assert.Equal(Math.PI / 2, instrument.VerticalAngle);
    }

    [Fact]
    public void TrackLightStateIsKeptAndSentToTheRadioGroup()
    {
        byte* dialog = NewJoystickDialog(), dialog5600 = NewJoystickDialog();
        Window radio = Item(dialog, 6502), radio5600 = Item(dialog5600, 6502);

        // The two dialog kinds keep the state at different offsets, 444 and 316, and each has its
        // own setter.
        Module1.SetTrackLightState((CJoystickTrimbleDialog*)dialog, (TrackLightState)1);
        Module1.CJoystickTrimble5600Dialog_SetTrackLight((CJoystickTrimble5600Dialog*)dialog5600, TrackLightState.Off);

        Assert.Equal(1, *(int*)(dialog + 444));
        Assert.Equal(0, *(int*)(dialog5600 + 316));
        // Each radio group at 6502 gets exactly one message 1129; its WParam is 6502 for state 1
        // and 6503 for Off.
        Assert.Equal(6502u, radio.Received.Single(m => m.Message == 1129u).WParam);
        Assert.Equal(6503u, radio5600.Received.Single(m => m.Message == 1129u).WParam);
    }

    [Fact]
    public void SearchClosesTheJoystickDialogThenSearches()
    {
        byte* dialog = NewJoystickDialog();

        Module1.OnSearch((CJoystickTrimbleDialog*)dialog);

        // OnSearch posts the close rather than sending it, so the message waits in the dialog
        // window's queue, while the search starts within the same call.
        Assert.True(Module1.PeekMessageA(out WindowMessage posted, Hwnd(dialog)));
        Assert.Equal((273u, 2u), (posted.Message, posted.WParam)); // WM_COMMAND, IDCANCEL
        Assert.True(instrument.IsSearching);
    }

    /// <summary>
    /// A level dialog with its bubble control, the instrument's tilt at 496 and the tilt handler
    /// at 500, subscribed and streaming as the dialog's start leaves them.
    /// </summary>
    private byte* NewLevelDialog(out XBubbleData* bubble)
    {
        byte* dialog = NewDialog(512);
        Item(dialog, 1000, "Static");
        Item(dialog, 1001, "Static");
        // A 64-byte bubble object: as the assertions read it, its first int is the bubble window's
        // handle, and the doubles at 8 and 16 take the two tilt values.
        bubble = (XBubbleData*)Module1.@new(64);
        Module1.XBubbleData_Attach(bubble, (CDialog*)dialog, 1001);
        Module1.TiltRootAssign(Module1.TiltRootCreate((TiltHandle*)(dialog + 496)), instrument);
        var handler = new tiltDelegate((CNivelleTrimbleDialog*)dialog);
        Module1.TiltCallbackRootAssign(Module1.TiltCallbackRootCreate((TiltCallbackHandle*)(dialog + 500)), handler);
        instrument.TiltChanged += handler.OnTiltChanged;
        instrument.StartStreamingTiltValues();
        return dialog;
    }

    [Fact]
    public void LevelBubbleShowsTheTiltUntilOk()
    {
        byte* dialog = NewLevelDialog(out XBubbleData* bubble);

        instrument.SetTilt(0.002, -0.001);
        // A tilt update reaches the bubble at once and paints it exactly once.
        Assert.Equal((0.002, -0.001), (*(double*)((byte*)bubble + 8), *(double*)((byte*)bubble + 16)));
        Assert.Equal(1, Module1.FindWindow(*(int*)bubble).Painted);

        Module1.CNivelleTrimbleDialog_OnOK((CNivelleTrimbleDialog*)dialog);
        // OK sets the closed flag at 488, stops the stream and ends the dialog with result 1.
        Assert.True(*(bool*)(dialog + 488));
        Assert.False(instrument.TiltStreaming);
        Assert.Equal(1, Module1.FindWindow(Hwnd(dialog)).DialogResult);

        // The handler is unsubscribed: with the flag cleared and the stream on again, nothing moves.
        *(bool*)(dialog + 488) = false;
        instrument.StartStreamingTiltValues();
        instrument.SetTilt(0.005, 0.005);
        // This is still the value from before OK.
        Assert.Equal(0.002, *(double*)((byte*)bubble + 8));
    }

    [Fact]
    public void LevelDialogCancelStopsTheStreamAndEndsWithIdCancel()
    {
        byte* dialog = NewLevelDialog(out _);

        // Cancel also stops the stream but ends with 2 instead of 1.
        Module1.CNivelleTrimbleDialog_OnCancel((CNivelleTrimbleDialog*)dialog);

        Assert.False(instrument.TiltStreaming);
        Assert.Equal(2, Module1.FindWindow(Hwnd(dialog)).DialogResult);
    }

    [Fact]
    public void TiltIsDroppedOnceTheLevelDialogCloses()
    {
        byte* dialog = NewLevelDialog(out XBubbleData* bubble);
        *(bool*)(dialog + 488) = true;

        // The handler is still subscribed here, yet the set flag alone keeps the bubble at its
        // initial 0 and unpainted.
        instrument.SetTilt(0.003, 0.003);

        Assert.Equal(0.0, *(double*)((byte*)bubble + 8));
        Assert.Equal(0, Module1.FindWindow(*(int*)bubble).Painted);
    }

    [Fact]
    public void DataExchangeBindsTheSearchAndConnectControls()
    {
        byte* search = NewDialog(512), connect = NewDialog(512);
        Window searchItem = Item(search, 34098), connectItem = Item(connect, 34108);
        // One 16-byte exchange object serves both calls; the int at offset 4 is rewritten with
        // each dialog's address before that dialog's DoDataExchange.
        byte* exchange = (byte*)Module1.@new(16);

        *(int*)(exchange + 4) = (int)search;
        Module1.DoDataExchange((CSearchTrimbleDialog*)search, (CDataExchange*)exchange);
        *(int*)(exchange + 4) = (int)connect;
        Module1.CConnectTrimbleDialog_DoDataExchange((CConnectTrimbleDialog*)connect, (CDataExchange*)exchange);

        // Each exchange binds its control (34098 or 34108) to the window object at offset 312,
        // whose handle sits at 312 + 32.
        Assert.Equal(searchItem.Handle, Hwnd(search + 312));
        Assert.Equal(connectItem.Handle, Hwnd(connect + 312));
    }

    /// <summary>
    /// A vision dialog whose video control at 296 shows a 640 x 480 view of a 1280 x 960 image
    /// with a field of 0.6 x 0.45 rad, and whose video and focus features are the instrument's.
    /// </summary>
    private byte* NewVisionDialog()
    {
        // A 1280-byte block holds the video control at 296 and the two feature handles at 1232 and
        // 1236.
        byte* dialog = NewDialog(1280), video = dialog + 296;
        Item(dialog, 1, "Static");
        // Subclassing dialog item 1 gives the video object the window handle that later paint
        // checks read.
        Module1.CWnd_SubclassDlgItem((CWnd*)video, 1u, (CWnd*)dialog);
        *(double*)(video + 200) = 1.0;
        *(int*)(video + 132) = 1280;
        *(int*)(video + 136) = 960;
        *(int*)(video + 140) = 640;
        *(int*)(video + 144) = 480;
        *(double*)(video + 160) = 0.6;
        *(double*)(video + 168) = 0.45;
        Module1.SetVideoFeature(Module1.AllocHandle((VideoFeatureHandle*)(dialog + 1232)), instrument);
        Module1.SetFocusFeature(Module1.AllocHandle((FocusFeatureHandle*)(dialog + 1236)), instrument);
        return dialog;
    }

    [Fact]
    public void VisionStepsAndTurnsTurnTheInstrument()
    {
        byte* dialog = NewVisionDialog();

        Module1.OnStepUp((CTrimbleVisionDialog*)dialog);
        Module1.OnStepHorizontalForward((CTrimbleVisionDialog*)dialog);
        // In this view setup, one step up turns the vertical angle by 0.075 and one horizontal
        // step forward turns the horizontal angle by 0.1.
        Assert.Equal(Math.PI / 2 - 0.075, instrument.VerticalAngle, 12);
        Assert.Equal(0.1, instrument.HorizontalAngle, 12);
        // In the other face (1153) forward turns the other way.
        dialog[1153] = 1;
        Module1.OnTurnForward((CTrimbleVisionDialog*)dialog);
        // 0.1 + 1.5π equals 0.1 − π/2 plus a full turn: a quarter turn back from 0.1, expressed
        // within one revolution.
        Assert.Equal(0.1 + 1.5 * Math.PI, instrument.HorizontalAngle, 12);
    }

    [Fact]
    public void WithImageMemoryAStepIsLongerAndTheMemoryRedrawn()
    {
        byte* dialog = NewVisionDialog();
        // Setting the byte at 1152 switches image memory on.
        dialog[1152] = 1;

        Module1.OnStepDown((CTrimbleVisionDialog*)dialog);

        // The step down is 0.2025 here, against 0.075 without memory.
        Assert.Equal(Math.PI / 2 + 0.2025, instrument.VerticalAngle, 12);
        // The dialog window gets message 1026 exactly once, and the video control is repainted
        // once.
        Assert.Single(Module1.FindWindow(Hwnd(dialog)).Received, m => m.Message == 1026u);
        Assert.Equal(1, Module1.FindWindow(Hwnd(dialog + 296)).Painted);
    }

    [Fact]
    public void ViewStaysWhileMemoryIsActiveUnlessAudioIsOn()
    {
        byte* dialog = NewVisionDialog();
        *(int*)(dialog + 1180) = 1;

        // With the int at 1180 set, a step up leaves the angle exactly where it was.
        Module1.OnStepUp((CTrimbleVisionDialog*)dialog);
        Assert.Equal(Math.PI / 2, instrument.VerticalAngle);
        *(int*)(dialog + 1204) = 1;
        Module1.OnStepUp((CTrimbleVisionDialog*)dialog);
        // Setting 1204 as well lets the normal 0.075 step through.
        Assert.Equal(Math.PI / 2 - 0.075, instrument.VerticalAngle, 12);
    }

    [Fact]
    public void SnapFocusButtonsFollowTheSelectedEntry()
    {
        byte* dialog = NewVisionDialog();
        Window previous = Item(dialog, 25314), next = Item(dialog, 25313);
        *(int*)(dialog + 1168) = 3;

        // The selection at 1156 starts at 0 of 3 entries; one step forward enables both buttons.
        Module1.SelectNextSnapFocus((CTrimbleVisionDialog*)dialog);
        Assert.Equal(1, *(int*)(dialog + 1156));
        Assert.True(previous.Enabled && next.Enabled);
        Module1.SelectNextSnapFocus((CTrimbleVisionDialog*)dialog);
        Module1.SelectNextSnapFocus((CTrimbleVisionDialog*)dialog);
        // A third step forward at the last entry, index 2, keeps the selection there and disables
        // next (25313).
        Assert.Equal(2, *(int*)(dialog + 1156));
        Assert.False(next.Enabled);
        Module1.SelectPreviousSnapFocus((CTrimbleVisionDialog*)dialog);
        Module1.SelectPreviousSnapFocus((CTrimbleVisionDialog*)dialog);
        Module1.SelectPreviousSnapFocus((CTrimbleVisionDialog*)dialog);
        // Three steps back from 2 stop at 0, which disables previous (25314) and enables next
        // again.
        Assert.Equal(0, *(int*)(dialog + 1156));
        Assert.False(previous.Enabled);
        Assert.True(next.Enabled);
    }

    [Fact]
    public void ManualFocusHandsTheFocusToTheSliderAndAutoTakesItBack()
    {
        byte* dialog = NewVisionDialog();
        Window check = Item(dialog, 2), slider = Item(dialog, 3, "msctls_trackbar32");
        *(int*)(dialog + 536) = check.Handle;
        // The check box handle goes to 536, and slider item 3 is subclassed into the window object
        // at 760, which is where the handler finds them.
        Module1.CWnd_SubclassDlgItem((CWnd*)(dialog + 760), 3u, (CWnd*)dialog);
        instrument.FocusPosition = 1500;

        check.Check = 1;
        Module1.OnManualFocus((CTrimbleVisionDialog*)dialog);
        Assert.Equal(FocusMode.Manual, instrument.FocusMode);
        Assert.True(slider.Enabled);
        // Manual focus enables the slider with a range of 0 to 4000 and puts its thumb at the
        // instrument's current 1500.
        Assert.Equal((0, 4000, 1500), (slider.RangeMin, slider.RangeMax, slider.Pos));
        check.Check = 0;
        Module1.OnManualFocus((CTrimbleVisionDialog*)dialog);
        Assert.Equal(FocusMode.Auto, instrument.FocusMode);
        // Unchecking returns the instrument to auto focus and disables the slider.
        Assert.False(slider.Enabled);
    }

    [Fact]
    public void StopAudioHidesItsIndicatorAndSetsTheButtons()
    {
        byte* dialog = NewVisionDialog();
        Window audio = Item(dialog, 11125), previous = Item(dialog, 25314), next = Item(dialog, 25313);
        *(int*)(dialog + 1204) = 1;
        *(int*)(dialog + 1156) = 1;
        *(int*)(dialog + 1168) = 2;

        // Before the stop, audio is on (1204) and entry 1 of 2 is selected.
        Module1.StopAudio((CTrimbleVisionDialog*)dialog);

        Assert.False(Module1.IsAudioActive((CTrimbleVisionDialog*)dialog));
        Assert.False(audio.Visible);
        Assert.True(previous.Enabled);
        // The buttons follow the selection: index 1 has one entry before it and none after, so
        // previous is enabled and next is disabled.
        Assert.False(next.Enabled);
    }

    [Fact]
    public void ZoomStatusTextAndVideoStyle()
    {
        byte* dialog = NewVisionDialog();
        Window zoom = Item(dialog, 4, "msctls_trackbar32"), status = Item(dialog, 11128, "Static");
        *(int*)(dialog + 664) = zoom.Handle;
        // A slider position of 2 must give a magnification of 4.
        zoom.Pos = 2;
        sbyte* text = (sbyte*)Module1.@new(8);
        // Copies the four ASCII characters into the 8-byte native buffer handed to SetStatusText.
        for (int i = 0; i < 4; i++)
            text[i] = (sbyte)"Turn"[i];

        Assert.Equal(4f, Module1.GetDigitalZoomMagnification((CTrimbleVisionDialog*)dialog));
        Module1.SetStatusText((CTrimbleVisionDialog*)dialog, text);
        // The text lands on the status control 11128.
        Assert.Equal("Turn", status.Text);
        Module1.PreSubclassWindow((VideoCtrl*)(dialog + 296));
        // PreSubclassWindow must set every bit of 13 in the video window's style; the test checks
        // no other bits.
        Assert.Equal(13u, Module1.FindWindow(Hwnd(dialog + 296)).Style & 13u);
    }
}
