/*
 * Bridges a Trimble SSI sensor to a native MFC application. SDK events reach static handlers,
 * which write into a native receiver-info block by raw pointer offsets and post a Windows message
 * to the window and message number stored there. Main and Localisation handlers differ only in
 * which receiver-info block they pass on: 0xB90 or 0x38E8 past a base read from the application
 * object. The wParam says what changed: connection states 0 to 4, other notifications 5 to 8.
 * Instance methods drive the instrument through SSI interface fields that must be set first, and
 * the small classes below wrap one SDK parameter or hold a native dialog pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Trimble.Ssi.Interfaces;
using Trimble.Ssi.Interfaces.Servo;
using Trimble.Ssi.Connection;
using Trimble.Ssi.DriverManagement;
using Trimble.Ssi.Interfaces.Gnss.ReceiverFiles;
using Trimble.Ssi.Interfaces.Gnss.Satellites;
using Trimble.Ssi.Interfaces.Vision;
using Trimble.Ssi.Interfaces.Scanner;

using Trimble.Ssi;
using Trimble.Ssi.Interfaces.Gnss.ElectronicBubble;
using Trimble.Ssi.Interfaces.TotalStation.Observations;
using Trimble.Ssi.Interfaces.Power;
using Trimble.Ssi.Interfaces.Gnss.Positioning;
using Trimble.Ssi.Interfaces.Gnss.Rtk;
using Trimble.Ssi.Interfaces.Calibration;
using Trimble.Ssi.Interfaces.Gnss.DataLog;
using Trimble.Ssi.Interfaces.TotalStation.Targets;
using Trimble.Ssi.Interfaces.TotalStation;
using Trimble.Ssi.Interfaces.TotalStation.Search;
using Trimble.Ssi.Interfaces.Joystick;
using Trimble.Ssi.Interfaces.Tilt;


#region class CTrimbleSensor
internal partial class CTrimbleSensor : ITrimbleSensor
{
    //commun
    public static int m_bCalibrationStepChanged;
    protected string m_errorMsg;
    protected IDriver m_driver;
    protected unsafe CRecepThreadInfo* m_pRecepInfo; // Utile pour le callback connectStateChanged

    //Fonction permettant de retourner les interfaces ssi
    public ISensor m_sensor;
    /// <summary>
    /// Each field holds one SSI interface and is handed out unchanged by its getter below. The
    /// instance methods use _servo, _tracking and _search without checks, so these must be assigned
    /// before those calls; only _power is checked for null.
    /// </summary>
    public ISsiTargets _target;
    public ISsiMeasurement _measurement;
    public ISsiSearch _search;
    public ISsiTracking _tracking;
    public ISsiServo _servo;
    public ISsiFace _face;
    public ISsiJoystick _joystick;
    public ISsiTrackLight _trackLight;
    public ISsiPressure _pressure;
    public ISsiTemperature _temperature;
    public ISsiPpmCorrectionParameter _ppmCorrectionParameter;
    public ISsiIdleAngles _idleAngles;
    public ISsiPower _power;
    public ISsiPositioning _positioning;
    public ISsiSatellites _satellites;
    public ISsiRtkSurvey _rtk;
    public ISsiVision _vision;
    public ISsiScanner _scanner;
    public ISsiElectronicBubbleBeta _bubble;
    public ISsiReferenceCircle _circle;
    public ISsiDataLogSurvey _dataLog;
    public ISsiReceiverFiles _receiverFiles;
    //----------

	public unsafe void SetRecepThreadInfo(CRecepThreadInfo* pRecepInfo) =>
		m_pRecepInfo = pRecepInfo;

	/// <summary>
	/// Returns the pointer given to SetRecepThreadInfo unchanged; it is null until that call, and
	/// OnCancelConnect writes through it.
	/// </summary>
	public unsafe CRecepThreadInfo* GetRecepInfo() =>
		m_pRecepInfo;

    //OnCancelConnect            <DEFTRI>
    public unsafe void OnCancelConnect() {

        // The SDK is asked to cancel first, then the short at 0x1410 of this sensor's receiver
        // info is cleared; m_sensor and the pointer from SetRecepThreadInfo must both be set
        // before this call.
        m_sensor.CancelConnect();

        *(short*)((int)m_pRecepInfo + 0x1410) = 0;

        // Keeps this object reachable until the native write above has finished, so it cannot be
        // collected while its pointer is in use.
        GC.KeepAlive(this);
    }

    //OnConnectionStateChanged   <DEFTRI>
    public static unsafe void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e,
                                                       CRecepThreadInfo* RecepInfo) {

        *(short*)((int)RecepInfo + 0x1448) = (short)e.Sensor.ConnectionState;

        // The state is stored as a short at 0x1448 before this switch, so it is already in place
        // when the message is handled. Each known state posts its own wParam with lParam 0:
        // Connected 0, Disconnected 1, Disconnecting 2, Connecting 3, Busy 4. Any other state
        // posts nothing; a sensor going to Connecting, for example, posts wParam 3.
        switch (e.Sensor.ConnectionState) {
            case ConnectionState.Disconnected:
                Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 1,
                                     0);
                break;
            case ConnectionState.Connected:
                Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 0,
                                     0);
                break;
            case ConnectionState.Connecting:
                Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 3,
                                     0);
                break;
            case ConnectionState.Disconnecting:
                Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 2,
                                     0);
                break;
            case ConnectionState.Busy:
                Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 4,
                                     0);
                break;
        }
    }

    //OnMainConnectionStateChanged
    public static unsafe void OnMainConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e) {

        // AfxGetApp gives the MFC application object; the int at 0xBAC in it is used as a base
        // address, and the main receiver info lies 0xB90 past that base.
        CWinApp* cwinapp = Module1.AfxGetApp();

        OnConnectionStateChanged(sender, e, (CRecepThreadInfo*)(*(int*)((int)cwinapp + 0xBAC) + 0xB90));
    }

    //OnLocalisationConnectionStateChanged
    public static unsafe void OnLocalisationConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e) {

        CWinApp* cwinapp = Module1.AfxGetApp();

        // Same base as the main handler, but the localisation receiver info lies 0x38E8 past it.
        OnConnectionStateChanged(sender, e, (CRecepThreadInfo*)(*(int*)((int)cwinapp + 0xBAC) + 0x38E8));
    }


    //OnTargetChanged
    public static void OnTargetChanged(object sender, TargetChangedEventArgs e) {
        // Every target change is posted as wParam 7 with the target's id, always to the main
        // receiver info.
        UpdateTarget(e.Target);
    }


    //OnMainNewPositioningObservations
    public static unsafe void OnMainNewPositioningObservations(object sender,
                                                               PositioningObservationEventArgs e) {

        CWinApp* cwinapp = Module1.AfxGetApp();

        // Picks the main receiver info exactly as OnMainConnectionStateChanged does.
        OnNewPositioningObservations(sender, e, (CRecepThreadInfo*)(*(int*)((int)cwinapp + 0xBAC) + 0xB90));
    }

    //OnLocalisationNewPositioningObservations
    public static unsafe void OnLocalisationNewPositioningObservations(object sender,
                                                                       PositioningObservationEventArgs e) {

        CWinApp* cwinapp = Module1.AfxGetApp();

        OnNewPositioningObservations(sender, e, (CRecepThreadInfo*)(*(int*)((int)cwinapp + 0xBAC) + 0x38E8));
    }

    //OnNewPositioningObservations
    public static unsafe void OnNewPositioningObservations(object sender,
                                                           PositioningObservationEventArgs e,
                                                           CRecepThreadInfo* RecepInfo) {

        // Only the observations are used; the receiver info chosen by the caller decides which
        // native block is updated and then notified with wParam 5.
        UpdateViseeRecue(e.GetObservations(), RecepInfo);
    }

    //OnRTKBetaOnXFillStateChanged
    public static void OnRTKBetaOnXFillStateChanged(object sender, XFillStateChangedEventArgs e) {}

    //OnDatumRTCMParametersUpdate
    public static void OnDatumRTCMParametersUpdate(object sender, DatumRtcmParametersEventArgs e) {}

    //OnDatumRTCMGridResidualsUpdate
    public static void OnDatumRTCMGridResidualsUpdate(object sender, DatumRtcmGridResidualsEventArgs e) {}

    //OnRtkBetaOnReferenceStationUpdated
    public static void OnRtkBetaOnReferenceStationUpdated(object sender, ReferenceStationUpdateEventArgs e) {}

    //OnCalibrationStepChange    <DEFTRI>
    public static void OnCalibrationStepChange(object sender, CalibrationStepChangedEventArgs e) {

        // Shared static flag: 1 means a calibration step changed, and calibration5600Delegate sets
        // 2 when the run completes. No method here sets it back to 0.
        m_bCalibrationStepChanged = 1;
    }

    //OnMainTiltValueChanged
    public static unsafe void OnMainTiltValueChanged(object sender,
                                                     TiltValuesChangedEventArgs e) {

        CWinApp* cwinapp = Module1.AfxGetApp();

        // Tilt values for the main sensor go to the main receiver info, posted as wParam 6 by
        // OnNewTiltValue.
        OnNewTiltValue(sender, e, (CRecepThreadInfo*)(*(int*)((int)cwinapp + 0xBAC) + 0xB90));
    }

    //OnLocalisationTiltValueChanged
    public static unsafe void OnLocalisationTiltValueChanged(object sender,
                                                             TiltValuesChangedEventArgs e) {

        CWinApp* cwinapp = Module1.AfxGetApp();

        OnNewTiltValue(sender, e, (CRecepThreadInfo*)(*(int*)((int)cwinapp + 0xBAC) + 0x38E8));
    }

    //OnTracking                 <DEFTRI>
    public void OnTracking() {
        // Starts tracking at once through _tracking; no parameters are passed.
        OnBeginStartTracking();
    }

    //OnCurrentPowerSourceChanged
    public static void OnCurrentPowerSourceChanged(object sender, PowerSourceEventArgs e) {
        // The new power source is read for its level, which is posted as wParam 8.
        GetBatterieLevel(e.PowerSource);
    }

    //OnGetBatterieLevel
    public void OnGetBatterieLevel() {

        IPowerSource oPS;
        // Reads _power once into a local, so both null checks and the call see the same interface.
        // With no power interface or no current source, nothing is posted.
        ISsiPower oPower = _power;

        if (oPower != null) {

            oPS = oPower.CurrentPowerSource;
            if (oPS != null) {

                GetBatterieLevel(oPS);
            }
        }
    }

    //OnHorizontal               <DEFTRI>
    public void OnHorizontal() {

        // Asks the servo for a vertical-angle turn parameter; the cast matches the type requested,
        // and only the vertical angle is set on it.
        ITurnToParameterVerticalAngle horizontalParameter =
            (ITurnToParameterVerticalAngle)_servo.CreateTurnToParameter(TurnToParameterType.VerticalAngle);
        // The angle is in radians, so π/2 is 90 degrees.
        horizontalParameter.VerticalAngle = Math.PI / 2;

        // Sends the turn to the instrument; _servo must already be set.
        _servo.TurnTo(horizontalParameter);
    }


    //---------Fonction pour retourner les interfaces ssi--------------------
    public virtual ISensor getSensorInterface() => m_sensor;

    /// <summary>
    /// Each getter returns its field as stored, with no check or creation, so it returns null when
    /// the field was never assigned.
    /// </summary>
    public virtual ISsiTargets getTargetInterface() =>
        _target;

    public virtual ISsiMeasurement getMeasurementInterface() =>
        _measurement;

    public virtual ISsiSearch getSearchInterface() =>
        _search;
    
    public virtual ISsiTracking getTrackingInterface() =>
        _tracking;

    public virtual ISsiServo getServoInterface() =>
        _servo;

    public virtual ISsiFace getFaceInterface() =>
        _face;

    public virtual ISsiJoystick getJoystickInterface() =>
        _joystick;

    public virtual ISsiTrackLight getTrackLightInterface() =>
        _trackLight;

    public virtual ISsiPressure getPressureInterface() =>
        _pressure;

    public virtual ISsiTemperature getTemperatureInterface() =>
        _temperature;

    public virtual ISsiPpmCorrectionParameter getPpmCorrectionParameterInterface() =>
        _ppmCorrectionParameter;

    public virtual ISsiIdleAngles getIdleAnglesInterface() =>
        _idleAngles;

    public virtual ISsiPower getPowerInterface() =>
        _power;

    public virtual ISsiPositioning getPositioningInterface() =>
        _positioning;

    public virtual ISsiSatellites getSatellitesInterface() =>
        _satellites;

    public virtual ISsiRtkSurvey getRtkSurveyInterface() =>
        _rtk;

    public virtual ISsiVision getVisionInterface() =>
        _vision;

    public virtual ISsiScanner getScannerInterface() =>
        _scanner;

    public virtual ISsiElectronicBubbleBeta getElectronicBubbleInterface() =>
        _bubble;

    public virtual ISsiReferenceCircle getReferenceCircleInterface() =>
        _circle;

    public virtual ISsiDataLogSurvey getDataLogSurveyInterface() =>
        _dataLog;

    public virtual ISsiReceiverFiles getReceiverFilesInterface() =>
        _receiverFiles;
    //----------------------------Fin retour--------------------------------

    // The instrument's other notifications go to the same window and message as the connection
    // states, with the wParam codes that OnConnectionStateChanged's table leaves free: new
    // position 5, new tilt values 6, new target 7, battery level 8. The native handler must
    // decode them with this same table.

    //GetBatterieLevel
    public static unsafe void GetBatterieLevel(IPowerSource powerSource) {

        // The power source event passes its source unchecked; without one there is no level.
        if (powerSource == null) {
            return;
        }

        CWinApp* cwinapp = Module1.AfxGetApp();

        // Only the main sensor reports its power source (there is no localisation handler), so
        // the main receiver info at 0xB90 is told. No native field is known for the level, so the
        // percentage travels as the lParam.
        CRecepThreadInfo* RecepInfo = (CRecepThreadInfo*)(*(int*)((int)cwinapp + 0xBAC) + 0xB90);
        // For a level of 75, the window receives wParam 8 and lParam 75.
        Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 8,
                             powerSource.Level);
    }

    //OnBeginStartTracking
    public void OnBeginStartTracking() {

        // The tracking interface must already be set, as the servo interface for OnHorizontal.
        _tracking.StartTracking();
    }

    //OnNewTiltValue
    public static unsafe void OnNewTiltValue(object sender, TiltValuesChangedEventArgs e, CRecepThreadInfo* RecepInfo) {

        // No field of the receiver info is known to hold tilt values, so they travel with the
        // message: two doubles (x, y) from operator new, whose address is the lParam. Once the
        // message is posted the native handler owns the block and frees it with delete(p, 16).
        double* tilt = (double*)Module1.@new(16);
        // The 16 bytes hold two 8-byte doubles: X at index 0, Y at index 1.
        tilt[0] = e.X;
        tilt[1] = e.Y;
        if (Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 6,
                                 (int)tilt) == 0) {
            // No window took the message, so nobody else will free the block.
            Module1.delete(tilt, 16);
        }
    }

    //OnSearch                   <DEFTRI>
    public void OnSearch() {

        // Both joystick dialogs post their own close before calling this, so nothing of the dialog
        // is used here: the search runs on the instrument, whatever becomes of the dialog.
        _search.StartSearch();
    }

    //UpdateTarget
    public static unsafe void UpdateTarget(ITarget target) {

        CWinApp* cwinapp = Module1.AfxGetApp();

        // Targets belong to the main sensor (there is no localisation handler), so the main
        // receiver info at 0xB90 is told. No native field is known for the target, so its id
        // travels as the lParam.
        CRecepThreadInfo* RecepInfo = (CRecepThreadInfo*)(*(int*)((int)cwinapp + 0xBAC) + 0xB90);
        // A target with id 3 reaches the window as wParam 7, lParam 3.
        Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 7,
                             target.Id);
    }

    //UpdateViseeRecue
    public static unsafe void UpdateViseeRecue(IPositioningObservations observations, CRecepThreadInfo* RecepInfo) {

        // The native side reads the visee under the receiver info's critical section, so it is
        // written under the same lock and never seen half updated.
        CSingleLock* singleLock = (CSingleLock*)Module1.@new(12);
        // With bInitialLock 1, the MFC lock takes the receiver info's critical section at
        // construction, so every write below runs inside it.
        Module1.CSingleLock_Construct(singleLock, Module1.CRecepThreadInfo_GetCriticalSection(RecepInfo), 1);
        try {
            // The visee and its coordinate array are fetched under the lock; X, Y and Z fill the
            // first three doubles.
            CVisee* visee = Module1.CRecepThreadInfo_GetVisee(RecepInfo);
            double* coordinates = Module1.CVisee_GetCoordinates(visee);
            coordinates[0] = observations.X;
            coordinates[1] = observations.Y;
            coordinates[2] = observations.Z;

            // CVisee_IsValid needs both doubles at +544 and +560 non-zero. They get the horizontal
            // and vertical precision, 0.0 (unset) when the observation has none.
            *(double*)((byte*)visee + 544) = observations.HorizontalPrecision ?? 0.0;
            *(double*)((byte*)visee + 560) = observations.VerticalPrecision ?? 0.0;

            // Bit 8 set means "not valid": it is cleared only for an observation with both values.
            bool complete = observations.HorizontalPrecision.HasValue && observations.VerticalPrecision.HasValue;
            // For example, a horizontal precision of 0.02 with no vertical precision stores 0.02
            // and 0.0 and sets bit 8 to 1.
            Module1.CVisee_SetBit(visee, 8, complete ? 0 : 1);
        } finally {
            // Runs even if a write throws, so the critical section is released and the 12-byte
            // lock block freed in either case.
            Module1.CSingleLock_Release(singleLock);
            Module1.delete(singleLock, 12);
        }

        // Posted only after the lock is released, so the handler can take the critical section to
        // read the new visee without waiting on this thread.
        Module1.PostMessageA(*(int*)((int)RecepInfo + 0x1128), (uint)(*(int*)((int)RecepInfo + 0x1358)), 5, 0);
    }
}
#endregion

#region own class

#region class MyConnectionParameter

/// <summary>
/// Presents a single connection parameter as an IEnumerable that yields it once.
/// </summary>
class MyConnectionParameter : IEnumerable<IConnectionParameter>
{
    IConnectionParameter _connectionParameter;

    public MyConnectionParameter(IConnectionParameter param) {
        _connectionParameter = param;
    }

    /// <summary>
    /// Each call makes a fresh enumerator, so the sequence can be walked again.
    /// </summary>
    public IEnumerator<IConnectionParameter> GetEnumerator() {
        return new ParameterEnumerator(_connectionParameter);
    }

    /// <summary>
    /// The non-generic path returns the same kind of enumerator as the generic one.
    /// </summary>
    public virtual IEnumerator GetEnumerator_NonGeneric() => GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator_NonGeneric();

    #region class ParameterEnumerator

    /// <summary>
    /// Its position is -1 before the first MoveNext and 0 on the item; any later position means
    /// finished.
    /// </summary>
    class ParameterEnumerator : IEnumerator<IConnectionParameter>
    {
        IConnectionParameter _parameters;
        int _index;
        public ParameterEnumerator(IConnectionParameter parameters) {
            _parameters = parameters;
            Reset();
        }

        /// <summary>
        /// Trace: Reset sets -1, the first MoveNext makes 0 and returns true, and the second makes
        /// 1 and returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext() => 0 == ++_index;

        /// <summary>
        /// Returns the wrapped parameter whatever the position, even before MoveNext or after the
        /// end.
        /// </summary>
        IConnectionParameter IEnumerator<IConnectionParameter>.Current => _parameters;

        public object Current => ((IEnumerator<IConnectionParameter>)this).Current;

        /// <summary>
        /// Puts the enumerator back before the one item, so the next MoveNext yields it again.
        /// </summary>
        public virtual void Reset() => _index = -1;

        /// <summary>
        /// Nothing is held, so disposing releases nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    #endregion
}

#endregion

#region class CTPSDKLicence

/// <summary>
/// Supplies the IIsvDetails values as fixed strings.
/// </summary>
public class CTPSDKLicence : IIsvDetails
{

    //ApplicationId
    public string ApplicationId => "YOUR-APPLICATION-ID";

    //IsvName
    public string IsvName => "TPSDK - Sample Survey v1.0";
}
#endregion

#region class connectDelegate

/// <summary>
/// Only stores the native dialog pointer given to it; it never frees it.
/// </summary>
class connectDelegate
{
    public unsafe CConnectTrimbleDialog* m_pDialog;

    public unsafe connectDelegate(CConnectTrimbleDialog* pDialog) {
        m_pDialog = pDialog;
    }
}
#endregion

#region class positioningDelegate

/// <summary>
/// Only stores the CTrimbleSensor given to it.
/// </summary>
class positioningDelegate
{
    public CTrimbleSensor m_trimbleSensor;

    public positioningDelegate(CTrimbleSensor trimbleSensor) {
        m_trimbleSensor = trimbleSensor;
    }
}
#endregion

#region class calibration5600Delegate

/// <summary>
/// Ties a calibration container to the completion callback that ends its asynchronous run.
/// </summary>
class calibration5600Delegate
{
    //member data
    public CalibrationContainer m_calib;

    //constructor
    public calibration5600Delegate(CalibrationContainer calib) {
        m_calib = calib;
    }

    //OnCalibration5600Completed
    public void OnCalibration5600Completed(IAsyncResult asyncResult) {

        // The flag is set to 2 before EndRunCalibration, so it already reads as completed even if
        // ending the run throws.
        CTrimbleSensor.m_bCalibrationStepChanged = 2;
        m_calib.EndRunCalibration(asyncResult);
    }
}
#endregion

/// <summary>
/// The same single-item wrapper as MyConnectionParameter, for a log parameter: its enumerator
/// yields the parameter once, then MoveNext returns false.
/// </summary>
class MyILogParameter : IEnumerable<ILogParameter>
{
    ILogParameter _ILogParameter;

    public MyILogParameter(ILogParameter param) {
        _ILogParameter = param;
    }

    public IEnumerator<ILogParameter> GetEnumerator() {
        return new ParameterEnumerator(_ILogParameter);
    }

    public virtual IEnumerator GetEnumerator_NonGeneric() => GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator_NonGeneric();

    #region class ParameterEnumerator

    class ParameterEnumerator : IEnumerator<ILogParameter>
    {
        ILogParameter _parameters;
        int _index;
        public ParameterEnumerator(ILogParameter parameters) {
            _parameters = parameters;
            Reset();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext() => 0 == ++_index;

        ILogParameter IEnumerator<ILogParameter>.Current => _parameters;

        public object Current => ((IEnumerator<ILogParameter>)this).Current;

        public virtual void Reset() => _index = -1;

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    #endregion
}

#region class tiltDelegate

/// <summary>
/// Feeds tilt readings into the dialog's level-bubble control; tilt state changes are ignored.
/// </summary>
class tiltDelegate
{
    public unsafe CNivelleTrimbleDialog* m_pDialog;

    public unsafe tiltDelegate(CNivelleTrimbleDialog* pDialog) {

        m_pDialog = pDialog;
    }

    //OnTiltStateChanged
    public void OnTiltStateChanged(object sender, TiltStateChangedEventArgs e) {}

    //OnTiltChanged
    public unsafe void OnTiltChanged(object sender, TiltChangedEventArgs e) {

        // Once the dialog is closing (flag at 488) the values still streaming in are dropped.
        if (*(bool*)((byte*)m_pDialog + 488))
            return;

        // The level bubble is the dialog's control that XBubbleData_Attach gave its data
        // (GWL_USERDATA); GW_CHILD, then GW_HWNDNEXT, walk the dialog's controls.
        for (int child = Module1.GetWindow(*(int*)((byte*)m_pDialog + 32), 5); child != 0; child = Module1.GetWindow(child, 2)) {

            // The walk starts from the int at offset 32 of the dialog, used as its window handle.
            // A control with no XBubbleData at GWL_USERDATA returns 0 and is skipped.
            XBubbleData* bubble = (XBubbleData*)Module1.GetWindowLongA(child, -21);
            if (bubble != null) {

                // X and Y are both set before a single redraw, so the bubble is drawn once per
                // reading.
                Module1.XBubbleData_SetX(bubble, e.X);
                Module1.XBubbleData_SetY(bubble, e.Y);
                Module1.XBubbleData_Redraw(bubble);
                // Only the first control with bubble data is updated; if no control has it, the
                // reading is dropped.
                return;
            }
        }
    }
}
#endregion

#region class VisionDelegate

/// <summary>
/// Only stores the vision dialog pointer; no method here reads it.
/// </summary>
class VisionDelegate
{
    private unsafe CTrimbleVisionDialog* m_pDialog;

    public unsafe VisionDelegate(CTrimbleVisionDialog* pDialog) {

        m_pDialog = pDialog;
    }
}
#endregion

#region class searchDelegate

/// <summary>
/// Only stores the search dialog pointer given to it.
/// </summary>
class searchDelegate
{
    public unsafe CSearchTrimbleDialog* m_pDialog;

    public unsafe searchDelegate(CSearchTrimbleDialog* pDialog) {
        m_pDialog = pDialog;
    }
}
#endregion

#endregion

#region ConnectComplete
//--------------- Delegate -------------------
internal delegate void ConnectComplete(IAsyncResult asyncResult);
#endregion
#region ITrimbleSensor
//---------------ITrimbleSensor---------------
internal interface ITrimbleSensor
{
    /// <summary>
    /// CTrimbleSensor implements every getter by returning the matching field unchanged.
    /// </summary>
    ISensor getSensorInterface();
    ISsiTargets getTargetInterface();
    ISsiMeasurement getMeasurementInterface();
    ISsiSearch getSearchInterface();
    ISsiTracking getTrackingInterface();

    ISsiServo getServoInterface();

    ISsiFace getFaceInterface();

    ISsiJoystick getJoystickInterface();

    ISsiTrackLight getTrackLightInterface();

    ISsiPressure getPressureInterface();

    ISsiTemperature getTemperatureInterface();

    ISsiPpmCorrectionParameter getPpmCorrectionParameterInterface();

    ISsiIdleAngles getIdleAnglesInterface();

    ISsiPower getPowerInterface();

    ISsiPositioning getPositioningInterface();

    ISsiSatellites getSatellitesInterface();

    ISsiRtkSurvey getRtkSurveyInterface();

    ISsiVision getVisionInterface();

    ISsiScanner getScannerInterface();

    ISsiElectronicBubbleBeta getElectronicBubbleInterface();

    ISsiReferenceCircle getReferenceCircleInterface();

    ISsiDataLogSurvey getDataLogSurveyInterface();

    ISsiReceiverFiles getReceiverFilesInterface();
}
#endregion
#region MyChangeFace
//--------------- Delegate -------------------
internal delegate void MyChangeFace(IAsyncResult asyncResult);
#endregion
#region MyMeasureDelegate
//--------------- Delegate -------------------
internal delegate void MyMeasureDelegate(IAsyncResult asyncResult);
#endregion
#region PositioningComplete
//--------------- Delegate -------------------
internal delegate void PositioningComplete(IAsyncResult asyncResult);
#endregion
#region ScanDone
//--------------- Delegate -------------------
internal delegate void ScanDone(IAsyncResult asyncResult);
#endregion
