/*
 * Helpers that work on native dialog, control, vector and file-buffer objects through raw
 * pointers, reading and writing their fields at fixed byte offsets. The joystick, vision and
 * search dialog handlers turn user input into window messages or into calls on instrument
 * interfaces. Those interfaces are reached through slots that each hold a GCHandle as an int, used
 * in the order AllocHandle, then Set and Get, and FreeHandle last. The vision dialog's step and
 * turn handlers share the image-memory flags and reach the servo through MoveView and
 * RotateCamera. Point vectors keep first, last and end pointers at offsets 0, 4 and 8, and the
 * file-buffer helpers read the C file pointer at offset 76.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Trimble.Ssi.Interfaces.Joystick;
using Trimble.Ssi.Interfaces.Servo;
using Trimble.Ssi.Interfaces.TotalStation;
using Trimble.Ssi.Interfaces.TotalStation.Search;
using Trimble.Ssi.Interfaces.Utilities.Frame;
using Trimble.Ssi.Interfaces.Vision.Camera;
using Trimble.Ssi.Interfaces.Vision.CaptureParameter;
using Trimble.Ssi.Interfaces.Vision.Focus;

internal partial class Module1
{
	/// <summary>
	/// The eight direction presets are the DirectionPreset values 0 to 7. Each OnButton handler
	/// below passes exactly one of them to DirectionHardButton.
	/// </summary>
	private const DirectionPreset PresetUp = (DirectionPreset)0;

	private const DirectionPreset PresetUpRight = (DirectionPreset)1;

	private const DirectionPreset PresetRight = (DirectionPreset)2;

	private const DirectionPreset PresetDownRight = (DirectionPreset)3;

	private const DirectionPreset PresetDown = (DirectionPreset)4;

	private const DirectionPreset PresetDownLeft = (DirectionPreset)5;

	private const DirectionPreset PresetLeft = (DirectionPreset)6;

	private const DirectionPreset PresetUpLeft = (DirectionPreset)7;

	/// <summary>
	/// SetTrackLightState compares only against this value, so every other TrackLightState counts
	/// as on.
	/// </summary>
	private const TrackLightState TrackLightOff = (TrackLightState)0;

	/// <summary>
	/// OnManualFocus assigns ManualFocus or AutoFocus depending on what the control at offset 536
	/// answers to its query message.
	/// </summary>
	private const FocusMode ManualFocus = (FocusMode)0;

	private const FocusMode AutoFocus = (FocusMode)1;

	/// <summary>
	/// GetDigitalZoomMagnification passes this value to CreateCaptureParameter and casts the result
	/// to ICaptureParameterVideoDigitalZoom, so the two must stay matched.
	/// </summary>
	private const CaptureParameterType VideoDigitalZoomParameter = (CaptureParameterType)5;

	/// <summary>
	/// Moves the instrument one step in the preset direction through the joystick of the sensor
	/// that the dialog holds at 296.
	/// </summary>
	internal unsafe static void DirectionHardButton(CJoystickTrimbleDialog* dialog, DirectionPreset preset)
	{
		SensorRootGet((JoystickControlHandle*)((byte*)dialog + 296)).getJoystickInterface().MoveDirection(preset);
	}

	/// <summary>
	/// Each of the eight button handlers only forwards its preset, so any change to how a button
	/// moves the instrument belongs in DirectionHardButton.
	/// </summary>
	internal unsafe static void OnButtonUpLeft(CJoystickTrimbleDialog* dialog)
	{
		DirectionHardButton(dialog, PresetUpLeft);
	}

	internal unsafe static void OnButtonUp(CJoystickTrimbleDialog* dialog)
	{
		DirectionHardButton(dialog, PresetUp);
	}

	internal unsafe static void OnButtonUpRight(CJoystickTrimbleDialog* dialog)
	{
		DirectionHardButton(dialog, PresetUpRight);
	}

	internal unsafe static void OnButtonLeft(CJoystickTrimbleDialog* dialog)
	{
		DirectionHardButton(dialog, PresetLeft);
	}

	internal unsafe static void OnButtonRight(CJoystickTrimbleDialog* dialog)
	{
		DirectionHardButton(dialog, PresetRight);
	}

	internal unsafe static void OnButtonDownLeft(CJoystickTrimbleDialog* dialog)
	{
		DirectionHardButton(dialog, PresetDownLeft);
	}

	internal unsafe static void OnButtonDown(CJoystickTrimbleDialog* dialog)
	{
		DirectionHardButton(dialog, PresetDown);
	}

	internal unsafe static void OnButtonDownRight(CJoystickTrimbleDialog* dialog)
	{
		DirectionHardButton(dialog, PresetDownRight);
	}

	/// <summary>
	/// Uses the same handle at offset 296 as the direction buttons, but calls OnHorizontal on the
	/// sensor root itself rather than on its joystick interface.
	/// </summary>
	internal unsafe static void OnHorizontal(CJoystickTrimbleDialog* dialog)
	{
		SensorRootGet((JoystickControlHandle*)((byte*)dialog + 296)).OnHorizontal();
	}

	/// <summary>
	/// The int at offset 32 of a window object serves as its window handle throughout this file.
	/// Here the one of control 6502 receives the message.
	/// </summary>
	internal unsafe static void SetTrackLightState(CJoystickTrimbleDialog* dialog, TrackLightState tracklightState)
	{
		*(int*)((byte*)dialog + 444) = (int)tracklightState;
		// Any state other than off selects id 6502, and off selects 6503. The state is stored at
		// 444 before the message is sent.
		int checkedButton = (tracklightState != TrackLightOff) ? 6502 : 6503;
		SendMessageA(*(int*)((byte*)GetDlgItem((CWnd*)dialog, 6502) + 32), 1129u, (uint)checkedButton, 0);
	}

	/// <summary>
	/// PostMessageA only queues the message and returns at once. The dialog therefore handles it
	/// after this handler has already called OnSearch on the sensor root.
	/// </summary>
	internal unsafe static void OnSearch(CJoystickTrimbleDialog* dialog)
	{
		PostMessageA(*(int*)((byte*)dialog + 32), 273u, 2u, 0);
		SensorRootGet((JoystickControlHandle*)((byte*)dialog + 296)).OnSearch();
	}

	/// <summary>
	/// Each GetMessageMap overload returns the map from a per-type wrapper around ThisMessageMap.
	/// </summary>
	internal unsafe static AFX_MSGMAP* GetMessageMap(CJoystickTrimbleDialog* dialog)
	{
		return JoystickDialogMessageMap();
	}

	internal static unsafe AFX_MSGMAP* JoystickDialogMessageMap() => ThisMessageMap();

	/// <summary>
	/// x, y and z are doubles at offsets 0, 8 and 16, and the colour bytes sit at 24 to 26. The
	/// vector helpers step by 32 bytes per element, so bytes 27 to 31 are left as they are. The
	/// pointer is returned so calls can be chained.
	/// </summary>
	internal unsafe static PlyPoint* ConstructPlyPoint(PlyPoint* point, double _x, double _y, double _z, byte _r, byte _g, byte _b)
	{
		*(double*)point = _x;
		*(double*)((byte*)point + 8) = _y;
		*(double*)((byte*)point + 16) = _z;
		*((byte*)point + 24) = _r;
		*((byte*)point + 25) = _g;
		*((byte*)point + 26) = _b;
		return point;
	}

	internal unsafe static void DestroyInputFileStream(std.InputFileStream* stream)
	{
		// The file buffer at offset 24 goes first, closing its file; the stream base parts live at
		// offset 120 and are destroyed after the buffer, in the reverse of construction order.
		DestroyFileBuffer((std.FileBuffer*)((byte*)stream + 24));
		std.InputFileStream* ios = (std.InputFileStream*)((byte*)stream + 120);
		DestroyBasicIos(ios);
		DestroyIosBase((std.IosBase*)ios);
	}

	internal unsafe static AFX_MSGMAP* GetMessageMap(VideoCtrl* control)
	{
		return VideoCtrlMessageMap();
	}

	internal static unsafe AFX_MSGMAP* VideoCtrlMessageMap() => ThisMessageMap();

	/// <summary>
	/// A beam is two floats: ha at offset 0 and va at offset 4. This overload zeroes both.
	/// </summary>
	internal unsafe static CTrimbleVisionDialog.Beam* ConstructBeam(CTrimbleVisionDialog.Beam* beam)
	{
		*(float*)beam = 0f;
		*(float*)((byte*)beam + 4) = 0f;
		return beam;
	}

	internal unsafe static CTrimbleVisionDialog.Beam* ConstructBeam(CTrimbleVisionDialog.Beam* beam, float ha, float va)
	{
		*(float*)beam = ha;
		*(float*)((byte*)beam + 4) = va;
		return beam;
	}

	/// <summary>
	/// MoveView and StopAudio read and write this same int at 1204 directly, not through this
	/// method.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsAudioActive(CTrimbleVisionDialog* dialog)
	{
		return *(int*)((byte*)dialog + 1204) != 0;
	}

	/// <summary>
	/// Returns an address inside the dialog, not a copy, so it is valid only as long as the dialog
	/// is.
	/// </summary>
	internal unsafe static AudioData* GetAudioData(CTrimbleVisionDialog* dialog)
	{
		return (AudioData*)((byte*)dialog + 1184);
	}

	/// <summary>
	/// An int at 1180, separate from the image-memory byte at 1152 that the step handlers test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMemoryActive(CTrimbleVisionDialog* dialog)
	{
		return *(int*)((byte*)dialog + 1180) != 0;
	}

	/// <summary>
	/// SendMessageA waits until the dialog window has handled the message. RedrawImageMemory relies
	/// on this so the stored images are drawn before the camera turns.
	/// </summary>
	internal unsafe static void NotifyMemoryChanged(CTrimbleVisionDialog* dialog)
	{
		SendMessageA(*(int*)((byte*)dialog + 32), 1026u, 0u, 0);
	}

	/// <summary>
	/// There is room when last differs from end. Example: first 1000, last 1064, end 1064 holds two
	/// 32-byte points and is full, so the reallocating path gets the old last.
	/// </summary>
	internal unsafe static void EmplaceBackPoint(std.PlyPointVector* points, double* x, double* y, double* z)
	{
		uint last = (uint)*(int*)((byte*)points + 4);
		if ((int)last != *(int*)((byte*)points + 8))
		{
			EmplaceBackWithUnusedCapacity(points, x, y, z);
		}
		else
		{
			EmplaceReallocate(points, last, x, y, z);
		}
	}

	/// <summary>
	/// The caller must already have checked that last differs from end. This method writes the
	/// point there with colour 0,0,0 and advances last by 32 bytes.
	/// </summary>
	internal unsafe static void EmplaceBackWithUnusedCapacity(std.PlyPointVector* points, double* x, double* y, double* z)
	{
		PlyPoint* ptr = (PlyPoint*)*(int*)((byte*)points + 4);
		double yValue = *y;
		double zValue = *z;
		*(double*)ptr = *x;
		*(double*)((byte*)ptr + 8) = yValue;
		*(double*)((byte*)ptr + 16) = zValue;
		*((sbyte*)ptr + 24) = 0;
		*((sbyte*)ptr + 25) = 0;
		*((sbyte*)ptr + 26) = 0;
		*(int*)((byte*)points + 4) += 32;
	}

	/// <summary>
	/// Same capacity test as the overload without colour. In the in-place branch the point is built
	/// by ConstructPlyPoint rather than by EmplaceBackWithUnusedCapacity.
	/// </summary>
	internal unsafe static void EmplaceBackPoint(std.PlyPointVector* points, double* x, double* y, double* z, byte* r, byte* g, byte* b)
	{
		uint last = (uint)*(int*)((byte*)points + 4);
		if ((int)last != *(int*)((byte*)points + 8))
		{
			PlyPoint** lastPointer = (PlyPoint**)((byte*)points + 4);
			ConstructPlyPoint((PlyPoint*)*(int*)lastPointer, *x, *y, *z, *r, *g, *b);
			*(int*)lastPointer += 32;
		}
		else
		{
			EmplaceReallocate(points, last, x, y, z, r, g, b);
		}
	}

	/// <summary>
	/// Coloured form of the in-place writer. It has the same precondition that last differs from
	/// end, and it also advances last by one 32-byte element.
	/// </summary>
	internal unsafe static void EmplaceBackWithUnusedCapacity(std.PlyPointVector* points, double* x, double* y, double* z, byte* r, byte* g, byte* b)
	{
		PlyPoint* ptr = (PlyPoint*)*(int*)((byte*)points + 4);
		double yValue = *y;
		double zValue = *z;
		byte red = *r;
		byte green = *g;
		byte blue = *b;
		*(double*)ptr = *x;
		*(double*)((byte*)ptr + 8) = yValue;
		*(double*)((byte*)ptr + 16) = zValue;
		*((byte*)ptr + 24) = red;
		*((byte*)ptr + 25) = green;
		*((byte*)ptr + 26) = blue;
		*(int*)((byte*)points + 4) += 32;
	}

	/// <summary>
	/// Does nothing when the dialog has no window handle yet or item 11128 does not exist.
	/// Otherwise the text is set exactly as given, with no formatting applied here.
	/// </summary>
	internal unsafe static void SetStatusText(CTrimbleVisionDialog* dialog, sbyte* Format)
	{
		if (*(int*)((byte*)dialog + 32) != 0 && GetDlgItem((CWnd*)dialog, 11128) != null)
		{
			SetWindowText(GetDlgItem((CWnd*)dialog, 11128), Format);
		}
	}

	/// <summary>
	/// Reads a single byte at 1212, unlike the int flags for audio and memory.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsVisionActive(CTrimbleVisionDialog* dialog)
	{
		return *((byte*)dialog + 1212) != 0;
	}

	/// <summary>
	/// The step and turn handlers test this same byte at 1152 directly to choose the wide 0.9 step
	/// and the redraw wrapping.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsImageMemoryEnabled(CTrimbleVisionDialog* dialog)
	{
		return *((byte*)dialog + 1152) != 0;
	}

	internal unsafe static AFX_MSGMAP* GetMessageMap(CTrimbleVisionDialog* dialog)
	{
		return VisionDialogMessageMap();
	}

	internal static unsafe AFX_MSGMAP* VisionDialogMessageMap() => ThisMessageMap();

	/// <summary>
	/// The base class runs first. The style change then removes nothing, adds 13 and passes 0 as
	/// flags.
	/// </summary>
	internal unsafe static void PreSubclassWindow(VideoCtrl* control)
	{
		BasePreSubclassWindow((CWnd*)control);
		ModifyStyle((CWnd*)control, 0u, 13u, 0u);
	}

	/// <summary>
	/// Turns a fraction of the view into angles. The horizontal angle is double@160 × int@140 ×
	/// hRatio / int@132. Example: 0.02 × 640 × (1/3) / 640 ≈ 0.00667. The vertical angle uses 168,
	/// 144 and 136 the same way.
	/// </summary>
	internal unsafe static void MoveView(VideoCtrl* control, double hRatio, double vRatio)
	{
		// Nothing happens unless the double at 200 is positive and both ints at 140 and 144 are
		// non-zero.
		if (!(*(double*)((byte*)control + 200) <= 0.0) && *(int*)((byte*)control + 140) != 0 && *(int*)((byte*)control + 144) != 0)
		{
			// The parent window's object is cast to CTrimbleVisionDialog, so this control must sit
			// inside such a dialog.
			CTrimbleVisionDialog* dialog = (CTrimbleVisionDialog*)FromHandle(GetParent(*(int*)((byte*)control + 32)));
			bool memory = *(int*)((byte*)dialog + 1180) != 0;
			bool audio = *(int*)((byte*)dialog + 1204) != 0;
			// The turn is skipped only when memory is active and audio is off. The step handlers
			// still run their redraw calls around it in that case.
			if (!memory || audio)
			{
				RotateCamera(dialog, *(double*)((byte*)control + 160) * *(int*)((byte*)control + 140) * hRatio / *(int*)((byte*)control + 132), *(double*)((byte*)control + 168) * *(int*)((byte*)control + 144) * vRatio / *(int*)((byte*)control + 136));
			}
		}
	}

	/// <summary>
	/// Turns the instrument, and so the camera in its telescope, by the angles in radians from where
	/// it points. The dialog reaches the instrument through its video feature at 1232, whose camera
	/// feature gives the servo.
	/// </summary>
	internal unsafe static void RotateCamera(CTrimbleVisionDialog* dialog, double hAngle, double vAngle)
	{
		ISsiServo servo = ((ICameraFeature)GetVideoFeature((VideoFeatureHandle*)((byte*)dialog + 1232))).Servo;
		// A new relative-angles parameter is made on every call, so no angle carries over from one
		// turn to the next.
		ITurnToParameterRelativeAngles turn = (ITurnToParameterRelativeAngles)servo.CreateTurnToParameter(TurnToParameterType.RelativeAngles);
		turn.HorizontalAngle = hAngle;
		turn.VerticalAngle = vAngle;
		servo.TurnTo(turn);
	}

	/// <summary>
	/// The dialog window is told that the image memory changed, so it draws the stored images while
	/// the camera turns.
	/// </summary>
	internal unsafe static void RedrawImageMemory(CTrimbleVisionDialog* dialog)
	{
		NotifyMemoryChanged(dialog);
	}

	/// <summary>
	/// After the turn the video control at 296 is repainted at once, so the live picture replaces
	/// the stored images.
	/// </summary>
	internal unsafe static void StopRedrawImageMemory(CTrimbleVisionDialog* dialog)
	{
		// 296 + 32 is the window handle of the video control inside the dialog. The null rectangle
		// marks the whole client area, and 0 asks for no erase.
		int video = *(int*)((byte*)dialog + 296 + 32);
		InvalidateRect(video, null, 0);
		UpdateWindow(video);
	}

	/// <summary>
	/// Makes entry index the current one of the snap-focus list; the callers read it back at 1156.
	/// </summary>
	internal unsafe static void UpdateSnapFocusList(CTrimbleVisionDialog* dialog, int index)
	{
		*(int*)((byte*)dialog + 1156) = index;
	}

	/// <summary>
	/// The count is at 1168. Example: with count 3, index 1 moves to 2, which enables Previous
	/// (25314) and disables Next (25313) because 2 &lt; 2 is false. Index 2 returns unchanged, and
	/// an empty list always returns.
	/// </summary>
	internal unsafe static void SelectNextSnapFocus(CTrimbleVisionDialog* dialog)
	{
		int currentIndex = *(int*)((byte*)dialog + 1156);
		if (currentIndex >= *(int*)((byte*)dialog + 1168) - 1)
		{
			return;
		}
		UpdateSnapFocusList(dialog, currentIndex + 1);
		int hasPrevious = (*(int*)((byte*)dialog + 1156) > 0) ? 1 : 0;
		EnableWindow(GetDlgItem((CWnd*)dialog, 25314), hasPrevious);
		int hasNext = (*(int*)((byte*)dialog + 1156) < *(int*)((byte*)dialog + 1168) - 1) ? 1 : 0;
		EnableWindow(GetDlgItem((CWnd*)dialog, 25313), hasNext);
	}

	/// <summary>
	/// At index 0 or below, nothing changes. Otherwise the index steps back by one and both buttons
	/// are re-evaluated with the same rules as in SelectNextSnapFocus.
	/// </summary>
	internal unsafe static void SelectPreviousSnapFocus(CTrimbleVisionDialog* dialog)
	{
		int currentIndex = *(int*)((byte*)dialog + 1156);
		if (currentIndex <= 0)
		{
			return;
		}
		UpdateSnapFocusList(dialog, currentIndex - 1);
		int hasPrevious = (*(int*)((byte*)dialog + 1156) > 0) ? 1 : 0;
		EnableWindow(GetDlgItem((CWnd*)dialog, 25314), hasPrevious);
		int hasNext = (*(int*)((byte*)dialog + 1156) < *(int*)((byte*)dialog + 1168) - 1) ? 1 : 0;
		EnableWindow(GetDlgItem((CWnd*)dialog, 25313), hasNext);
	}

	/// <summary>
	/// With image memory on, the step is 0.9 of the view, wrapped between the memory notice and the
	/// repaint. Otherwise it is a third of the view. A negative vertical ratio moves up.
	/// </summary>
	internal unsafe static void OnStepUp(CTrimbleVisionDialog* dialog)
	{
		if (*((byte*)dialog + 1152) != 0)
		{
			RedrawImageMemory(dialog);
			MoveView((VideoCtrl*)((byte*)dialog + 296), 0.0, -0.9);
			StopRedrawImageMemory(dialog);
			return;
		}
		MoveView((VideoCtrl*)((byte*)dialog + 296), 0.0, -1.0 / 3.0);
	}

	internal unsafe static void OnStepDown(CTrimbleVisionDialog* dialog)
	{
		if (*((byte*)dialog + 1152) != 0)
		{
			RedrawImageMemory(dialog);
			MoveView((VideoCtrl*)((byte*)dialog + 296), 0.0, 0.9);
			StopRedrawImageMemory(dialog);
			return;
		}
		MoveView((VideoCtrl*)((byte*)dialog + 296), 0.0, 1.0 / 3.0);
	}

	/// <summary>
	/// A non-zero byte at 1153 flips the sign of the horizontal step. The same flip applies in
	/// OnStepHorizontalBack and the turn handlers.
	/// </summary>
	internal unsafe static void OnStepHorizontalForward(CTrimbleVisionDialog* dialog)
	{
		if (*((byte*)dialog + 1152) != 0)
		{
			RedrawImageMemory(dialog);
			MoveView((VideoCtrl*)((byte*)dialog + 296), (*((byte*)dialog + 1153) != 0) ? (-0.9) : 0.9, 0.0);
			StopRedrawImageMemory(dialog);
			return;
		}
		MoveView((VideoCtrl*)((byte*)dialog + 296), (*((byte*)dialog + 1153) != 0) ? (-1.0 / 3.0) : (1.0 / 3.0), 0.0);
	}

	internal unsafe static void OnStepHorizontalBack(CTrimbleVisionDialog* dialog)
	{
		if (*((byte*)dialog + 1152) != 0)
		{
			RedrawImageMemory(dialog);
			MoveView((VideoCtrl*)((byte*)dialog + 296), (*((byte*)dialog + 1153) != 0) ? 0.9 : (-0.9), 0.0);
			StopRedrawImageMemory(dialog);
			return;
		}
		MoveView((VideoCtrl*)((byte*)dialog + 296), (*((byte*)dialog + 1153) != 0) ? (1.0 / 3.0) : (-1.0 / 3.0), 0.0);
	}

	/// <summary>
	/// Both branches turn a quarter circle, π/2 radians, horizontally. With image memory on, the
	/// turn is also wrapped by the redraw calls.
	/// </summary>
	internal unsafe static void OnTurnForward(CTrimbleVisionDialog* dialog)
	{
		if (*((byte*)dialog + 1152) != 0)
		{
			RedrawImageMemory(dialog);
			RotateCamera(dialog, (*((byte*)dialog + 1153) != 0) ? -Math.PI / 2 : Math.PI / 2, 0.0);
			StopRedrawImageMemory(dialog);
			return;
		}
		RotateCamera(dialog, (*((byte*)dialog + 1153) != 0) ? -Math.PI / 2 : Math.PI / 2, 0.0);
	}

	/// <summary>
	/// The mirror of OnTurnForward, with the opposite sign for each state of the byte at 1153.
	/// </summary>
	internal unsafe static void OnTurnBack(CTrimbleVisionDialog* dialog)
	{
		if (*((byte*)dialog + 1152) != 0)
		{
			RedrawImageMemory(dialog);
			RotateCamera(dialog, (*((byte*)dialog + 1153) != 0) ? Math.PI / 2 : -Math.PI / 2, 0.0);
			StopRedrawImageMemory(dialog);
			return;
		}
		RotateCamera(dialog, (*((byte*)dialog + 1153) != 0) ? Math.PI / 2 : -Math.PI / 2, 0.0);
	}

	/// <summary>
	/// Each GetFocusFeature call reads the slot at 1236 afresh. The mode is set to manual before
	/// the stepper range and position are read.
	/// </summary>
	internal unsafe static void OnManualFocus(CTrimbleVisionDialog* dialog)
	{
		if (SendMessageA(*(int*)((byte*)dialog + 536), 240u, 0u, 0) != 0)
		{
			CSliderCtrl* slider = (CSliderCtrl*)((byte*)dialog + 760);
			EnableWindow((CWnd*)slider, 1);
			FocusFeatureHandle* focusHandle = (FocusFeatureHandle*)((byte*)dialog + 1236);
			GetFocusFeature(focusHandle).FocusMode = ManualFocus;
			SetSliderRange(slider, GetFocusFeature(focusHandle).MinimalStepperPosition, GetFocusFeature(focusHandle).MaximalStepperPosition, 0);
			int focus = GetFocusFeature(focusHandle).GetFocus();
			// 792 is 760 + 32, the window handle of the slider at 760, so this puts the slider at
			// the current focus position.
			SendMessageA(*(int*)((byte*)dialog + 792), 1029u, 1u, focus);
		}
		else
		{
			EnableWindow((CWnd*)((byte*)dialog + 760), 0);
			GetFocusFeature((FocusFeatureHandle*)((byte*)dialog + 1236)).FocusMode = AutoFocus;
		}
	}

	/// <summary>
	/// The flag at 1204 is cleared first so that SetButtons, through IsAudioActive, sees audio as
	/// off.
	/// </summary>
	internal unsafe static void StopAudio(CTrimbleVisionDialog* dialog)
	{
		*(int*)((byte*)dialog + 1204) = 0;
		ShowWindow(GetDlgItem((CWnd*)dialog, 11125), 0);
		SetButtons(dialog);
	}

	/// <summary>
	/// Brings the buttons in line with the dialog's state: the audio indicator shows only while
	/// audio is on, and the snap-focus buttons follow the same rule as the selection handlers.
	/// </summary>
	internal unsafe static void SetButtons(CTrimbleVisionDialog* dialog)
	{
		ShowWindow(GetDlgItem((CWnd*)dialog, 11125), IsAudioActive(dialog) ? 5 : 0);
		EnableWindow(GetDlgItem((CWnd*)dialog, 25314), (*(int*)((byte*)dialog + 1156) > 0) ? 1 : 0);
		EnableWindow(GetDlgItem((CWnd*)dialog, 25313), (*(int*)((byte*)dialog + 1156) < *(int*)((byte*)dialog + 1168) - 1) ? 1 : 0);
	}

	/// <summary>
	/// The slider position comes from the window at 664. The capture parameter converts it into a
	/// magnification, which is narrowed to float.
	/// </summary>
	internal unsafe static float GetDigitalZoomMagnification(CTrimbleVisionDialog* dialog)
	{
		ICaptureParameterVideoDigitalZoom captureParameterVideoDigitalZoom = (ICaptureParameterVideoDigitalZoom)((ICameraFeature)GetVideoFeature((VideoFeatureHandle*)((byte*)dialog + 1232))).CreateCaptureParameter(VideoDigitalZoomParameter);
		int sliderPosition = SendMessageA(*(int*)((byte*)dialog + 664), 1024u, 0u, 0);
		return (float)captureParameterVideoDigitalZoom.GetMagnification(sliderPosition);
	}

	/// <summary>
	/// Binds the control with id 34098 to the wrapper object at offset 312 of the dialog.
	/// </summary>
	internal unsafe static void DoDataExchange(CSearchTrimbleDialog* dialog, CDataExchange* pDX)
	{
		DDX_Control(pDX, 34098, (CWnd*)((byte*)dialog + 312));
	}

	internal unsafe static AFX_MSGMAP* GetMessageMap(CSearchTrimbleDialog* dialog)
	{
		return SearchDialogMessageMap();
	}

	internal static unsafe AFX_MSGMAP* SearchDialogMessageMap() => ThisMessageMap();

	/// <summary>
	/// The int in the slot is turned back into a GCHandle. Its target is cast to searchDelegate,
	/// which throws InvalidCastException if the slot holds another type.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static searchDelegate GetSearchDelegate(SearchDelegateHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (searchDelegate)slotHandle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle. No new handle is allocated, so AllocHandle must
	/// have run first.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static SearchDelegateHandle* SetSearchDelegate(SearchDelegateHandle* handle, searchDelegate t)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Target = t;
		return handle;
	}

	/// <summary>
	/// After Free, the slot is set to 0, which marks it as holding no handle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(SearchDelegateHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// GCHandle.Alloc without a type gives a normal handle, which keeps its target alive until
	/// FreeHandle. It starts with a null target until Set is called.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static SearchDelegateHandle* AllocHandle(SearchDelegateHandle* handle)
	{
		IntPtr slotValue = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)slotValue.ToPointer();
		return handle;
	}

	/// <summary>
	/// Same slot read as the other Get methods, with the target cast to ISsiSearch.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ISsiSearch GetSearch(SearchHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (ISsiSearch)slotHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static SearchHandle* SetSearch(SearchHandle* handle, ISsiSearch t)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Target = t;
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(SearchHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Allocates a null-target handle for the search slot, which SetSearch later fills.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static SearchHandle* AllocHandle(SearchHandle* handle)
	{
		IntPtr slotValue = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)slotValue.ToPointer();
		return handle;
	}

	/// <summary>
	/// Elements are 8-byte points, so the count is the byte distance shifted right by 3. Example:
	/// first 2000, last 2024 gives 3.
	/// </summary>
	internal unsafe static uint PointCount(std.PointVector* points)
	{
		return (uint)(*(int*)((byte*)points + 4) - *(int*)points >> 3);
	}

	/// <summary>
	/// Returns the first pointer, which is null for a vector just built by ConstructPointVector.
	/// </summary>
	internal unsafe static tagPOINT* GetPointData(std.PointVector* points)
	{
		return (tagPOINT*)*(int*)points;
	}

	/// <summary>
	/// Capacity is (end − first) &gt;&gt; 3, and the vector only ever grows here. 536870911 × 8 is
	/// the largest multiple of 8 below 2^32, so larger requests throw a length error.
	/// </summary>
	internal unsafe static void ReservePoints(std.PointVector* points, uint _Newcapacity)
	{
		if (_Newcapacity > (uint)(*(int*)((byte*)points + 8) - *(int*)points >> 3))
		{
			if (_Newcapacity > 536870911u)
			{
				ThrowLengthError();
			}
			ReallocatePoints(points, _Newcapacity);
		}
	}

	internal unsafe static void PushBackPoint(std.PointVector* points, tagPOINT* _Val)
	{
		EmplacePoint(points, _Val);
	}

	internal unsafe static void DestroyPointVector(std.PointVector* points)
	{
		TidyPointVector(points);
	}

	/// <summary>
	/// All three pointers start at zero: an empty vector with no storage.
	/// </summary>
	internal unsafe static std.PointVector* ConstructPointVector(std.PointVector* points)
	{
		*(int*)points = 0;
		*(int*)((byte*)points + 4) = 0;
		*(int*)((byte*)points + 8) = 0;
		return points;
	}

	/// <summary>
	/// The frame slot follows the same Alloc, Set, Get and Free order as the others.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static IFrame GetFrame(FrameHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (IFrame)slotHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static FrameHandle* SetFrame(FrameHandle* handle, IFrame t)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Target = t;
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(FrameHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Free();
		*(int*)handle = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static FrameHandle* AllocHandle(FrameHandle* handle)
	{
		IntPtr slotValue = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)slotValue.ToPointer();
		return handle;
	}

	/// <summary>
	/// Reads the vision delegate slot and casts its target to VisionDelegate.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static VisionDelegate GetVisionDelegate(VisionDelegateHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (VisionDelegate)slotHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static VisionDelegateHandle* SetVisionDelegate(VisionDelegateHandle* handle, VisionDelegate t)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Target = t;
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(VisionDelegateHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Free();
		*(int*)handle = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static VisionDelegateHandle* AllocHandle(VisionDelegateHandle* handle)
	{
		IntPtr slotValue = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)slotValue.ToPointer();
		return handle;
	}

	[SecuritySafeCritical]
	internal unsafe static ICameraFeatureFocus GetFocusFeature(FocusFeatureHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (ICameraFeatureFocus)slotHandle.Target;
	}

	/// <summary>
	/// The same code as GetFocusFeature.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ICameraFeatureFocus GetFocusFeatureConst(FocusFeatureHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (ICameraFeatureFocus)slotHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static FocusFeatureHandle* SetFocusFeature(FocusFeatureHandle* handle, ICameraFeatureFocus t)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Target = t;
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(FocusFeatureHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Free();
		*(int*)handle = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static FocusFeatureHandle* AllocHandle(FocusFeatureHandle* handle)
	{
		IntPtr slotValue = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)slotValue.ToPointer();
		return handle;
	}

	/// <summary>
	/// RotateCamera and GetDigitalZoomMagnification cast the result of this method to
	/// ICameraFeature.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ICameraFeatureVideo GetVideoFeature(VideoFeatureHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (ICameraFeatureVideo)slotHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static ICameraFeatureVideo GetVideoFeatureConst(VideoFeatureHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (ICameraFeatureVideo)slotHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static VideoFeatureHandle* SetVideoFeature(VideoFeatureHandle* handle, ICameraFeatureVideo t)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Target = t;
		return handle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeHandle(VideoFeatureHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Free();
		*(int*)handle = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static VideoFeatureHandle* AllocHandle(VideoFeatureHandle* handle)
	{
		IntPtr slotValue = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)slotValue.ToPointer();
		return handle;
	}

	/// <summary>
	/// Reads the sensor slot and casts its target to ITrimbleSensor.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ITrimbleSensor GetSensor(SensorHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (ITrimbleSensor)slotHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static SensorHandle* SetSensor(SensorHandle* handle, ITrimbleSensor t)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Target = t;
		return handle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeHandle(SensorHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		slotHandle.Free();
		*(int*)handle = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static SensorHandle* AllocHandle(SensorHandle* handle)
	{
		IntPtr slotValue = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)slotValue.ToPointer();
		return handle;
	}

	internal unsafe static std.PlyPointVectorValue* GetPlyPointVectorValue(std.PlyPointVector* points)
	{
		return (std.PlyPointVectorValue*)points;
	}

	internal unsafe static void OrphanRange(std.PlyPointVector* points, PlyPoint* first, PlyPoint* last)
	{
	}

	/// <summary>
	/// Elements are 32 bytes, so the byte distance is shifted right by 5. Example: 96 bytes gives 3
	/// points.
	/// </summary>
	internal unsafe static uint PlyPointCount(std.PlyPointVector* points)
	{
		return (uint)(*(int*)((byte*)points + 4) - *(int*)points >> 5);
	}

	internal unsafe static PlyPoint* GetPlyPointEnd(std.PlyPointVector* points)
	{
		return (PlyPoint*)*(int*)((byte*)points + 4);
	}

	internal unsafe static PlyPoint* GetPlyPointData(std.PlyPointVector* points)
	{
		return (PlyPoint*)*(int*)points;
	}

	/// <summary>
	/// Only last moves back to first. The storage and capacity stay, and the elements hold only
	/// doubles and bytes.
	/// </summary>
	internal unsafe static void ClearPlyPoints(std.PlyPointVector* points)
	{
		*(int*)((byte*)points + 4) = *(int*)points;
	}

	internal unsafe static void DestroyPlyPointVector(std.PlyPointVector* points)
	{
		TidyPlyPointVector(points);
	}

	/// <summary>
	/// Starts empty with no storage, like ConstructPointVector.
	/// </summary>
	internal unsafe static std.PlyPointVector* ConstructPlyPointVector(std.PlyPointVector* points)
	{
		*(int*)points = 0;
		*(int*)((byte*)points + 4) = 0;
		*(int*)((byte*)points + 8) = 0;
		return points;
	}

	/// <summary>
	/// The int at 56 is 0 when the facet never converts, and holds the facet otherwise. PutBackFail
	/// only tries ungetc when it is 0.
	/// </summary>
	internal unsafe static void InitConversion(std.FileBuffer* buffer, std.locale* _Loc)
	{
		std.CodeConvert* facet = UseCodeConvertFacet(_Loc);
		if (AlwaysNoConversion((std.codecvt_base*)facet))
		{
			*(int*)((byte*)buffer + 56) = 0;
			return;
		}
		*(int*)((byte*)buffer + 56) = (int)facet;
		InitStreamBuffer((std.StreamBuffer*)buffer);
	}

	/// <summary>
	/// Buffering mode 4 is chosen only when both the buffer is null and the count is 0. The method
	/// returns null when there is no file or setvbuf fails, and re-initialises the buffer
	/// otherwise.
	/// </summary>
	internal unsafe static std.StreamBuffer* SetBuffer(std.FileBuffer* buffer, sbyte* _Buffer, long _Count)
	{
		int bufferingMode = (_Buffer == null && _Count == 0L) ? 4 : 0;
		uint file = (uint)*(int*)((byte*)buffer + 76);
		if (file != 0u && setvbuf((_iobuf*)file, _Buffer, bufferingMode, (uint)_Count) == 0)
		{
			InitFileBuffer(buffer, *(int*)((byte*)buffer + 76), std.FileBuffer._Initfl._Openfl);
			return (std.StreamBuffer*)buffer;
		}
		return null;
	}

	/// <summary>
	/// There are three attempts. First it steps back in the get area when the previous byte
	/// matches, or when _Meta is −1, which returns 0. Then it tries ungetc when there is no
	/// converter. Last it uses the one-character slot at 60. If all fail it returns −1.
	/// </summary>
	internal unsafe static int PutBackFail(std.FileBuffer* buffer, int _Meta)
	{
		std.StreamBuffer* streamBuffer = (std.StreamBuffer*)buffer;
		if (GetCurrentPosition(streamBuffer) != null && GetBackPosition(streamBuffer) < GetCurrentPosition(streamBuffer))
		{
			// The previous character is compared as an unsigned byte, so a stored 'b' matches
			// _Meta 98.
			if (_Meta == -1 || (byte)GetCurrentPosition(streamBuffer)[-1] == _Meta)
			{
				DecrementPosition(streamBuffer);
				return (_Meta != -1) ? _Meta : 0;
			}
		}
		uint file = (uint)*(int*)((byte*)buffer + 76);
		if (file != 0u && _Meta != -1)
		{
			if (*(int*)((byte*)buffer + 56) == 0 && ungetc((byte)_Meta, (_iobuf*)file) != -1)
			{
				return _Meta;
			}
			sbyte* character = (sbyte*)((byte*)buffer + 60);
			if (GetCurrentPosition(streamBuffer) != character)
			{
				*character = (sbyte)_Meta;
				FileBufferSetBack(buffer);
				return _Meta;
			}
		}
		return -1;
	}

	/// <summary>
	/// Keeps only the low byte, read as signed, so 200 becomes −56.
	/// </summary>
	internal unsafe static sbyte ToChar(int* _Meta)
	{
		return (sbyte)(*_Meta);
	}

	internal unsafe static void Unlock(std.FileBuffer* buffer)
	{
		uint file = (uint)*(int*)((byte*)buffer + 76);
		if (file != 0u)
		{
			_unlock_file((_iobuf*)file);
		}
	}

	/// <summary>
	/// Lock and Unlock do nothing while no file is attached. Calls must pair Lock before Unlock on
	/// the same file.
	/// </summary>
	internal unsafe static void Lock(std.FileBuffer* buffer)
	{
		uint file = (uint)*(int*)((byte*)buffer + 76);
		if (file != 0u)
		{
			_lock_file((_iobuf*)file);
		}
	}

	/// <summary>
	/// The file buffer starts at offset 24 of the stream and keeps its file pointer at 76, and 24 +
	/// 76 = 100. The stream is therefore open while that pointer is non-zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsOpen(std.InputFileStream* stream)
	{
		return *(int*)((byte*)stream + 100) != 0;
	}

	/// <summary>
	/// Reads the joystick slot in the same way and casts its target to ISsiJoystick.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ISsiJoystick GetJoystick(JoystickHandle* handle)
	{
		IntPtr slotValue = new IntPtr(*(int*)handle);
		GCHandle slotHandle = (GCHandle)slotValue;
		return (ISsiJoystick)slotHandle.Target;
	}
}
