// Stand-in for the GPS device server behind EvreMex: its connection points, survey tools server, device manager and generic device.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using EvreMex;

/// <summary>
/// A COM object of the server: a native block from Module1.@new with its vtable pointer at +0, its
/// reference count at +8 and a handle to this managed object at +16. It has to be a real COM
/// object because the event provider hands the connection point to Marshal.ReleaseComObject,
/// which throws on a plain managed object. The server keeps its own reference, so the count
/// never reaches zero and the block lives as long as the server.
/// </summary>
internal abstract unsafe class GpsComObject
{
    private const int E_NOINTERFACE = unchecked((int)0x80004002);
    private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate int QueryInterfaceMethod(IntPtr self, ref Guid riid, out IntPtr ppv);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate int CountMethod(IntPtr self);

    // The vtables point at these delegates, so they are held for the life of the process.
    private static readonly QueryInterfaceMethod queryInterface = QueryInterface;
    private static readonly CountMethod addRef = AddRef, release = Release;

    /// <summary>
    /// The interface pointer the server hands out.
    /// </summary>
    internal readonly IntPtr Unknown;
    private readonly Guid iid;

    protected GpsComObject(Guid iid, IntPtr* vtable)
    {
        this.iid = iid;
        Unknown = (IntPtr)Module1.@new(24);
        *(IntPtr**)Unknown = vtable;
        *(int*)((byte*)Unknown + 8) = 1;
        *(IntPtr*)((byte*)Unknown + 16) = GCHandle.ToIntPtr(GCHandle.Alloc(this));
    }

    /// <summary>
    /// References held on this object: the server's own one plus one per holder it was handed to.
    /// </summary>
    internal int References => *(int*)((byte*)Unknown + 8);

    /// <summary>
    /// The runtime's wrapper for this object, as a client of the server holds it.
    /// </summary>
    internal object GetComObject() => Marshal.GetObjectForIUnknown(Unknown);

    /// <summary>
    /// IUnknown's three slots, then the interface's own in order; a slot the provider never calls
    /// is given as null and stays empty.
    /// </summary>
    protected static IntPtr* BuildVtable(params Delegate[] methods)
    {
        IntPtr* vtable = (IntPtr*)Module1.@new((uint)((3 + methods.Length) * IntPtr.Size));
        vtable[0] = Marshal.GetFunctionPointerForDelegate(queryInterface);
        vtable[1] = Marshal.GetFunctionPointerForDelegate(addRef);
        vtable[2] = Marshal.GetFunctionPointerForDelegate(release);
        for (int i = 0; i < methods.Length; i++)
            if (methods[i] != null)
                vtable[3 + i] = Marshal.GetFunctionPointerForDelegate(methods[i]);
        return vtable;
    }

    protected static T From<T>(IntPtr self) where T : GpsComObject
    {
        return (T)GCHandle.FromIntPtr(*(IntPtr*)((byte*)self + 16)).Target;
    }

    private static int QueryInterface(IntPtr self, ref Guid riid, out IntPtr ppv)
    {
        if (riid != IID_IUnknown && riid != From<GpsComObject>(self).iid)
        {
            ppv = IntPtr.Zero;
            return E_NOINTERFACE;
        }
        AddRef(self);
        ppv = self;
        return 0;
    }

    protected static int AddRef(IntPtr self) => Interlocked.Increment(ref *(int*)((byte*)self + 8));

    private static int Release(IntPtr self) => Interlocked.Decrement(ref *(int*)((byte*)self + 8));
}

/// <summary>
/// A connection point of the server for one source interface: Advise keeps the sink under a new
/// cookie, Unadvise drops it, and Raise calls every sink still advised.
/// </summary>
internal sealed unsafe class GpsConnectionPoint : GpsComObject
{
    internal const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
    private const int CONNECT_E_CANNOTCONNECT = unchecked((int)0x80040202);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate int AdviseMethod(IntPtr self, IntPtr pUnkSink, out int pdwCookie);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate int UnadviseMethod(IntPtr self, int dwCookie);

    private static readonly AdviseMethod advise = Advise;
    private static readonly UnadviseMethod unadvise = Unadvise;
    // GetConnectionInterface, GetConnectionPointContainer and EnumConnections are never called.
    private static readonly IntPtr* vtable = BuildVtable(null, null, advise, unadvise, null);

