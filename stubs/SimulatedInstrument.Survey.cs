// Stand-in for the instrument behind the SDK: the simulated instrument's survey part (position, target, power, tracking, search).
using System;
using Trimble.Ssi.Connection;
using Trimble.Ssi.Interfaces.Gnss.Positioning;
using Trimble.Ssi.Interfaces.Power;
using Trimble.Ssi.Interfaces.TotalStation;
using Trimble.Ssi.Interfaces.TotalStation.Search;
using Trimble.Ssi.Interfaces.TotalStation.Targets;

internal partial class SimulatedInstrument : ISsiPositioning, ISsiTargets, ISsiPower, ISsiTracking, ISsiSearch
{
    private readonly Battery battery = new Battery();

    /// <summary>Where the instrument stands, and how precisely it knows it (null: not known).</summary>
    public double X, Y, Z;
    public double? HorizontalPrecision, VerticalPrecision;

    public event EventHandler<PositioningObservationEventArgs> NewPositioningObservations;
    public event EventHandler<TargetChangedEventArgs> TargetChanged;
    public event EventHandler<PowerSourceEventArgs> CurrentPowerSourceChanged;

    public bool IsTracking { get; private set; }
    public bool IsSearching { get; private set; }

    /// <summary>A change of the level is told while the battery is the current source.</summary>
    public int BatteryLevel
    {
        get => battery.Level;
        set
        {
            if (battery.Level == value)
                return;
            battery.Level = value;
            if (CurrentPowerSource != null)
                CurrentPowerSourceChanged?.Invoke(this, new PowerSourceEventArgs(battery));
        }
    }

    /// <summary>Only a connected instrument tells which source powers it.</summary>
    public IPowerSource CurrentPowerSource => ConnectionState == ConnectionState.Connected ? battery : null;

    /// <summary>Tells the current source when connecting or disconnecting changed it.</summary>
    private void TellPowerSourceChange(IPowerSource before)
    {
        if (CurrentPowerSource != before)
            CurrentPowerSourceChanged?.Invoke(this, new PowerSourceEventArgs(CurrentPowerSource));
    }

    /// <summary>A connected instrument sends where it stands now; a disconnected one sends nothing.</summary>
    public void SendPosition()
    {
        if (ConnectionState != ConnectionState.Connected)
            return;
        var observations = new Observations(X, Y, Z, HorizontalPrecision, VerticalPrecision);
        NewPositioningObservations?.Invoke(this, new PositioningObservationEventArgs(observations));
    }

    /// <summary>The user picks target <paramref name="id"/> on the instrument.</summary>
    public void SelectTarget(int id)
    {
        TargetChanged?.Invoke(this, new TargetChangedEventArgs(new Target(id)));
    }

    public void StartTracking() => IsTracking = true;

    public void StartSearch() => IsSearching = true;

    private sealed class Battery : IPowerSource
    {
        public int Level { get; set; } = 100;
    }

    private sealed class Target : ITarget
    {
        public Target(int id) { Id = id; }
        public int Id { get; }
    }

    private sealed class Observations : IPositioningObservations
    {
        public Observations(double x, double y, double z, double? horizontalPrecision, double? verticalPrecision)
        {
            X = x; Y = y; Z = z;
            HorizontalPrecision = horizontalPrecision;
            VerticalPrecision = verticalPrecision;
        }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double? HorizontalPrecision { get; }
        public double? VerticalPrecision { get; }
    }
}
