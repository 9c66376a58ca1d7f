/*
 * Declares two COM interfaces that managed code calls through native vtables: a per-device
 * interface for connecting, reconnecting, restarting, disconnecting and querying an instrument,
 * and a server interface that hands out a device manager. Because both interfaces are
 * IUnknown-based, calls go by slot position, so the order of their members must match the native
 * interface layout. Nothing here holds state; the COM object behind each interface does.
 */
namespace EvreMex
{
    /// <summary>
    /// The runtime finds the native interface by this GUID through QueryInterface. Without
    /// PreserveSig, each method's failing HRESULT is thrown as an exception instead of being
    /// returned.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("2556DD54-CD03-4AB1-A1CF-3B8E1622A935")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGenericDevice
    {
        /// <summary>
        /// The callback is passed to native code as a COM interface pointer. Connect2 takes the
        /// same flags without a callback.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Connect([System.Runtime.InteropServices.In()] EvreMex.DeviceConnectionFlags ConnectionFlags, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] EvreMex._IProgressReport Callback);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Connect2([System.Runtime.InteropServices.In()] EvreMex.DeviceConnectionFlags ConnectionFlags);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RestartInstrument();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Disconnect();
        
        /// <summary>
        /// This takes the same arguments as Connect, so callers can pass the same flags and
        /// progress callback.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReConnect([System.Runtime.InteropServices.In()] EvreMex.DeviceConnectionFlags ConnectionFlags, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] EvreMex._IProgressReport Callback);
        
        /// <summary>
        /// A read-only property takes one getter slot in the vtable, in this position.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610678277)]
        bool IsConnected
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The native BSTR is turned into a managed string. The same applies to the three string
        /// getters that follow.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSerial();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetFW();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetType();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDeviceName();
        
        /// <summary>
        /// With no MarshalAs, this bool uses the COM interop default, VARIANT_BOOL. The same holds
        /// for the IsConnected property and the argument of StartInstrumentEvents.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool InstrumentNeedsService();
        
        /// <summary>
        /// The single bool argument turns instrument events on or off.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartInstrumentEvents([System.Runtime.InteropServices.In()] bool on);
    }

    /// <summary>
    /// This interface is IUnknown-based like the one above and has its own GUID, so it is looked up
    /// separately from the device interface.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("ADF108D2-504D-43ED-A5CB-BAC146067276")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISurveyToolsServer
    {
        /// <summary>
        /// The returned object comes back as a COM interface pointer and is wrapped for managed
        /// use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvreMex.DeviceManager GetDeviceManager();
    }
}
