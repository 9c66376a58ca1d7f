using System.Runtime.InteropServices;
namespace EvreMex
{
	/// <summary>
	/// Options passed by value to IGenericDevice.Connect, Connect2 and ReConnect. The callers name
	/// no flag, so only the empty set is declared.
	/// </summary>
	[System.Flags]
	public enum DeviceConnectionFlags
	{
		None = 0
	}

	/// <summary>
	/// The progress callback handed to Connect and ReConnect. No call shows its members or its
	/// interface id; this id is our own.
	/// </summary>
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.Guid("72429537-C0EF-4BFE-A0E6-E60CABCEACEA")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	public interface _IProgressReport
	{
	}

	/// <summary>
	/// What ISurveyToolsServer.GetDeviceManager returns. No call shows its members or its
	/// interface id; this id is our own.
	/// </summary>
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.Guid("D88367FE-A38E-4A82-AF56-6D3B75527619")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	public interface DeviceManager
	{
	}

	/// <summary>
	/// The server's source interface: it calls one method per event on every advised sink. The id
	/// is the one Init passes to FindConnectionPoint. Calls go by slot, so the methods keep the
	/// provider's event order. No call shows parameters: the methods take none.
	/// </summary>
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.Guid("82D8731E-7CE1-497F-9356-9014CA4D470B")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	public interface _IGPSInterfaceEvents
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void DataUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void SatsUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void RefStationUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void BatteryUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void ModemResponse();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void Packet();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void DatumRTCMParametersUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void DatumRTCMGridResidualsUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void NtripError();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void GPSTiltDataUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void GPSReceiverFileListUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void GPSSessionListUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void GPSDataLoggingInfoUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void GPSDataLoggingFileStream();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void GNSSConnectionUpdate();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void NtripByteCount();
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

	/// <summary>
	/// The managed face of the source interface: one event per method, joined to the server by
	/// _IGPSInterfaceEvents_EventProvider.
	/// </summary>
	[System.Runtime.InteropServices.ComEventInterface(typeof(EvreMex._IGPSInterfaceEvents), typeof(EvreMex._IGPSInterfaceEvents_EventProvider))]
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

	/// <summary>
	/// The sink advised for one handler of one event. The provider sets exactly one delegate field;
	/// a call from the server for any other event finds its field unset and does nothing.
	/// </summary>
	public sealed class _IGPSInterfaceEvents_SinkHelper : _IGPSInterfaceEvents
	{
		/// <summary>
		/// The cookie Advise handed out for this sink; Unadvise takes it back.
		/// </summary>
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

		public void DataUpdate()
		{
			if (m_DataUpdateDelegate != null)
				m_DataUpdateDelegate();
		}

		public void SatsUpdate()
		{
			if (m_SatsUpdateDelegate != null)
				m_SatsUpdateDelegate();
		}

		public void RefStationUpdate()
		{
			if (m_RefStationUpdateDelegate != null)
				m_RefStationUpdateDelegate();
		}

		public void BatteryUpdate()
		{
			if (m_BatteryUpdateDelegate != null)
				m_BatteryUpdateDelegate();
		}

		public void ModemResponse()
		{
			if (m_ModemResponseDelegate != null)
				m_ModemResponseDelegate();
		}

		public void Packet()
		{
			if (m_PacketDelegate != null)
				m_PacketDelegate();
		}

		public void DatumRTCMParametersUpdate()
		{
			if (m_DatumRTCMParametersUpdateDelegate != null)
				m_DatumRTCMParametersUpdateDelegate();
		}

		public void DatumRTCMGridResidualsUpdate()
		{
			if (m_DatumRTCMGridResidualsUpdateDelegate != null)
				m_DatumRTCMGridResidualsUpdateDelegate();
		}

		public void NtripError()
		{
			if (m_NtripErrorDelegate != null)
				m_NtripErrorDelegate();
		}

		public void GPSTiltDataUpdate()
		{
			if (m_GPSTiltDataUpdateDelegate != null)
				m_GPSTiltDataUpdateDelegate();
		}

		public void GPSReceiverFileListUpdate()
		{
			if (m_GPSReceiverFileListUpdateDelegate != null)
				m_GPSReceiverFileListUpdateDelegate();
		}

		public void GPSSessionListUpdate()
		{
			if (m_GPSSessionListUpdateDelegate != null)
				m_GPSSessionListUpdateDelegate();
		}

		public void GPSDataLoggingInfoUpdate()
		{
			if (m_GPSDataLoggingInfoUpdateDelegate != null)
				m_GPSDataLoggingInfoUpdateDelegate();
		}

		public void GPSDataLoggingFileStream()
		{
			if (m_GPSDataLoggingFileStreamDelegate != null)
				m_GPSDataLoggingFileStreamDelegate();
		}

		public void GNSSConnectionUpdate()
		{
			if (m_GNSSConnectionUpdateDelegate != null)
				m_GNSSConnectionUpdateDelegate();
		}

		public void NtripByteCount()
		{
			if (m_NtripByteCountDelegate != null)
				m_NtripByteCountDelegate();
		}
	}

	internal sealed partial class _IGPSInterfaceEvents_EventProvider
	{
		/// <summary>
		/// Ends every connection still advised, whatever its event, and releases the connection point,
		/// so that a later add runs Init again. With nothing advised it does nothing.
		/// </summary>
		private void ReleaseConnections()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IGPSInterfaceEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
