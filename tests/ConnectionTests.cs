/*
 * Checks how CTrimbleSensor's connection-state handlers turn a sensor's state changes into
 * messages posted to the window of the main or the localisation recep info, with one wParam per
 * state, and into the state stored in the native document. Each test starts from
 * NativeLayout.NewApplication(). The shared "native" collection keeps these tests from running in
 * parallel with the others that use the same native memory.
 */
using System;
using Trimble.Ssi;
using Trimble.Ssi.Connection;
using Xunit;

[Collection("native")]
public unsafe class ConnectionTests
{
    public ConnectionTests() => NativeLayout.NewApplication();

    /// <summary>
    /// An ISensor that only reports a fixed state, so a handler can be fed any state, even one
    /// outside the enum, without a real connection; its event keeps no subscribers.
    /// </summary>
    private sealed class SensorInState : ISensor
    {
        public SensorInState(ConnectionState state) => ConnectionState = state;
        public ConnectionState ConnectionState { get; }
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged { add { } remove { } }
        public void Connect() { }
        public void CancelConnect() { }
        public void Disconnect() { }
    }

    [Fact]
    public void MainConnectionReachesTheProgramWindow()
    {
        var instrument = new SimulatedInstrument();
        var sensor = new CTrimbleSensor { m_sensor = instrument };
        sensor.SetRecepThreadInfo(NativeLayout.RecepInfo(NativeLayout.MainRecepInfo));
        instrument.ConnectionStateChanged += CTrimbleSensor.OnMainConnectionStateChanged;

        instrument.Connect();

        // 3 comes from the Connecting change, which the cancel test also sees, and 0 from the
        // final Connected one.
        Assert.Equal(new uint[] { 3, 0 }, NativeLayout.TakePosted(NativeLayout.WindowOf(NativeLayout.MainRecepInfo)));
        Assert.Empty(NativeLayout.TakePosted(NativeLayout.WindowOf(NativeLayout.LocalisationRecepInfo)));
        Assert.Equal((short)ConnectionState.Connected, *(short*)(NativeLayout.Document + NativeLayout.MainRecepInfo + NativeLayout.RecepConnectionState));
    }

    [Fact]
    public void LocalisationStatesGoToTheirOwnReceiverWithTheWParamTable()
    {
        int window = NativeLayout.WindowOf(NativeLayout.LocalisationRecepInfo);
        foreach (var state in new[] { ConnectionState.Disconnected, ConnectionState.Disconnecting, ConnectionState.Busy })
            CTrimbleSensor.OnLocalisationConnectionStateChanged(null, new ConnectionStateChangedEventArgs(new SensorInState(state)));

        Assert.Equal(new uint[] { 1, 2, 4 }, NativeLayout.TakePosted(window));
        Assert.Empty(NativeLayout.TakePosted(NativeLayout.WindowOf(NativeLayout.MainRecepInfo)));
        Assert.Equal((short)ConnectionState.Busy, *(short*)(NativeLayout.Document + NativeLayout.LocalisationRecepInfo + NativeLayout.RecepConnectionState));
    }

    [Fact]
    public void StateOutsideTheTableIsStoredAndPostsNothing()
    {
        CTrimbleSensor.OnMainConnectionStateChanged(null, new ConnectionStateChangedEventArgs(new SensorInState((ConnectionState)9)));

        Assert.Empty(NativeLayout.TakePosted(NativeLayout.WindowOf(NativeLayout.MainRecepInfo)));
        Assert.Equal(9, *(short*)(NativeLayout.Document + NativeLayout.MainRecepInfo + NativeLayout.RecepConnectionState));
    }

    [Fact]
    public void CancelConnectStopsTheConnectAndClearsTheBusyMode()
    {
        var instrument = new SimulatedInstrument();
        var sensor = new CTrimbleSensor { m_sensor = instrument };
        CRecepThreadInfo* info = NativeLayout.RecepInfo(NativeLayout.MainRecepInfo);
        sensor.SetRecepThreadInfo(info);
        *(short*)((byte*)info + NativeLayout.RecepBusyMode) = 1;
        // Busy mode was set to 1 just above so that the test can see OnCancelConnect clear it.
        instrument.ConnectionStateChanged += CTrimbleSensor.OnMainConnectionStateChanged;
        // The user cancels while the instrument is still connecting.
        instrument.ConnectionStateChanged += (s, e) => { if (e.Sensor.ConnectionState == ConnectionState.Connecting) sensor.OnCancelConnect(); };

        // Cancelling on the Connecting change leaves the instrument Disconnected, so the main
        // window gets 3 and then 1 instead of 0.
        instrument.Connect();

        Assert.Equal(ConnectionState.Disconnected, instrument.ConnectionState);
        Assert.Equal(0, *(short*)((byte*)info + NativeLayout.RecepBusyMode));
        Assert.Equal(new uint[] { 3, 1 }, NativeLayout.TakePosted(NativeLayout.WindowOf(NativeLayout.MainRecepInfo)));
    }
}