    internal readonly Type SourceInterface;
    private readonly SortedDictionary<int, object> sinks = new SortedDictionary<int, object>();
    private int lastCookie;

    internal GpsConnectionPoint(Type sourceInterface) : base(typeof(IConnectionPoint).GUID, vtable)
    {
        SourceInterface = sourceInterface;
    }

    internal int AdvisedCount
    {
        get { lock (sinks) return sinks.Count; }
    }

    /// <summary>
    /// Calls every sink advised when the call starts, in the order they were advised.
    /// </summary>
    internal void Raise<T>(Action<T> call)
    {
        List<object> advised;
        lock (sinks)
            advised = new List<object>(sinks.Values);
        foreach (object sink in advised)
            call((T)sink);
    }

    private static int Advise(IntPtr self, IntPtr pUnkSink, out int pdwCookie)
    {
        GpsConnectionPoint point = From<GpsConnectionPoint>(self);
        // The runtime hands a managed sink through as the object itself.
        object sink = Marshal.GetObjectForIUnknown(pUnkSink);
        pdwCookie = 0;
        if (!point.SourceInterface.IsInstanceOfType(sink))
            return CONNECT_E_CANNOTCONNECT;
        lock (point.sinks)
        {
            pdwCookie = ++point.lastCookie;
            point.sinks.Add(pdwCookie, sink);
        }
        return 0;
    }

    private static int Unadvise(IntPtr self, int dwCookie)
    {
        GpsConnectionPoint point = From<GpsConnectionPoint>(self);
        lock (point.sinks)
            return point.sinks.Remove(dwCookie) ? 0 : CONNECT_E_NOCONNECTION;
    }
}

/// <summary>
/// The server's connection point container: FindConnectionPoint hands out, with a new reference,
/// the connection point of the source interface asked for, or fails when it holds none.
/// </summary>
internal sealed unsafe class GpsConnectionPointContainer : GpsComObject
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate int FindConnectionPointMethod(IntPtr self, ref Guid riid, out IntPtr ppCP);

    private static readonly FindConnectionPointMethod findConnectionPoint = FindConnectionPoint;
    // EnumConnectionPoints is never called.
    private static readonly IntPtr* vtable = BuildVtable(null, findConnectionPoint);

    private readonly Dictionary<Guid, GpsConnectionPoint> points = new Dictionary<Guid, GpsConnectionPoint>();

    internal GpsConnectionPointContainer() : base(typeof(IConnectionPointContainer).GUID, vtable)
    {
    }

    internal void Add(GpsConnectionPoint point) => points.Add(point.SourceInterface.GUID, point);

    private static int FindConnectionPoint(IntPtr self, ref Guid riid, out IntPtr ppCP)
    {
        if (!From<GpsConnectionPointContainer>(self).points.TryGetValue(riid, out GpsConnectionPoint point))
        {
            ppCP = IntPtr.Zero;
            return GpsConnectionPoint.CONNECT_E_NOCONNECTION;
        }
        AddRef(point.Unknown);
        ppCP = point.Unknown;
        return 0;
    }
}

/// <summary>
/// The GPS device server: its container holds the connection point of _IGPSInterfaceEvents, its
/// device manager holds the one generic device.
/// </summary>
internal sealed class GpsDeviceServer : ISurveyToolsServer
{
    internal readonly GpsConnectionPointContainer Container = new GpsConnectionPointContainer();
    internal readonly GpsConnectionPoint GpsEvents = new GpsConnectionPoint(typeof(_IGPSInterfaceEvents));
    private readonly GpsDeviceManager manager;

    internal GpsDeviceServer(string serial, string firmware, string type, string name, bool needsService)
    {
        Container.Add(GpsEvents);
        manager = new GpsDeviceManager(new GpsGenericDevice(this, serial, firmware, type, name, needsService));
    }

    public DeviceManager GetDeviceManager() => manager;

    private void Raise(Action<_IGPSInterfaceEvents> call) => GpsEvents.Raise(call);

