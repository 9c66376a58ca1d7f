/*
 * Connects .NET event subscriptions to a COM connection point for a set of GPS-related events.
 * Each event's add accessor gets the connection point on first use from the container passed to
 * the constructor. It then creates a new sink helper, advises that helper with the COM source, and
 * keeps the helper and its cookie in one shared list. The matching remove accessor finds the first
 * helper whose field for that event equals the handler and unadvises it. Once no helper for any
 * event is left, it releases the connection point. Every add and remove locks on the provider, and
 * all events share the same connection point and list.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
namespace EvreMex
{
	internal sealed partial class _IGPSInterfaceEvents_EventProvider : _IGPSInterfaceEvents_Event, System.IDisposable
	{
		/// <summary>
		/// Set once by the constructor and used only by Init to look up the connection point; the
		/// constructor itself opens no connection.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per successful add, across all events together. It is null before
		/// the first add and again after the last helper is removed, and it is assigned and cleared
		/// together with m_ConnectionPoint.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// A null value means no connection is open. Each add accessor tests it to decide whether
		/// Init must run before advising.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// For each add, a fresh helper is registered with the COM source, so the source holds one
		/// registration per subscription. The remove accessor undoes exactly one of them.
		/// </summary>
		public event _IGPSInterfaceEvents_DataUpdateEventHandler DataUpdate
		{
			add
			{
				// Locking on the provider makes adds and removes for every event take turns.
				// Without it, two first adds could both run Init, or the shared list could change
				// in the middle of a scan.
				lock (this)
				{
					// Lazy setup: the first add, or the first add after every handler was removed,
					// opens the connection point and creates an empty list.
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					// Advise registers the helper as a sink on the connection point and returns a
					// cookie identifying that one registration.
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					// The cookie is the only handle remove has for Unadvise, so it must be stored
					// on the helper that goes into the list.
					sinkHelper.m_dwCookie = pdwCookie;
					// Only this event's field on the helper is set. The remove loops of the other
					// events skip this helper because their field on it stays null.
					sinkHelper.m_DataUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					// With a null list nothing was ever added, or everything was already removed,
					// so the remove does nothing and raises no error.
					if (m_aEventSinkHelpers != null)
					{
						// i is the helper count taken before any removal. The scan below compares
						// j against this count.
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								// Delegate.Equals matches on target and method, so a separately
								// created delegate for the same method and object still matches. A
								// null handler or one never added matches nothing, and the list is
								// left unchanged.
								if (sinkHelper.m_DataUpdateDelegate != null && sinkHelper.m_DataUpdateDelegate.Equals(value))
								{
									// Example: with three helpers and the match at j = 1, that
									// entry is removed and the list keeps two. Because i = 3 is
									// not at most 1, the connection point stays open.
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									// Since i counts the helpers before removal, i <= 1 means the
									// list is now empty. This count covers helpers of every event,
									// so the release waits until no subscription of any kind
									// remains.
									if (i <= 1)
									{
										// After the release, both fields are nulled so the next
										// add on any event goes through Init again instead of
										// using a released connection point.
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									// The scan stops at the first match. A handler added twice
									// therefore needs two removes, and each remove drops one
									// helper and its registration.
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// SatsUpdate uses the DataUpdate add and remove steps, storing and matching the handler
		/// only in m_SatsUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_SatsUpdateEventHandler SatsUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_SatsUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								// The shared list also holds helpers of other events. Their
								// m_SatsUpdateDelegate is null, so the null test skips them before
								// Equals is called.
								if (sinkHelper.m_SatsUpdateDelegate != null && sinkHelper.m_SatsUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// RefStationUpdate uses the same add and remove steps, keyed on
		/// m_RefStationUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_RefStationUpdateEventHandler RefStationUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_RefStationUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_RefStationUpdateDelegate != null && sinkHelper.m_RefStationUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									// After Unadvise with this helper's cookie, the COM source
									// stops calling this helper. Registrations made for other
									// helpers are not affected.
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// BatteryUpdate uses the same add and remove steps, keyed on m_BatteryUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_BatteryUpdateEventHandler BatteryUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_BatteryUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_BatteryUpdateDelegate != null && sinkHelper.m_BatteryUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// ModemResponse uses the same add and remove steps, keyed on m_ModemResponseDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_ModemResponseEventHandler ModemResponse
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_ModemResponseDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_ModemResponseDelegate != null && sinkHelper.m_ModemResponseDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Packet uses the same add and remove steps, keyed on m_PacketDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_PacketEventHandler Packet
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_PacketDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_PacketDelegate != null && sinkHelper.m_PacketDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// DatumRTCMParametersUpdate uses the same add and remove steps, keyed on
		/// m_DatumRTCMParametersUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_DatumRTCMParametersUpdateEventHandler DatumRTCMParametersUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_DatumRTCMParametersUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_DatumRTCMParametersUpdateDelegate != null && sinkHelper.m_DatumRTCMParametersUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// DatumRTCMGridResidualsUpdate uses the same add and remove steps, keyed on
		/// m_DatumRTCMGridResidualsUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_DatumRTCMGridResidualsUpdateEventHandler DatumRTCMGridResidualsUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_DatumRTCMGridResidualsUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_DatumRTCMGridResidualsUpdateDelegate != null && sinkHelper.m_DatumRTCMGridResidualsUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// NtripError uses the same add and remove steps, keyed on m_NtripErrorDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_NtripErrorEventHandler NtripError
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_NtripErrorDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_NtripErrorDelegate != null && sinkHelper.m_NtripErrorDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// GPSTiltDataUpdate uses the same add and remove steps, keyed on
		/// m_GPSTiltDataUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_GPSTiltDataUpdateEventHandler GPSTiltDataUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_GPSTiltDataUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_GPSTiltDataUpdateDelegate != null && sinkHelper.m_GPSTiltDataUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// GPSReceiverFileListUpdate uses the same add and remove steps, keyed on
		/// m_GPSReceiverFileListUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_GPSReceiverFileListUpdateEventHandler GPSReceiverFileListUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_GPSReceiverFileListUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_GPSReceiverFileListUpdateDelegate != null && sinkHelper.m_GPSReceiverFileListUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// GPSSessionListUpdate uses the same add and remove steps, keyed on
		/// m_GPSSessionListUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_GPSSessionListUpdateEventHandler GPSSessionListUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_GPSSessionListUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_GPSSessionListUpdateDelegate != null && sinkHelper.m_GPSSessionListUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// GPSDataLoggingInfoUpdate uses the same add and remove steps, keyed on
		/// m_GPSDataLoggingInfoUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_GPSDataLoggingInfoUpdateEventHandler GPSDataLoggingInfoUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_GPSDataLoggingInfoUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_GPSDataLoggingInfoUpdateDelegate != null && sinkHelper.m_GPSDataLoggingInfoUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// GPSDataLoggingFileStream uses the same add and remove steps, keyed on
		/// m_GPSDataLoggingFileStreamDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_GPSDataLoggingFileStreamEventHandler GPSDataLoggingFileStream
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_GPSDataLoggingFileStreamDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_GPSDataLoggingFileStreamDelegate != null && sinkHelper.m_GPSDataLoggingFileStreamDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// GNSSConnectionUpdate uses the same add and remove steps, keyed on
		/// m_GNSSConnectionUpdateDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_GNSSConnectionUpdateEventHandler GNSSConnectionUpdate
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_GNSSConnectionUpdateDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								if (sinkHelper.m_GNSSConnectionUpdateDelegate != null && sinkHelper.m_GNSSConnectionUpdateDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// NtripByteCount uses the same add and remove steps, keyed on m_NtripByteCountDelegate.
		/// </summary>
		public event _IGPSInterfaceEvents_NtripByteCountEventHandler NtripByteCount
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null) 
						Init();
					_IGPSInterfaceEvents_SinkHelper sinkHelper = new _IGPSInterfaceEvents_SinkHelper();
					int pdwCookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
					sinkHelper.m_dwCookie = pdwCookie;
					sinkHelper.m_NtripByteCountDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int i = m_aEventSinkHelpers.Count;
						int j = 0;
						if (0 < i)
						{
							do
							{
								_IGPSInterfaceEvents_SinkHelper sinkHelper = (_IGPSInterfaceEvents_SinkHelper) m_aEventSinkHelpers[j];
								// A removal for this event can still close the shared connection
								// point. That happens when this helper was the last one in the
								// list, whatever events the earlier helpers served.
								if (sinkHelper.m_NtripByteCountDelegate != null && sinkHelper.m_NtripByteCountDelegate.Equals(value))
								{
									m_aEventSinkHelpers.RemoveAt(j);
									m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (i <= 1)
									{
										Marshal.ReleaseComObject(m_ConnectionPoint);
										m_ConnectionPoint = null;
										m_aEventSinkHelpers = null;
									}
									break;
								}
								j++;
							}
							while (j < i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Called only from the add accessors, inside the lock, when m_ConnectionPoint is null. It
		/// asks the container for the connection point of one interface and pairs it with a new
		/// empty list.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint point = null;
			// These sixteen bytes become the interface ID that identifies which connection point
			// to request from the container.
			byte[] iid = new byte[] { 0x1e, 0x73, 0xd8, 130, 0xe1, 0x7c, 0x7f, 0x49, 0x93, 0x56, 0x90, 20, 0xca, 0x4d, 0x47, 0xb };
			System.Guid riid = new Guid(iid);
			// If the container reports an error, the call throws before either field below is
			// assigned. The triggering add then fails and leaves no helper behind, and the next
			// add tries Init again.
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out point);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) point;
			// The list is created only here, after the connection point is found, so both fields
			// become non-null together.
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// The container must implement IConnectionPointContainer, or the cast throws here. The
		/// connection itself is opened lazily by the first event add.
		/// </summary>
		public _IGPSInterfaceEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container;
		}

		/// <summary>
		/// Dispose hands teardown to ReleaseConnections and then calls GC.SuppressFinalize, so no
		/// finalizer runs for this object afterwards.
		/// </summary>
		public void Dispose()
		{
			ReleaseConnections();
			System.GC.SuppressFinalize(this);
		}
	}
}
