using System;
using System.Runtime.InteropServices;
namespace EvreMex
{
	/// <summary>
	/// Options for a device connection. No flag is named by the callers.
	/// </summary>
	[Flags]
	public enum DeviceConnectionFlags
	{
		None = 0
	}

	[ComImport()]
	[Guid("00000000-0000-0000-0000-000000000000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface _IProgressReport
	{
	}

	[ComImport()]
	[Guid("00000000-0000-0000-0000-000000000001")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface DeviceManager
	{
	}

	public delegate void _IGPSInterfaceEvents_DataUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_SatsUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_RefStationUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_BatteryUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_ModemResponseEventHandler();

	public delegate void _IGPSInterfaceEvents_PacketEventHandler();

	public delegate void _IGPSInterfaceEvents_DatumRTCMParametersUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_DatumRTCMGridResidualsUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_NtripErrorEventHandler();

	public delegate void _IGPSInterfaceEvents_GPSTiltDataUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_GPSReceiverFileListUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_GPSSessionListUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_GPSDataLoggingInfoUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_GPSDataLoggingFileStreamEventHandler();

	public delegate void _IGPSInterfaceEvents_GNSSConnectionUpdateEventHandler();

	public delegate void _IGPSInterfaceEvents_NtripByteCountEventHandler();

	public interface _IGPSInterfaceEvents_Event
	{
		event _IGPSInterfaceEvents_DataUpdateEventHandler DataUpdate;
		event _IGPSInterfaceEvents_SatsUpdateEventHandler SatsUpdate;
		event _IGPSInterfaceEvents_RefStationUpdateEventHandler RefStationUpdate;
		event _IGPSInterfaceEvents_BatteryUpdateEventHandler BatteryUpdate;
		event _IGPSInterfaceEvents_ModemResponseEventHandler ModemResponse;
		event _IGPSInterfaceEvents_PacketEventHandler Packet;
		event _IGPSInterfaceEvents_DatumRTCMParametersUpdateEventHandler DatumRTCMParametersUpdate;
		event _IGPSInterfaceEvents_DatumRTCMGridResidualsUpdateEventHandler DatumRTCMGridResidualsUpdate;
		event _IGPSInterfaceEvents_NtripErrorEventHandler NtripError;
		event _IGPSInterfaceEvents_GPSTiltDataUpdateEventHandler GPSTiltDataUpdate;
		event _IGPSInterfaceEvents_GPSReceiverFileListUpdateEventHandler GPSReceiverFileListUpdate;
		event _IGPSInterfaceEvents_GPSSessionListUpdateEventHandler GPSSessionListUpdate;
		event _IGPSInterfaceEvents_GPSDataLoggingInfoUpdateEventHandler GPSDataLoggingInfoUpdate;
		event _IGPSInterfaceEvents_GPSDataLoggingFileStreamEventHandler GPSDataLoggingFileStream;
		event _IGPSInterfaceEvents_GNSSConnectionUpdateEventHandler GNSSConnectionUpdate;
		event _IGPSInterfaceEvents_NtripByteCountEventHandler NtripByteCount;
	}

	public sealed class _IGPSInterfaceEvents_SinkHelper
	{
		public int m_dwCookie;
		public _IGPSInterfaceEvents_DataUpdateEventHandler m_DataUpdateDelegate;
		public _IGPSInterfaceEvents_SatsUpdateEventHandler m_SatsUpdateDelegate;
		public _IGPSInterfaceEvents_RefStationUpdateEventHandler m_RefStationUpdateDelegate;
		public _IGPSInterfaceEvents_BatteryUpdateEventHandler m_BatteryUpdateDelegate;
		public _IGPSInterfaceEvents_ModemResponseEventHandler m_ModemResponseDelegate;
		public _IGPSInterfaceEvents_PacketEventHandler m_PacketDelegate;
		public _IGPSInterfaceEvents_DatumRTCMParametersUpdateEventHandler m_DatumRTCMParametersUpdateDelegate;
		public _IGPSInterfaceEvents_DatumRTCMGridResidualsUpdateEventHandler m_DatumRTCMGridResidualsUpdateDelegate;
		public _IGPSInterfaceEvents_NtripErrorEventHandler m_NtripErrorDelegate;
		public _IGPSInterfaceEvents_GPSTiltDataUpdateEventHandler m_GPSTiltDataUpdateDelegate;
		public _IGPSInterfaceEvents_GPSReceiverFileListUpdateEventHandler m_GPSReceiverFileListUpdateDelegate;
		public _IGPSInterfaceEvents_GPSSessionListUpdateEventHandler m_GPSSessionListUpdateDelegate;
		public _IGPSInterfaceEvents_GPSDataLoggingInfoUpdateEventHandler m_GPSDataLoggingInfoUpdateDelegate;
		public _IGPSInterfaceEvents_GPSDataLoggingFileStreamEventHandler m_GPSDataLoggingFileStreamDelegate;
		public _IGPSInterfaceEvents_GNSSConnectionUpdateEventHandler m_GNSSConnectionUpdateDelegate;
		public _IGPSInterfaceEvents_NtripByteCountEventHandler m_NtripByteCountDelegate;
	}

	internal sealed partial class _IGPSInterfaceEvents_EventProvider
	{
		private void ReleaseConnections() => throw new NotImplementedException();
	}
}
