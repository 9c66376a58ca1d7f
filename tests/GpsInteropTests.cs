/*
 * Exercises the COM event provider for the GPS event interface over a GpsDeviceServer whose event
 * connection point counts its advises and references. Each test gets a new server and a provider
 * built on the container's COM object. Handlers go in through the provider, the server raises
 * events, and the calls and data counters record what arrived.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using EvreMex;
using Xunit;

/// <summary>
/// The GPS event provider joined to the stand-in server's connection point container, as the
/// program joins it.
/// </summary>
[Collection("native")]
public class GpsInteropTests
{
    /// <summary>
    /// An event's index here is also its slot in calls, and it picks the server method that Raise
    /// uses.
    /// </summary>
    private static readonly EventInfo[] events = typeof(_IGPSInterfaceEvents_Event).GetEvents();
    private readonly GpsDeviceServer server = new GpsDeviceServer("5012", "6.1", "GNSS", "R10", false);
    private readonly _IGPSInterfaceEvents_EventProvider provider;
    private readonly int[] calls = new int[events.Length];
    private int data;
    private readonly _IGPSInterfaceEvents_DataUpdateEventHandler onData;

    public GpsInteropTests()
    {
        provider = new _IGPSInterfaceEvents_EventProvider(server.Container.GetComObject());
        onData = () => data++;
    }

    private int Advised => server.GpsEvents.AdvisedCount;

    // Only the server's own reference is left once the provider has released the connection point.
    private bool Released => server.GpsEvents.References == 1;

    /// <summary>
    /// Binds the parameterless closure that bumps calls[i] to the event's own delegate type; this
    /// works only while every handler type takes no arguments and returns void.
    /// </summary>
    private Delegate Handler(int i)
    {
        Action count = () => calls[i]++;
        return Delegate.CreateDelegate(events[i].EventHandlerType, count.Target, count.Method);
    }

    /// <summary>
    /// Returns the handlers so a test can remove the same instances it added.
    /// </summary>
    private Delegate[] SubscribeAll()
    {
        Delegate[] handlers = new Delegate[events.Length];
        for (int i = 0; i < events.Length; i++)
            events[i].AddEventHandler(provider, handlers[i] = Handler(i));
        return handlers;
    }

    private void Raise(int i)
    {
        // Calls the server's non-public Raise method named after the event, with no arguments.
        typeof(GpsDeviceServer).GetMethod("Raise" + events[i].Name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(server, null);
    }

    [Fact]
    public void SubscribingAHandlerAdvisesOneSink()
    {
        provider.DataUpdate += onData;
        Assert.Equal(1, Advised);
        Assert.False(Released);
    }

    [Fact]
    public void ARaisedEventReachesExactlyItsOwnHandlers()
    {
        SubscribeAll();
        provider.DataUpdate += onData;
        Assert.Equal(16, events.Length);
        for (int i = 0; i < events.Length; i++)
        {
            Raise(i);
            // After raising event i, counters 0 to i read 1 and the rest read 0, so each raise
            // reached only its own handler.
            for (int j = 0; j < events.Length; j++)
                Assert.Equal(j <= i ? 1 : 0, calls[j]);
        }
        // DataUpdate carries both its counting handler and onData, so its single raise ran onData
        // once.
        Assert.Equal(1, data);
    }

    [Fact]
    public void RemovingAHandlerUnadvisesItsOwnConnection()
    {
        Delegate[] handlers = SubscribeAll();
        for (int i = 0; i < events.Length; i++)
        {
            events[i].RemoveEventHandler(provider, handlers[i]);
            // Each removal ends one advise: after the first, 15 of the 16 remain.
            Assert.Equal(events.Length - 1 - i, Advised);
            for (int j = 0; j < events.Length; j++)
                Raise(j);
            // Handler j was removed in round j after j rounds of raises, so it stays at j; later
            // handlers gain one per round, reaching i + 1. For i = 2 the counters read 0, 1, 2, 3,
            // 3, and so on.
            for (int j = 0; j < events.Length; j++)
                Assert.Equal(j <= i ? j : i + 1, calls[j]);
        }
    }

    [Fact]
    public void TheLastRemovalReleasesTheConnectionPointAndTheNextAddLooksItUpAgain()
    {
        provider.DataUpdate += onData;
        provider.DataUpdate -= onData;
        Assert.True(Released);
        Assert.Equal(0, Advised);
        // The next add must look the connection point up and advise again, so the reference count
        // rises and delivery works.
        provider.DataUpdate += onData;
        Assert.False(Released);
        server.RaiseDataUpdate();
        Assert.Equal(1, data);
    }

    [Fact]
    public void AHandlerAddedTwiceNeedsTwoRemovals()
    {
        provider.DataUpdate += onData;
        provider.DataUpdate += onData;
        server.RaiseDataUpdate();
        Assert.Equal(2, data);
        // One removal takes off only one of the two copies; the other still delivers and keeps the
        // connection.
        provider.DataUpdate -= onData;
        server.RaiseDataUpdate();
        Assert.Equal(3, data);
        Assert.False(Released);
        provider.DataUpdate -= onData;
        server.RaiseDataUpdate();
        Assert.Equal(3, data);
        Assert.True(Released);
    }

    [Fact]
    public void RemovingAnUnknownHandlerDoesNothing()
    {
        _IGPSInterfaceEvents_DataUpdateEventHandler unknown = () => { };
        // Before any add the provider holds no list.
        provider.DataUpdate -= unknown;
        provider.DataUpdate += onData;
        provider.DataUpdate -= unknown;
        Assert.Equal(1, Advised);
        server.RaiseDataUpdate();
        Assert.Equal(1, data);
    }

    [Fact]
    public void DisposeReleasesEveryConnection()
    {
        SubscribeAll();
        provider.DataUpdate += onData;
        provider.Dispose();
        Assert.Equal(0, Advised);
        Assert.True(Released);
        for (int i = 0; i < events.Length; i++)
            Raise(i);
        Assert.Equal(0, data);
        Assert.All(calls, n => Assert.Equal(0, n));
    }

    [Fact]
    public void AContainerWithoutTheConnectionPointFailsTheAddAndLeavesTheProviderUnsubscribed()
    {
        GpsConnectionPointContainer bare = new GpsConnectionPointContainer();
        var unsubscribed = new _IGPSInterfaceEvents_EventProvider(bare.GetComObject());
        // The add fails with a COMException when the container offers no GPS connection point.
        Assert.Throws<COMException>(() => unsubscribed.DataUpdate += onData);
        // With no connection point and no list, a removal and Dispose find nothing to end.
        unsubscribed.DataUpdate -= onData;
        unsubscribed.Dispose();
    }
}