    internal void RaiseDataUpdate() => Raise(sink => sink.DataUpdate());
    internal void RaiseSatsUpdate() => Raise(sink => sink.SatsUpdate());
    internal void RaiseRefStationUpdate() => Raise(sink => sink.RefStationUpdate());
    internal void RaiseBatteryUpdate() => Raise(sink => sink.BatteryUpdate());
    internal void RaiseModemResponse() => Raise(sink => sink.ModemResponse());
    internal void RaisePacket() => Raise(sink => sink.Packet());
    internal void RaiseDatumRTCMParametersUpdate() => Raise(sink => sink.DatumRTCMParametersUpdate());
    internal void RaiseDatumRTCMGridResidualsUpdate() => Raise(sink => sink.DatumRTCMGridResidualsUpdate());
    internal void RaiseNtripError() => Raise(sink => sink.NtripError());
    internal void RaiseGPSTiltDataUpdate() => Raise(sink => sink.GPSTiltDataUpdate());
    internal void RaiseGPSReceiverFileListUpdate() => Raise(sink => sink.GPSReceiverFileListUpdate());
    internal void RaiseGPSSessionListUpdate() => Raise(sink => sink.GPSSessionListUpdate());
    internal void RaiseGPSDataLoggingInfoUpdate() => Raise(sink => sink.GPSDataLoggingInfoUpdate());
    internal void RaiseGPSDataLoggingFileStream() => Raise(sink => sink.GPSDataLoggingFileStream());
    internal void RaiseGNSSConnectionUpdate() => Raise(sink => sink.GNSSConnectionUpdate());
    internal void RaiseNtripByteCount() => Raise(sink => sink.NtripByteCount());
}

/// <summary>
/// What GetDeviceManager hands out: the devices the server drives.
/// </summary>
internal sealed class GpsDeviceManager : DeviceManager
{
    internal readonly GpsGenericDevice Device;

    internal GpsDeviceManager(GpsGenericDevice device)
    {
        Device = device;
    }
}

/// <summary>
/// A receiver on the server. While instrument events are on, each change of its connection is
/// raised to the server's sinks as GNSSConnectionUpdate.
/// </summary>
internal sealed class GpsGenericDevice : IGenericDevice
{
    private readonly GpsDeviceServer server;
    private readonly string serial, firmware, type, name;
    private readonly bool needsService;
    private bool connected, instrumentEvents;
    private DeviceConnectionFlags connectionFlags;

    internal GpsGenericDevice(GpsDeviceServer server, string serial, string firmware, string type, string name, bool needsService)
    {
        this.server = server;
        this.serial = serial;
        this.firmware = firmware;
        this.type = type;
        this.name = name;
        this.needsService = needsService;
    }

    private void SetConnected(bool value)
    {
        bool changed = connected != value;
        connected = value;
        if (changed && instrumentEvents)
            server.RaiseGNSSConnectionUpdate();
    }

    // The progress callback declares no member to report through.
    void IGenericDevice.Connect(DeviceConnectionFlags ConnectionFlags, _IProgressReport Callback) => ((IGenericDevice)this).Connect2(ConnectionFlags);

    void IGenericDevice.Connect2(DeviceConnectionFlags ConnectionFlags)
    {
        connectionFlags = ConnectionFlags;
        SetConnected(true);
    }

    /// <summary>
    /// The instrument drops its connection and comes back with the flags it was connected with.
    /// </summary>
    void IGenericDevice.RestartInstrument()
    {
        if (!connected)
            throw new InvalidOperationException("the instrument is not connected");
        ((IGenericDevice)this).ReConnect(connectionFlags, null);
    }

    void IGenericDevice.Disconnect() => SetConnected(false);

    void IGenericDevice.ReConnect(DeviceConnectionFlags ConnectionFlags, _IProgressReport Callback)
    {
        SetConnected(false);
        ((IGenericDevice)this).Connect(ConnectionFlags, Callback);
    }

    bool IGenericDevice.IsConnected => connected;
    string IGenericDevice.GetSerial() => serial;
    string IGenericDevice.GetFW() => firmware;
    string IGenericDevice.GetType() => type;
    string IGenericDevice.GetDeviceName() => name;
    bool IGenericDevice.InstrumentNeedsService() => needsService;
    void IGenericDevice.StartInstrumentEvents(bool on) => instrumentEvents = on;
}
