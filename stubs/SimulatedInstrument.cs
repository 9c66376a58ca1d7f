// Stand-in for the instrument behind the SDK: one simulated total station that keeps real state and raises the SDK events.
using System;
using Trimble.Ssi;
using Trimble.Ssi.Connection;

internal partial class SimulatedInstrument : ISensor
{
    private readonly object stateLock = new object();
    private ConnectionState connectionState = ConnectionState.Disconnected;
    private bool connectCancelled;

    public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

    public ConnectionState ConnectionState
    {
        get { lock (stateLock) return connectionState; }
    }

    private void SetConnectionState(ConnectionState state)
    {
        var powerSource = CurrentPowerSource;
        lock (stateLock)
            connectionState = state;
        ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(this));
        TellPowerSourceChange(powerSource);
    }

    /// <summary>
    /// Opens the link: Connecting, then Connected once the instrument answers. A cancel that
    /// arrives while connecting (from a handler of the Connecting event or another thread) drops
    /// the link instead.
    /// </summary>
    public void Connect()
    {
        lock (stateLock)
        {
            if (connectionState != ConnectionState.Disconnected)
                return;
            connectCancelled = false;
        }
        SetConnectionState(ConnectionState.Connecting);
        bool cancelled;
        lock (stateLock)
            cancelled = connectCancelled;
        SetConnectionState(cancelled ? ConnectionState.Disconnected : ConnectionState.Connected);
    }

    public void CancelConnect()
    {
        lock (stateLock)
            if (connectionState == ConnectionState.Connecting)
                connectCancelled = true;
    }

    public void Disconnect()
    {
        if (ConnectionState != ConnectionState.Connected)
            return;
        SetConnectionState(ConnectionState.Disconnecting);
        SetConnectionState(ConnectionState.Disconnected);
    }
}
