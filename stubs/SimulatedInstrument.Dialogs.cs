// Stand-in for the instrument behind the SDK, its dialogs' part: joystick, servo turns, tilt streaming and the electronic bubble, camera and focus.
using System;
using Trimble.Ssi.Interfaces.Gnss.ElectronicBubble;
using Trimble.Ssi.Interfaces.Joystick;
using Trimble.Ssi.Interfaces.Servo;
using Trimble.Ssi.Interfaces.Tilt;
using Trimble.Ssi.Interfaces.Vision.Camera;
using Trimble.Ssi.Interfaces.Vision.CaptureParameter;
using Trimble.Ssi.Interfaces.Vision.Focus;

internal partial class SimulatedInstrument : ISsiJoystick, ISsiServo, ISsiTilt, ISsiElectronicBubbleBeta, ICameraFeatureVideo, ICameraFeature, ICameraFeatureFocus
{
    /// <summary>One joystick step: a gon.</summary>
    public const double JoystickStep = Math.PI / 200;

    // The direction the telescope points, in radians: horizontal angle clockwise, vertical angle
    // from the zenith, so it starts level.
    private double horizontalAngle, verticalAngle = Math.PI / 2;
    private bool tiltStreaming;
    private FocusMode focusMode = FocusMode.Auto;

    public double HorizontalAngle { get { lock (stateLock) return horizontalAngle; } }

    public double VerticalAngle { get { lock (stateLock) return verticalAngle; } }

    public bool TiltStreaming { get { lock (stateLock) return tiltStreaming; } }

    /// <summary>The focus motor's position, in steps of its stepper.</summary>
    public int FocusPosition { get; set; } = 1000;

    private static double Normalize(double angle)
    {
        angle %= 2 * Math.PI;
        return angle < 0 ? angle + 2 * Math.PI : angle;
    }

    private void Turn(double hAngle, double vAngle)
    {
        lock (stateLock)
        {
            horizontalAngle = Normalize(horizontalAngle + hAngle);
            verticalAngle = Normalize(verticalAngle + vAngle);
        }
    }

    public void MoveDirection(DirectionPreset preset)
    {
        // The presets go round clockwise from Up in eighths of a turn; up lowers the zenith angle.
        double direction = (int)preset * Math.PI / 4;
        Turn(JoystickStep * Math.Round(Math.Sin(direction)), -JoystickStep * Math.Round(Math.Cos(direction)));
    }

    private sealed class VerticalAngleTurn : ITurnToParameterVerticalAngle
    {
        public double VerticalAngle { get; set; }
    }

    private sealed class RelativeAnglesTurn : ITurnToParameterRelativeAngles
    {
        public double HorizontalAngle { get; set; }
        public double VerticalAngle { get; set; }
    }

    public ITurnToParameter CreateTurnToParameter(TurnToParameterType type)
    {
        switch (type)
        {
            case TurnToParameterType.VerticalAngle: return new VerticalAngleTurn { VerticalAngle = VerticalAngle };
            case TurnToParameterType.RelativeAngles: return new RelativeAnglesTurn();
            default: throw new ArgumentOutOfRangeException(nameof(type));
        }
    }

    public void TurnTo(ITurnToParameter parameter)
    {
        switch (parameter)
        {
            case ITurnToParameterVerticalAngle to:
                lock (stateLock)
                    verticalAngle = Normalize(to.VerticalAngle);
                break;
            case ITurnToParameterRelativeAngles by:
                Turn(by.HorizontalAngle, by.VerticalAngle);
                break;
            default:
                throw new ArgumentException("unknown turn", nameof(parameter));
        }
    }

    public event EventHandler<TiltChangedEventArgs> TiltChanged;
    public event EventHandler<TiltValuesChangedEventArgs> TiltValuesChanged;

    public void StartStreamingTiltValues()
    {
        lock (stateLock)
            tiltStreaming = true;
    }

    public void StopStreamingTiltValues()
    {
        lock (stateLock)
            tiltStreaming = false;
    }

    /// <summary>
    /// The instrument's tilt changes (its levelling screws turn): the electronic bubble tells
    /// the new values, and they go out on TiltChanged while they are streaming.
    /// </summary>
    public void SetTilt(double tiltX, double tiltY)
    {
        TiltValuesChanged?.Invoke(this, new TiltValuesChangedEventArgs(tiltX, tiltY));
        if (TiltStreaming)
            TiltChanged?.Invoke(this, new TiltChangedEventArgs(tiltX, tiltY));
    }

    public ISsiServo Servo => this;

    /// <summary>The digital zoom doubles the picture at each slider step, up to eight times.</summary>
    private sealed class DigitalZoom : ICaptureParameterVideoDigitalZoom
    {
        public double GetMagnification(int sliderPosition) => Math.Pow(2, Math.Max(0, Math.Min(3, sliderPosition)));
    }

    public ICaptureParameter CreateCaptureParameter(CaptureParameterType type)
    {
        if (type != CaptureParameterType.VideoDigitalZoom)
            throw new ArgumentOutOfRangeException(nameof(type));
        return new DigitalZoom();
    }

    public FocusMode FocusMode
    {
        get { lock (stateLock) return focusMode; }
        set { lock (stateLock) focusMode = value; }
    }

    public int MinimalStepperPosition => 0;

    public int MaximalStepperPosition => 4000;

    public int GetFocus() => FocusPosition;
}
