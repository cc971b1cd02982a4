/*
 * Wraps a native link client so that callers can open a link, register with a supervisor, unlock
 * access and exchange binary request and event frames with devices. Connect runs ConnectLink, then
 * ConnectInternal, then the subclass's OnConnect, and a failure anywhere ends in Disconnect.
 * Disconnect unregisters, deletes the supervisor connection and closes the link. Native callbacks
 * report link up and down: a drop clears the flags, and a link-up outside a running Connect queues
 * AutoReconnect on the thread pool. One static Locker serializes link setup, reconnect and every
 * native send across all instances. Replies and events are turned into typed objects through
 * protocol assemblies loaded by DeviceSetupHelper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Supervisor;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Xnp.Wrapper.Helpers;
using Brimeto.Xnp.Wrapper.Reflection;
using Brimeto.Xnp.XnpClient.Interop;
using GenericError = Brimeto.Core.XnpProtocol.GenericError;

namespace Brimeto.Xnp.Wrapper
{
	internal abstract partial class XnpClientHandlerBase : IXnpClientBase, IDisposable, IXnpClientInternal, IXnpClientDebug, IXnpClientProtocolHandler, IXnpClientTest, IXnpTraffic
	{
		/// <summary>
		/// Request timeout used when the request carries no nonzero DefaultTimeOut of its own.
		/// TimeoutOffset is added on top of it.
		/// </summary>
		private const ushort DefaultRequestTimeout = 2;

		/// <summary>
		/// Event timeout used the same way as DefaultRequestTimeout, but for outgoing events.
		/// </summary>
		private const ushort DefaultEventTimeout = 5;

		/// <summary>
		/// Static, so it is shared by every client instance in the process. Connect, AutoReconnect
		/// and all native send calls hold it, so only one of them talks to the native layer at a
		/// time.
		/// </summary>
		private static readonly object Locker = new object();

		/// <summary>
		/// Set after the first Dispose so that later calls, including the finalizer, skip
		/// DisconnectLink.
		/// </summary>
		private bool _disposed;

		private readonly SupervisorHandler _supHandler;

		private readonly string _name = string.Empty;

		/// <summary>
		/// Set by CancelConnect and turned into a ConnectionCanceledException by ThrowIfCanceled.
		/// Connect resets it at the start of each attempt.
		/// </summary>
		private bool _connectCanceled;

		/// <summary>
		/// True from the start of Connect until Disconnect. It blocks a second Connect and tells
		/// the callbacks and AutoReconnect that the caller still wants a connection.
		/// </summary>
		private bool _connectCalled;

		/// <summary>
		/// True only while Connect's body runs. XnpConnectCallback checks it so that a link-up
		/// reported during Connect does not start a parallel reconnect.
		/// </summary>
		private bool _connectRunning;

		/// <summary>
		/// Link-layer state. ConnectLink and a link-up callback set it; DisconnectLink and a
		/// link-down callback clear it. SendRequest and SendEvent refuse to send while it is false.
		/// </summary>
		private bool _linkConnected;

		/// <summary>
		/// Supervisor registration state. While it is false, SendRequest accepts only the two
		/// registration requests.
		/// </summary>
		private bool _registered;

		/// <summary>
		/// True only after the whole connect or reconnect sequence, including the subclass hook,
		/// has succeeded. TryGetConnectionState maps it to Connected.
		/// </summary>
		private bool _connected;

		private XnpConnectionState _connectionState;

		/// <summary>
		/// Client address assigned by XnpActivateLink. DisconnectLink resets it to 0.
		/// </summary>
		private ushort _address;

		private bool _useInfiniteTimeoutOnRequest;

		/// <summary>
		/// Kept in a field so the delegate handed to native code in ConnectLink stays referenced
		/// for as long as this object lives.
		/// </summary>
		private readonly XnpClientApi.XnpEventCallback _xnpEventCallback;

		/// <summary>
		/// Kept in a field for the same reason as _xnpEventCallback. It is passed to CreateLink as
		/// the connection-status callback.
		/// </summary>
		private readonly XnpClientApi.XnpConnectCallback _xnpConnectCallback;

		/// <summary>
		/// Raw traffic callbacks stored by SetRawCallbacks so they remain referenced after being
		/// passed to the native layer.
		/// </summary>
		private XnpClientApi.XnpRawReceiveCallback _xnpRawReceiveCallback;

		private XnpClientApi.XnpRawSendCallback _xnpRawSendCallback;

		private readonly XnpClientTraceHandler _traceHandler;

		protected InstrumentAccessLevel AccessLevel;

		/// <summary>
		/// Added to every request and event timeout with saturation at ushort.MaxValue. ConnectLink
		/// copies it from the link info.
		/// </summary>
		private ushort _timeoutOffset;

		/// <summary>
		/// Native link handle. IntPtr.Zero means there is no link, and DisconnectLink skips the
		/// native call in that case.
		/// </summary>
		private IntPtr _linkHandle;

		/// <summary>
		/// Ping interval passed to CreateLink and SwitchTo, but only when UsePingOverride is set;
		/// otherwise 9000 is used.
		/// </summary>
		private uint _pingTime;

		private bool _usePingOverride;

		/// <summary>
		/// Handle being built inside ConnectLink. It is passed by ref to CreateLink and cleared
		/// once activation succeeds.
		/// </summary>
		private IntPtr _newLinkHandle;

		/// <summary>
		/// Only sets up the supervisor handler, the callbacks and the trace handler. No native call
		/// happens until ConnectLink.
		/// </summary>
		protected XnpClientHandlerBase(string clientName)
		{
			_useInfiniteTimeoutOnRequest = false;
			_name = clientName;
			_supHandler = new SupervisorHandler(this);
			_xnpEventCallback = new XnpClientApi.XnpEventCallback(XnpEventCallback);
			_xnpConnectCallback = new XnpClientApi.XnpConnectCallback(XnpConnectCallback);
			_traceHandler = new XnpClientTraceHandler(this);
		}

		/// <summary>
		/// Subclass hook run inside Locker after the base connect succeeds. Its result becomes the
		/// result of Connect.
		/// </summary>
		protected abstract IRequestInfo OnConnect();

		/// <summary>
		/// Subclass hook run by AutoReconnect after ReconnectInternal succeeds. A Timeout result
		/// makes the loop try again.
		/// </summary>
		protected abstract IRequestInfo OnReconnect();

		public virtual string Name => _name;

		public virtual ushort Address => _address;

		public virtual bool IsConnected => _connected;

		/// <summary>
		/// The setter raises ConnectionEvent only when the value actually changes, so repeated
		/// TryGetConnectionState calls with the same outcome stay silent.
		/// </summary>
		public virtual XnpConnectionState ConnectionState
		{
			get
			{
				return _connectionState;
			}
			private set
			{
				if (_connectionState != value)
				{
					_connectionState = value;
					OnConnectionStateChanged();
				}
			}
		}

		public virtual IXnpSupervisorDeviceHandler SupervisorHandler => _supHandler;

		public virtual ushort TimeoutOffset
		{
			get
			{
				return _timeoutOffset;
			}
			private set
			{
				_timeoutOffset = value;
			}
		}

		public virtual IRequestInfo RegisterClientToSupervisor(out RegisterClientToSupervisor2_Response resRegister2)
		{
			return RegisterClientToSupervisor(0u, out resRegister2);
		}

		/// <summary>
		/// Tries RegisterClientToSupervisor2 first and falls back to the older request only when
		/// that fails. The serial comes from the old response when the fallback ran, otherwise from
		/// the v2 response. For example, if v2 fails and v1 succeeds, the v1 response is non-null
		/// and supplies SupervisorSerial. ThrowIfCanceled lets CancelConnect abort between the
		/// steps.
		/// </summary>
		public virtual IRequestInfo RegisterClientToSupervisor(uint flags, out RegisterClientToSupervisor2_Response resRegister2)
		{
			RegisterClientToSupervisor_Response registerClientToSupervisor_Response = null;
			RegisterClientToSupervisor2_Request registerClientToSupervisor2_Request = new RegisterClientToSupervisor2_Request((TU32)flags, (TU32)0u, (TStringA)Name);
			IRequestInfo requestInfo = ((IXnpDeviceHandler)SupervisorHandler).SendRequest<RegisterClientToSupervisor2_Response>(registerClientToSupervisor2_Request, out resRegister2);
			ThrowIfCanceled();
			if (!requestInfo.IsOk)
			{
				RegisterClientToSupervisor_Request registerClientToSupervisor_Request = new RegisterClientToSupervisor_Request((TStringA)Name);
				requestInfo = ((IXnpDeviceHandler)SupervisorHandler).SendRequest<RegisterClientToSupervisor_Response>(registerClientToSupervisor_Request, out registerClientToSupervisor_Response);
			}
			if (requestInfo.IsOk)
			{
				_registered = true;
				if (registerClientToSupervisor_Response != null)
				{
					_supHandler.SetSerialNumber((uint)registerClientToSupervisor_Response.SupervisorSerial);
				}
				else if (resRegister2 != null)
				{
					_supHandler.SetSerialNumber((uint)resRegister2.SupervisorInstance.Serial);
				}
			}
			ThrowIfCanceled();
			return requestInfo;
		}

		/// <summary>
		/// Uses a callback that always returns 0 as the unlock code.
		/// </summary>
		public virtual IRequestInfo UnlockInstrument(InstrumentAccessLevel accessLevel)
		{
			return UnlockInstrument(accessLevel, delegate
			{
				return 0u;
			});
		}

		/// <summary>
		/// Stores the level in AccessLevel, where ConnectTestConnection also writes it, and then
		/// asks the supervisor to unlock.
		/// </summary>
		public virtual IRequestInfo UnlockInstrument(InstrumentAccessLevel accessLevel, AccessLevelCallback accessLevelCallback)
		{
			AccessLevel = accessLevel;
			return UnlockInstrumentInternal(accessLevelCallback);
		}

		/// <summary>
		/// Locked is rejected with an error. When fetching the lock code fails, the unlock is still
		/// sent with code 0, so the supervisor's answer decides the result.
		/// </summary>
		private IRequestInfo UnlockInstrumentInternal(AccessLevelCallback accessLevelCallback)
		{
			if (AccessLevel != InstrumentAccessLevel.Locked)
			{
				IRequestInfo requestInfo = SupervisorHandler.GetUnlockAccessCode(AccessLevel, out var lockCode);
				uint unlockCode;
				if (requestInfo.IsOk)
				{
					unlockCode = accessLevelCallback(AccessLevel, lockCode);
				}
				else
				{
					unlockCode = 0u;
				}
				return SupervisorHandler.UnlockAccessLevel(AccessLevel, unlockCode);
			}
			return new RequestInfo(RequestStatus.Error, new GenericError(0, "Attempting to unlock instrument with access level = Locked."));
		}

		protected virtual uint LockCodeToUnlockCode(uint lockCode)
		{
			return 0u;
		}

		/// <summary>
		/// Runs ConnectInternal in reconnect mode with an access callback that returns 0 and with
		/// no PIN/PUK callback.
		/// </summary>
		private IRequestInfo ReconnectInternal(bool reconnect)
		{
			return ConnectInternal(reconnect, delegate
			{
				return 0u;
			}, null);
		}

		[Obsolete("Method is deprecated, please use connect methods with PinPukCallback instead.")]
		public virtual IRequestInfo Connect(XnpLinkInfo linkInfo)
		{
			return Connect(linkInfo, (PinPukCallback)null);
		}

		public virtual IRequestInfo Connect(XnpLinkInfo linkInfo, PinPukCallback pinPukCallback)
		{
			return Connect(linkInfo, delegate
			{
				return 0u;
			}, pinPukCallback);
		}

		/// <summary>
		/// Fails at once if Connect was already called and not undone by Disconnect. Link setup,
		/// connect and OnConnect run under Locker. Cancellation maps to Canceled and any other
		/// exception to InterfaceErrors. Any non-Ok result ends in Disconnect, which clears
		/// _connectCalled so Connect may be called again.
		/// </summary>
		public IRequestInfo Connect(XnpLinkInfo linkInfo, AccessLevelCallback accessLevelCallback, PinPukCallback pinPukCallback)
		{
			IRequestInfo requestInfo = null;
			if (_connectCalled)
			{
				return new RequestInfo(RequestStatus.Error, new GenericError(1, "Connect already called."));
			}
			_connectCalled = true;
			_connectCanceled = false;
			_connectRunning = true;
			try
			{
				lock (Locker)
				{
					ConnectLink(linkInfo);
					ThrowIfCanceled();
					requestInfo = ConnectInternal(false, accessLevelCallback, pinPukCallback);
					if (requestInfo.IsOk)
					{
						requestInfo = OnConnect();
					}
				}
				// _connected is set only after OnConnect succeeds, so TryGetConnectionState
				// reports Connected only for a complete connect.
				if (requestInfo.IsOk)
				{
					_connected = true;
				}
			}
			catch (ConnectionCanceledException)
			{
				requestInfo = new RequestInfo(RequestStatus.Canceled);
			}
			catch (Exception ex)
			{
				requestInfo = new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, ex.Message));
			}
			finally
			{
				_connectRunning = false;
			}
			if (requestInfo.IsOk)
			{
				TryGetConnectionState();
			}
			else
			{
				Disconnect();
			}
			return requestInfo;
		}

		/// <summary>
		/// Only raises a flag; the running Connect or AutoReconnect stops at its next
		/// ThrowIfCanceled. A second call returns Error until the next Connect resets the flag.
		/// </summary>
		public virtual IRequestInfo CancelConnect()
		{
			if (!_connectCanceled)
			{
				_connectCanceled = true;
				return new RequestInfo(RequestStatus.Ok);
			}
			return new RequestInfo(RequestStatus.Error);
		}

		protected void ThrowIfCanceled()
		{
			if (_connectCanceled)
			{
				throw new ConnectionCanceledException();
			}
		}

		/// <summary>
		/// Does nothing when Connect has not been called. It cancels a running connect, unregisters
		/// if needed, deletes the supervisor connection (errors go to the console) and closes the
		/// link. With both flags cleared, TryGetConnectionState ends in Disconnected.
		/// </summary>
		public virtual IRequestInfo Disconnect()
		{
			if (_connectCalled)
			{
				_connectCalled = false;
				_connected = false;
				if (_connectRunning)
				{
					CancelConnect();
				}
				if (_linkConnected)
				{
					if (_registered)
					{
						UnregisterClientFromSupervisor_Request request = new UnregisterClientFromSupervisor_Request();
						((IXnpDeviceHandler)SupervisorHandler).SendRequest<UnregisterClientFromSupervisor_Response>(request, out UnregisterClientFromSupervisor_Response _);
						_registered = false;
					}
					try
					{
						DisconnectSupervisor(SupervisorHandler.Address);
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex.Message);
					}
				}
				// Cleared again outside the link check, because the link may already be down with
				// the flag still set.
				_registered = false;
				DisconnectLink();
				TryGetConnectionState();
			}
			return new RequestInfo(RequestStatus.Ok);
		}

		public event XnpConnectionEventHandler ConnectionEvent;

		public event XnpDeviceEventHandler DeviceEvent;

		/// <summary>
		/// Checks run in this order: link connected, then registration (registration requests are
		/// exempt and are sent with requiresRegistration 0), then the request type. The request is
		/// then framed, sent under Locker, and the reply is parsed into responseData or an error.
		/// </summary>
		public virtual IRequestInfo SendRequest(IRequestData requestData, int handle, uint deviceAddress, out IResponseData responseData)
		{
			responseData = null;
			bool requiresRegistration = true;
			if (!_linkConnected)
			{
				return new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, $"Can not send {requestData}, link is not connected."));
			}
			if (requestData is RegisterClientToSupervisor_Request || requestData is RegisterClientToSupervisor2_Request)
			{
				requiresRegistration = false;
			}
			else if (!_registered)
			{
				return new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, $"Can not send {requestData}, client is not registered to the supervisor!"));
			}
			DeviceFuncBase deviceFuncBase = requestData as DeviceFuncBase;
			if (deviceFuncBase == null)
			{
				throw new Exception("SendRequest: Invalid request object.");
			}
			// Timeout choice: infinite mode wins, then a nonzero DefaultTimeOut on the request,
			// then DefaultRequestTimeout.
			TU16 timeout = (TU16)DefaultRequestTimeout;
			if (_useInfiniteTimeoutOnRequest)
			{
				timeout = (TU16)ushort.MaxValue;
			}
			else if (requestData is DeviceMethodBase && ((DeviceMethodBase)requestData).DefaultTimeOut != 0)
			{
				timeout = ((DeviceMethodBase)requestData).DefaultTimeOut;
			}
			// Saturating add. Timeout 2 with offset 10 gives 12. Timeout 65530 with offset 10
			// exceeds 65525, so the result is 65535.
			timeout = (((ushort)timeout <= ushort.MaxValue - TimeoutOffset) ? (TU16)(ushort)((ushort)timeout + TimeoutOffset) : (TU16)ushort.MaxValue);
			FiHeader fiHeader = CreateFiHeader(deviceFuncBase.Func_InterfaceId, deviceFuncBase.Func_Id, timeout, handle);
			FiHeader responseHeader = new FiHeader();
			// The frame is the FiHeader followed by the function payload, written in that order.
			ICalrivoTypeSerialize[] items = new ICalrivoTypeSerialize[2] { fiHeader, deviceFuncBase };
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(memoryStream))
				{
					foreach (ICalrivoTypeSerialize item in items)
					{
						if (item != null)
						{
							item.ToBinaryStream(writer);
						}
					}
					byte[] requestBuffer = memoryStream.ToArray();
					// Fixed 65535-byte receive buffer; the native call reports the used size in
					// length.
					byte[] responseBuffer = new byte[65535];
					int length;
					XnpClientResult xnpClientResult;
					// Tracing and the native call share the lock so that trace entries line up
					// with the call they describe.
					lock (Locker)
					{
						_traceHandler.HandleRequestSend(deviceAddress, fiHeader, deviceFuncBase, requestBuffer.Length, requestBuffer);
						xnpClientResult = (XnpClientResult)XnpClientApi.CallXnpSendRequest(LinkHandle, deviceAddress, requestBuffer.Length, requestBuffer, out length, responseBuffer, requiresRegistration ? 1 : 0);
						_traceHandler.HandleResponseReceive(deviceAddress, length, responseBuffer);
					}
					if (length > 0)
					{
						using (MemoryStream input = new MemoryStream(responseBuffer))
						{
							using (BinaryReader binaryReader = new BinaryReader(input))
							{
								responseHeader.ParseBinaryStream(binaryReader, 1);
								// The success path needs both an Ok header status and an Ok native
								// result; anything else falls through to error parsing.
								if (responseHeader.RequestStatus == RequestStatus.Ok && xnpClientResult == XnpClientResult.Ok)
								{
									DeviceFuncBase responseFunc = ParseResponse(responseHeader, binaryReader);
									// A null here means the header's message could not be matched,
									// so the error lists the loaded protocol assembly names.
									if (responseFunc == null)
									{
										string assemblyNames = string.Empty;
										foreach (Assembly loadedAssembly in LoadedAssemblies)
										{
											if (assemblyNames.Length > 0)
											{
												assemblyNames += ", ";
											}
											assemblyNames += loadedAssembly.GetName().Name;
										}
										return new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, $"Parse error while parsing response, could not find message [{responseHeader.InterfaceId}:{responseHeader.MessageId}] in the loaded protocol assemblies <{assemblyNames}>"));
									}
									// The parse must consume exactly length bytes; leftover or
									// overrun bytes are reported as a parse error.
									if (binaryReader.BaseStream.Position == length)
									{
										if (responseFunc is IResponseData)
										{
											responseData = responseFunc as IResponseData;
											return new RequestInfo(responseHeader);
										}
										return new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, $"Parse error while parsing response, funcData is not a IResponseData, func data is a {responseFunc.Func_Name}, header is {responseHeader.Dump()}"));
									}
									return new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, $"Parse error while parsing response, stream position ({binaryReader.BaseStream.Position}) differs from response length ({length}) after parse."));
								}
								// Error path: skip any DataOffset bytes after the header, then
								// parse a GenericError from whatever bytes remain.
								GenericError genericError = new GenericError();
								if ((byte)responseHeader.DataOffset > 0)
								{
									binaryReader.BaseStream.Position += (byte)responseHeader.DataOffset;
								}
								if (length > binaryReader.BaseStream.Position)
								{
									genericError.ParseBinaryStream(binaryReader, 1);
									if (binaryReader.BaseStream.Position != length)
									{
										return new RequestInfo(responseHeader.RequestStatus, new GenericError(0, $"Parse error while parsing error response, stream position ({binaryReader.BaseStream.Position}) differs from response length ({length}) after parse."), (byte)responseHeader.CommandHandle);
									}
									return new RequestInfo(responseHeader.RequestStatus, genericError, (byte)responseHeader.CommandHandle);
								}
								// No error body: a failed native result becomes GeneralFailure
								// carrying its code, otherwise a plain Error.
								if (xnpClientResult != XnpClientResult.Ok)
								{
									return new RequestInfo(RequestStatus.GeneralFailure, new GenericError((byte)xnpClientResult, $"Parse of response failed, error response is missing. Return code: {xnpClientResult} {XnpClientApi.ParseXnpClientResult(xnpClientResult)}"), (byte)responseHeader.CommandHandle);
								}
								return new RequestInfo(RequestStatus.Error, new GenericError(0, "Parse failed, error response is missing."), (byte)responseHeader.CommandHandle);
							}
						}
					}
					// Reached only when no response bytes came back at all.
					return new RequestInfo(RequestStatus.GeneralFailure, new GenericError((byte)xnpClientResult, $"XnpClientApi.XnpSendRequest call failed. Code: {xnpClientResult} {XnpClientApi.ParseXnpClientResult(xnpClientResult)}"), (byte)responseHeader.CommandHandle);
				}
			}
		}

		public virtual IRequestInfo SendEvent(IEventData eventData, int handle, uint deviceAddress)
		{
			return SendEvent(eventData, handle, deviceAddress, FiMessageType.ClientEvent);
		}

		/// <summary>
		/// Unlike SendRequest, this does not check registration. Only DeviceEvent and ClientEvent
		/// headers are supported. The result starts as Ok built from the header and is replaced
		/// only when the native send fails.
		/// </summary>
		private IRequestInfo SendEvent(IEventData eventData, int handle, uint deviceAddress, FiMessageType messageType)
		{
			if (!_linkConnected)
			{
				return new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, $"Can not send {eventData}, link is not connected."));
			}
			DeviceFuncBase deviceFuncBase = eventData as DeviceFuncBase;
			TU16 timeout = (TU16)DefaultEventTimeout;
			if (_useInfiniteTimeoutOnRequest)
			{
				timeout = (TU16)ushort.MaxValue;
			}
			else if (eventData is DeviceMethodBase && ((DeviceMethodBase)eventData).DefaultTimeOut != 0)
			{
				timeout = ((DeviceMethodBase)eventData).DefaultTimeOut;
			}
			// Same saturating add as in SendRequest, with DefaultEventTimeout as the base.
			timeout = (((ushort)timeout <= ushort.MaxValue - TimeoutOffset) ? (TU16)(ushort)((ushort)timeout + TimeoutOffset) : (TU16)ushort.MaxValue);
			if (deviceFuncBase == null)
			{
				throw new Exception("XnpSendEvent: Invalid client event object.");
			}
			FiHeader fiHeader;
			if (messageType == FiMessageType.DeviceEvent)
			{
				fiHeader = CreateDeviceEventFiHeader(deviceFuncBase.Func_InterfaceId, deviceFuncBase.Func_Id, handle, (ushort)timeout);
			}
			else
			{
				if (messageType != FiMessageType.ClientEvent)
				{
					throw new Exception("XnpSendEvent: Unsupported message type.");
				}
				fiHeader = CreateClientEventFiHeader(deviceFuncBase.Func_InterfaceId, deviceFuncBase.Func_Id, handle, (ushort)timeout);
			}
			IRequestInfo requestInfo = new RequestInfo(fiHeader);
			ICalrivoTypeSerialize[] items = new ICalrivoTypeSerialize[2] { fiHeader, deviceFuncBase };
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(memoryStream))
				{
					foreach (ICalrivoTypeSerialize item in items)
					{
						if (item != null)
						{
							item.ToBinaryStream(writer);
						}
					}
					byte[] eventBuffer = memoryStream.ToArray();
					XnpClientResult xnpClientResult;
					lock (Locker)
					{
						_traceHandler.HandleClientEventSend(deviceAddress, fiHeader, deviceFuncBase, eventBuffer.Length, eventBuffer);
						xnpClientResult = (XnpClientResult)XnpClientApi.CallXnpSendEvent(LinkHandle, deviceAddress, eventBuffer.Length, eventBuffer, 1);
					}
					if (xnpClientResult != XnpClientResult.Ok)
					{
						requestInfo = new RequestInfo(RequestStatus.GeneralFailure, new GenericError((byte)xnpClientResult, $"XnpClientApi.XnpSendEvent call failed: {xnpClientResult} {XnpClientApi.ParseXnpClientResult(xnpClientResult)}"));
					}
				}
			}
			return requestInfo;
		}

		/// <summary>
		/// Native failures arrive as exceptions from SetupXnpConnection and are turned into
		/// InterfaceErrors results.
		/// </summary>
		public virtual IRequestInfo SetupConnectionToDevice(uint deviceAddress)
		{
			try
			{
				SetupXnpConnection(deviceAddress);
			}
			catch (Exception ex)
			{
				return new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, ex.Message));
			}
			return new RequestInfo();
		}

		/// <summary>
		/// Deletes the native connection to the given device address and reports exceptions as
		/// InterfaceErrors.
		/// </summary>
		public virtual IRequestInfo RemoveConnectionToDevice(uint deviceAddress)
		{
			try
			{
				DisconnectSupervisor(deviceAddress);
			}
			catch (Exception ex)
			{
				return new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, ex.Message));
			}
			return new RequestInfo();
		}

		public virtual IntPtr LinkHandle
		{
			get
			{
				return _linkHandle;
			}
			private set
			{
				_linkHandle = value;
			}
		}

		public virtual bool UseInfiniteTimeoutOnRequest
		{
			get
			{
				return _useInfiniteTimeoutOnRequest;
			}
			set
			{
				_useInfiniteTimeoutOnRequest = value;
			}
		}

		/// <summary>
		/// Stores both delegates in fields before handing them to the native layer so they stay
		/// referenced.
		/// </summary>
		public virtual void SetRawCallbacks(XnpClientApi.XnpRawReceiveCallback rawReceiveCallback, XnpClientApi.XnpRawSendCallback rawSendCallback)
		{
			_xnpRawReceiveCallback = rawReceiveCallback;
			_xnpRawSendCallback = rawSendCallback;
			XnpClientApi.CallSetRawCallbacks(LinkHandle, _xnpRawReceiveCallback, _xnpRawSendCallback);
		}

		public bool AppendClientTrafficTrace
		{
			get
			{
				return _traceHandler.AppendClientTrafficTrace;
			}
			set
			{
				_traceHandler.AppendClientTrafficTrace = value;
			}
		}

		public virtual string ClientTrafficTraceFile
		{
			get
			{
				return _traceHandler.ClientTrafficTraceFile;
			}
			set
			{
				_traceHandler.ClientTrafficTraceFile = value;
			}
		}

		public bool AppendClientTrace
		{
			get
			{
				return _traceHandler.AppendClientTrace;
			}
			set
			{
				_traceHandler.AppendClientTrace = value;
			}
		}

		public string ClientTraceFile
		{
			get
			{
				return _traceHandler.ClientTraceFile;
			}
			set
			{
				_traceHandler.ClientTraceFile = value;
			}
		}

		/// <summary>
		/// Sends with a DeviceEvent header instead of the ClientEvent header used by SendEvent.
		/// </summary>
		public virtual IRequestInfo SendDeviceEvent(IEventData eventData, int handle, uint toAddress)
		{
			return SendEvent(eventData, handle, toAddress, FiMessageType.DeviceEvent);
		}

		public virtual uint PingTime
		{
			get
			{
				return _pingTime;
			}
			set
			{
				_pingTime = value;
			}
		}

		public virtual bool UsePingOverride
		{
			get
			{
				return _usePingOverride;
			}
			set
			{
				_usePingOverride = value;
			}
		}

		public void SetTrafficCallback(XnpTrafficCallback cb)
		{
			_traceHandler.SetTrafficCallback(cb);
		}

		public void SetIsTraceActiveCallback(XnpClientApi.XnpClientIsTraceActiveCallback cb)
		{
			_traceHandler.SetIsTraceActiveCallback(cb);
		}

		public void SetTraceEventCallback(XnpClientApi.XnpClientTraceEventCallback cb)
		{
			_traceHandler.SetTraceEventCallback(cb);
		}

		public virtual void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only closes the link; it does not unregister from the supervisor. The finalizer runs the
		/// same path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				DisconnectLink();
			}
			_disposed = true;
		}

		~XnpClientHandlerBase()
		{
			Dispose(disposing: false);
		}

		/// <summary>
		/// Connected if the full connect succeeded, LinkDown if a connection is still wanted,
		/// otherwise Disconnected.
		/// </summary>
		private void TryGetConnectionState()
		{
			if (IsConnected)
			{
				ConnectionState = XnpConnectionState.Connected;
			}
			else if (_connectCalled)
			{
				ConnectionState = XnpConnectionState.LinkDown;
			}
			else
			{
				ConnectionState = XnpConnectionState.Disconnected;
			}
		}

		/// <summary>
		/// Runs on native event delivery. A header that fails to parse, a body that fails to parse
		/// and a non-Ok header all become an ErrorEvent broadcast with the header. In the Ok path
		/// the try also covers the DeviceEvent handlers, so an exception from a subscriber is
		/// rebroadcast as a ProtocolError event.
		/// </summary>
		private void XnpEventCallback(uint deviceAddress, int length, byte[] buffer)
		{
			BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));
			FiHeader fiHeader = new FiHeader();
			try
			{
				fiHeader.ParseBinaryStream(binaryReader, 1);
			}
			catch (Exception ex)
			{
				fiHeader.RequestStatus = RequestStatus.ProtocolError;
				BroadcastEvent(deviceAddress, fiHeader, new ErrorEvent(fiHeader, new GenericError(0, ex.Message)), length, buffer);
				return;
			}
			if (fiHeader.RequestStatus == RequestStatus.Ok)
			{
				try
				{
					BroadcastEvent(deviceAddress, fiHeader, ParseResponse(fiHeader, binaryReader), length, buffer);
				}
				catch (Exception ex)
				{
					fiHeader.RequestStatus = RequestStatus.ProtocolError;
					BroadcastEvent(deviceAddress, fiHeader, new ErrorEvent(fiHeader, new GenericError(0, ex.Message)), length, buffer);
				}
				return;
			}
			// Error event layout matches SendRequest: skip DataOffset, then a GenericError that
			// must end exactly at length.
			GenericError genericError = new GenericError();
			if ((byte)fiHeader.DataOffset > 0)
			{
				binaryReader.BaseStream.Position += (byte)fiHeader.DataOffset;
			}
			ErrorEvent funcData;
			if (length > binaryReader.BaseStream.Position)
			{
				try
				{
					try
					{
						genericError.ParseBinaryStream(binaryReader, 1);
					}
					catch (Exception ex)
					{
						fiHeader.RequestStatus = RequestStatus.ProtocolError;
						BroadcastEvent(deviceAddress, fiHeader, new ErrorEvent(fiHeader, new GenericError(0, ex.Message)), length, buffer);
						return;
					}
					if (binaryReader.BaseStream.Position == length)
					{
						funcData = new ErrorEvent(fiHeader, genericError);
					}
					else
					{
						funcData = new ErrorEvent(fiHeader, new GenericError(0, $"Parse error while parsing error event, stream position ({binaryReader.BaseStream.Position}) differs from event length ({length}) after parse."));
					}
				}
				catch (Exception ex)
				{
					funcData = new ErrorEvent(fiHeader, new GenericError(0, ex.Message));
				}
			}
			else
			{
				funcData = new ErrorEvent(fiHeader, new GenericError(0, "Parse failed, error response is missing."));
			}
			BroadcastEvent(deviceAddress, fiHeader, funcData, length, buffer);
		}

		/// <summary>
		/// Tracing happens only when there is a subscriber, so events nobody listens to are not
		/// traced.
		/// </summary>
		private void BroadcastEvent(uint deviceAddress, FiHeader fiHeader, DeviceFuncBase funcData, int eventBufferLength, byte[] eventBuffer)
		{
			if (DeviceEvent != null)
			{
				_traceHandler.HandleServerEventReceive(deviceAddress, fiHeader, funcData, eventBufferLength, eventBuffer);
				DeviceEvent(deviceAddress, fiHeader, funcData);
			}
		}

		/// <summary>
		/// Status 0 clears all link, registration and connect flags; the state is updated only if a
		/// connection is still wanted. Any other status outside a running Connect marks the link up
		/// and queues AutoReconnect on the thread pool.
		/// </summary>
		private void XnpConnectCallback(uint connectionStatus)
		{
			if (connectionStatus == 0)
			{
				_linkConnected = false;
				_registered = false;
				_connected = false;
				if (_connectCalled)
				{
					TryGetConnectionState();
				}
			}
			else if (!_connectRunning)
			{
				_linkConnected = true;
				ThreadPool.QueueUserWorkItem(AutoReconnectWorkItem);
			}
		}

		/// <summary>
		/// Exits early if already connected or after Disconnect. Inside Locker it retries reconnect
		/// plus OnReconnect while the result is Timeout and the link is still up and wanted.
		/// Afterwards success sets Connected; a dropped link leaves LinkDown for the next link-up
		/// callback; any other failure calls Disconnect.
		/// </summary>
		private void AutoReconnect()
		{
			IRequestInfo requestInfo;
			try
			{
				lock (Locker)
				{
					if (_connected || !_connectCalled)
					{
						return;
					}
					do
					{
						requestInfo = ReconnectInternal(true);
						ThrowIfCanceled();
						if (requestInfo.IsOk)
						{
							requestInfo = OnReconnect();
						}
						ThrowIfCanceled();
					}
					while (requestInfo.Status == RequestStatus.Timeout && _linkConnected && _connectCalled);
				}
			}
			catch (ConnectionCanceledException)
			{
				requestInfo = new RequestInfo(RequestStatus.Canceled);
			}
			catch (Exception ex)
			{
				requestInfo = new RequestInfo(RequestStatus.InterfaceErrors, new GenericError(1, ex.Message));
			}
			if (_connectCalled)
			{
				if (requestInfo.IsOk || !_linkConnected)
				{
					if (requestInfo.IsOk)
					{
						_connected = true;
					}
					TryGetConnectionState();
					return;
				}
				Disconnect();
			}
		}

		private void AutoReconnectWorkItem(object state)
		{
			AutoReconnect();
		}

		protected virtual void OnConnectionStateChanged()
		{
			if (ConnectionEvent != null)
			{
				ConnectionEvent(this, new XnpConnectionInfo(_connectionState));
			}
		}

		/// <summary>
		/// DataOffset is skipped only if the new position stays inside the stream, and the body is
		/// parsed only if bytes remain. An empty body therefore returns the object without parsing
		/// it.
		/// </summary>
		private static DeviceFuncBase ParseResponse(FiHeader fiHeader, BinaryReader reader)
		{
			lock (reader)
			{
				DeviceFuncBase deviceFuncBase = fiHeader.GetDeviceFuncBase();
				if ((byte)fiHeader.DataOffset > 0)
				{
					long dataPosition = reader.BaseStream.Position + (byte)fiHeader.DataOffset;
					if (dataPosition < reader.BaseStream.Length)
					{
						reader.BaseStream.Position = dataPosition;
					}
				}
				if (reader.BaseStream.Position != reader.BaseStream.Length)
				{
					deviceFuncBase.ParseBinaryStream(reader, 1);
				}
				return deviceFuncBase;
			}
		}

		/// <summary>
		/// Request header: DeviceRequest type, Ok status, and 0 in the last field. The handle is
		/// cast to TU8.
		/// </summary>
		private static FiHeader CreateFiHeader(byte interfaceId, byte messageId, TU16 timeout, int handle)
		{
			return new FiHeader((TU8)interfaceId, FiMessageType.DeviceRequest, (TU8)messageId, timeout, (TU8)handle, RequestStatus.Ok, (TU8)0);
		}

		private static FiHeader CreateClientEventFiHeader(byte interfaceId, byte functionId, int handle, ushort timeOut)
		{
			return new FiHeader((TU8)interfaceId, FiMessageType.ClientEvent, (TU8)functionId, (TU16)timeOut, (TU8)handle, RequestStatus.Ok, (TU8)0);
		}

		private static FiHeader CreateDeviceEventFiHeader(byte interfaceId, byte functionId, int handle, ushort timeOut)
		{
			return new FiHeader((TU8)interfaceId, FiMessageType.DeviceEvent, (TU8)functionId, (TU16)timeOut, (TU8)handle, RequestStatus.Ok, (TU8)0);
		}

		/// <summary>
		/// Any existing link is dropped first. CreateLink then builds a link with the stored
		/// callbacks and a ping of 9000 unless overridden. Traces are started, and ActivateLink
		/// yields the client address, where 0 is rejected. Every failure throws, and Connect turns
		/// the exception into an InterfaceErrors result. The timeout offset and _linkConnected are
		/// set only at the end.
		/// </summary>
		public virtual void ConnectLink(XnpLinkInfo connectionInfo)
		{
			_newLinkHandle = LinkHandle;
			uint clientAddress = _address;
			if (_linkConnected)
			{
				DisconnectLink();
			}
			uint pingTime = 9000u;
			if (UsePingOverride)
			{
				pingTime = PingTime;
			}
			int result = connectionInfo.CreateLink(_xnpEventCallback, _xnpConnectCallback, ref _newLinkHandle, pingTime);
			if (result != 0)
			{
				throw new Exception($"XnpClientApi.XnpCreateLink call failed: {XnpClientApi.ParseXnpClientResult(result)}");
			}
			LinkHandle = _newLinkHandle;
			_traceHandler.InitClientTrafficTrace();
			_traceHandler.InitClientTrace(LinkHandle);
			result = XnpClientApi.CallXnpActivateLink(_newLinkHandle, connectionInfo.ConnectionTimeoutMs, ref clientAddress);
			if (result != 0)
			{
				throw new Exception($"XnpClientApi.XnpActivateLink call failed: {XnpClientApi.ParseXnpClientResult(result)}");
			}
			if (clientAddress == 0)
			{
				LinkHandle = IntPtr.Zero;
				throw new Exception($"XnpClientApi.XnpActivateLink call returned client address: {clientAddress}");
			}
			LinkHandle = _newLinkHandle;
			_newLinkHandle = IntPtr.Zero;
			_address = (ushort)clientAddress;
			TimeoutOffset = connectionInfo.TimeoutOffset;
			_linkConnected = true;
		}

		/// <summary>
		/// After the native switch, polls every 200 ms until the connect callback and reconnect
		/// report Connected. For example, a ConnectionTimeoutMs of 1000 allows about five polls
		/// before NotConnected is returned.
		/// </summary>
		public virtual XnpClientResult SwitchLinkTo(XnpLinkInfo newConnectionInfo)
		{
			uint pingTime = 9000u;
			if (UsePingOverride)
			{
				pingTime = PingTime;
			}
			XnpClientResult result = (XnpClientResult)newConnectionInfo.SwitchTo(LinkHandle, newConnectionInfo.ConnectionTimeoutMs, pingTime);
			if (result != XnpClientResult.Ok)
			{
				return result;
			}
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Reset();
			stopwatch.Start();
			while (ConnectionState != XnpConnectionState.Connected && stopwatch.ElapsedMilliseconds < newConnectionInfo.ConnectionTimeoutMs)
			{
				Thread.Sleep(200);
			}
			if (ConnectionState != XnpConnectionState.Connected)
			{
				return XnpClientResult.NotConnected;
			}
			return XnpClientResult.Ok;
		}

		/// <summary>
		/// Traces are stopped before the native disconnect, and a native failure is only logged.
		/// The handle and address are reset regardless, and _linkConnected is cleared even when
		/// there was no handle.
		/// </summary>
		public virtual void DisconnectLink()
		{
			if (LinkHandle != IntPtr.Zero)
			{
				_traceHandler.DisableClientTrace();
				_traceHandler.DisableClientTrafficTrace();
				int result = XnpClientApi.CallXnpDisconnectLink(LinkHandle);
				if (result != 0)
				{
					Console.WriteLine("XnpClientApi.XnpDisconnectLink failed! res = " + result.ToString(CultureInfo.InvariantCulture));
				}
				LinkHandle = IntPtr.Zero;
				_address = 0;
			}
			_linkConnected = false;
		}

		/// <summary>
		/// Passes null as the third argument to the native setup and throws on any nonzero result.
		/// </summary>
		public virtual void SetupXnpConnection(uint deviceAddress)
		{
			int result = XnpClientApi.CallXnpSetupConnection(LinkHandle, deviceAddress, null);
			if (result != 0)
			{
				throw new Exception($"XnpClientApi.CallXnpSetupConnection call failed: {XnpClientApi.ParseXnpClientResult(result)}");
			}
		}

		/// <summary>
		/// Sets AccessLevel before connecting, so the connect uses that level without a separate
		/// UnlockInstrument call.
		/// </summary>
		public virtual IRequestInfo ConnectTestConnection(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, AccessLevelCallback accessLevelCallback, PinPukCallback pinPukCallback)
		{
			AccessLevel = accessLevel;
			return Connect(linkInfo, accessLevelCallback, pinPukCallback);
		}

		/// <summary>
		/// Throws on any nonzero native result. Disconnect catches this and logs it;
		/// RemoveConnectionToDevice turns it into a result.
		/// </summary>
		private void DisconnectSupervisor(uint deviceAddress)
		{
			int result = XnpClientApi.CallXnpDeleteConnection(LinkHandle, deviceAddress);
			if (result != 0)
			{
				throw new Exception($"XnpClientApi.XnpDeleteConnection call failed: {XnpClientApi.ParseXnpClientResult(result)}");
			}
		}

		public virtual ProtocolVersion GetLinkProtocol()
		{
			XnpClientApi.CallXnpGetServerProtocolInfo(LinkHandle, out var protocol_version, out var protocol_revision);
			return new ProtocolVersion(protocol_version, protocol_revision);
		}

		public virtual List<string> AdditionalAssemblyPaths => DeviceSetupHelper.AdditionalAssemblyPaths;

		public virtual List<string> AdditionalAssemblySearchPatterns => DeviceSetupHelper.AdditionalAssemblySearchPatterns;

		/// <summary>
		/// Returns a copy made by ToList, so callers can change the list without affecting
		/// DeviceSetupHelper.
		/// </summary>
		public virtual List<Assembly> LoadedAssemblies => DeviceSetupHelper.LoadedAssemblies.ToList();

		public virtual void ReloadAssemblies()
		{
			DeviceSetupHelper.Reload();
		}

		/// <summary>
		/// Converts each path to a DirectoryInfo and collects matching protocol assemblies without
		/// loading them, passing no version-tag filter.
		/// </summary>
		public virtual List<Assembly> FindProtocolAssemblies(List<string> paths, string searchPattern)
		{
			List<Assembly> assemblies = new List<Assembly>();
			DeviceSetupHelper.GetProtocolAssemblies(paths.Select((string path) => new DirectoryInfo(path)).ToArray(), ref assemblies, searchPattern, null);
			return assemblies;
		}

		public void LoadAssembly(Assembly assembly)
		{
			DeviceSetupHelper.Load(assembly);
		}

		public virtual bool LoadProtocol(string versionTag, int versionNumber)
		{
			return LoadProtocolAssembly(versionTag, versionNumber);
		}

		/// <summary>
		/// Clears the extra search patterns and reloads, then finds Brimeto*.dll assemblies
		/// carrying the requested version tag. For each match it also collects assemblies for every
		/// ReferenceVersionTagAttribute. It loads the primary assemblies first and the referenced
		/// ones after them. The result is true when at least one primary assembly matched.
		/// </summary>
		public static bool LoadProtocolAssembly(string versionTag, int versionNumber)
		{
			DeviceSetupHelper.AdditionalAssemblySearchPatterns.Clear();
			DeviceSetupHelper.Reload();
			VersionTagAttribute versionTagAttribute = new VersionTagAttribute(versionTag, versionNumber);
			DirectoryInfo[] avaliblePaths = DeviceSetupHelper.GetAvaliblePaths();
			List<Assembly> assemblies = new List<Assembly>();
			List<Assembly> referencedAssemblies = new List<Assembly>();
			DeviceSetupHelper.GetProtocolAssemblies(avaliblePaths, ref assemblies, "Brimeto*.dll", new List<VersionTagAttribute> { versionTagAttribute });
			foreach (Assembly assembly in assemblies)
			{
				ReferenceVersionTagAttribute[] referenceTags = (ReferenceVersionTagAttribute[])assembly.GetCustomAttributes(typeof(ReferenceVersionTagAttribute), inherit: false);
				for (int i = 0; i < referenceTags.Length; i++)
				{
					ReferenceVersionTagAttribute referenceVersionTagAttribute = referenceTags[i];
					DeviceSetupHelper.GetProtocolAssemblies(avaliblePaths, ref referencedAssemblies, "Brimeto*.dll", new List<VersionTagAttribute>
					{
						referenceVersionTagAttribute.VersionTag
					});
				}
				DeviceSetupHelper.LoadAssembly(assembly);
			}
			foreach (Assembly referencedAssembly in referencedAssemblies)
			{
				DeviceSetupHelper.LoadAssembly(referencedAssembly);
			}
			return assemblies.Any();
		}

		/// <summary>
		/// Thrown by ThrowIfCanceled and caught by Connect and AutoReconnect, where it becomes a
		/// Canceled result.
		/// </summary>
		protected class ConnectionCanceledException : Exception
		{
			public ConnectionCanceledException()
			{
			}
		}
	}
}
