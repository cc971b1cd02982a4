/*
 * Turns FiHeader and IRequestInfo values into readable log text, and finds the DeviceFuncBase type
 * registered for a header. GetDeviceFuncBaseType chooses one of four DeviceSetupHelper tables by
 * message type and looks up a key built from the interface and message ids. GetDeviceFuncBase then
 * creates a fresh instance of that type with its parameterless constructor. ErrorCodeToString
 * reads the error code as the enum that matches the request status, and Dump and DumpError join
 * status, numeric code, enum name and message into one line.
 */
#region Imports

using System;
using Brimeto.Core.Error;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types.Devices;
using Brimeto.Xnp.Wrapper.Reflection;
using Brimeto.Xnp.XnpClient.Interop;

#endregion

namespace Brimeto.Xnp.Wrapper.Helpers
{
	/// <summary>
	/// Helper class to map XNP clients interface to xnp.net client wrapper interface
	/// </summary>
	static class XnpExtensions
	{
        #region Public Static Methods

        public static string Dump(this FiHeader fiHead)
        {
            return string.Format("Status: {0}, Type: {1}, hdl: {2}, ifId: {3}, msgId: {4}, TimeOut: {5}, Off: {6}",
                fiHead.RequestStatus, fiHead.MessageType, fiHead.CommandHandle, fiHead.InterfaceId, fiHead.MessageId, fiHead.Timeout, fiHead.DataOffset);
        }

        public static DeviceFuncBase GetDeviceFuncBase(this FiHeader fiHeader)
        {
           // The type is null when the header is null, its message type has no table, or no
           // function is registered for its ids, and then nothing is created.
           Type type = fiHeader.GetDeviceFuncBaseType();

           if (type != null)
                return (DeviceFuncBase)Activator.CreateInstance(type);
           else return null;
        }

        public static Type GetDeviceFuncBaseType(this FiHeader fiHeader)
        {
            bool isFromWrapperDll = false;
            DeviceFuncBase func = null;

            if (fiHeader != null)
            {
                // Any other message type leaves isFromWrapperDll false, so the method returns
                // null.
                switch(fiHeader.MessageType)
                {
                    case FiMessageType.Request:
                        // The ids are cast to byte before GetKey widens them, so only their low 8
                        // bits form the key; interface 2 and message 5 give key 0x00020005.
                        isFromWrapperDll = DeviceSetupHelper.RequestFunctions.TryGetValue(FunctionMap.GetKey((byte)fiHeader.InterfaceId, (byte)fiHeader.MessageId), out func);
                        break;
                    case FiMessageType.Response:
                        isFromWrapperDll = DeviceSetupHelper.ResponseFunctions.TryGetValue(FunctionMap.GetKey((byte)fiHeader.InterfaceId, (byte)fiHeader.MessageId), out func);
                        break;
                    case FiMessageType.DeviceEvent:
                        isFromWrapperDll = DeviceSetupHelper.DeviceEventFunctions.TryGetValue(FunctionMap.GetKey((byte)fiHeader.InterfaceId, (byte)fiHeader.MessageId), out func);
                        break;
                    case FiMessageType.ClientEvent:
                        isFromWrapperDll = DeviceSetupHelper.ClientEventFunctions.TryGetValue(FunctionMap.GetKey((byte)fiHeader.InterfaceId, (byte)fiHeader.MessageId), out func);
                        break;
                }

                // The runtime type of the stored instance is returned, so the caller gets the
                // concrete subclass.
                if(isFromWrapperDll)
                    return func.GetType();
            }
            return null;
        }
        
        public static string ErrorCodeToString(this IRequestInfo requestInfo)
        {
            return ErrorCodeToString(requestInfo.Status, requestInfo.ErrorInfo);
        }

        public static string ErrorCodeToString(RequestStatus status, GenericError error)
        {
            if (error != null)
            {
				switch (status)
				{
					case RequestStatus.ClientSoftwareError:
						// Only the low byte of ErrorCode is read; a value with no matching enum
						// member prints as its number.
						ClientSwErrorCode clientSwErrCode = (ClientSwErrorCode)(byte)error.ErrorCode;
						return clientSwErrCode.ToString();

					case RequestStatus.CriticialExepctionError:
						CriticalExceptionErrorCode criticalErrCode = (CriticalExceptionErrorCode)(byte)error.ErrorCode;
						return criticalErrCode.ToString();

					case RequestStatus.ProtocolError:
						ProtocolErrorCode protocolErrCode = (ProtocolErrorCode)(byte)error.ErrorCode;
						return protocolErrCode.ToString();

					case RequestStatus.RuntimeError:
						RuntimeErrorCode runtimeErrCode = (RuntimeErrorCode)(byte)error.ErrorCode;
						return runtimeErrCode.ToString();

					case RequestStatus.XnpClientError:
						var clientError = (XnpClientResult)(byte)error.ErrorCode;
						return clientError.ToString();
				}
            }
            // Reached when error is null or the status has no code enum here, such as a successful
            // status.
            return string.Empty;
        }

        public static string Dump(this IRequestInfo requestInfo)
        {
            // A null request yields an empty string.
            if (requestInfo == null)
                return string.Empty;

            // A failed request gets the full error line; a successful one shows only its status.
            if (!requestInfo.IsOk) 
                return DumpError(requestInfo.Status, requestInfo.ErrorInfo);

            return string.Format("RequestStatus: {0}", requestInfo.Status);
        }

        public static string DumpError(RequestStatus status, GenericError error)
        {
            // The code appears twice: the raw number in parentheses, then the decoded enum name,
            // which is empty for statuses without a mapping.
            return string.Format("RequestStatus: {0}, ErrorCode: ({1}) {2}, Message: {3}",
                status,
                (error != null ? error.ErrorCode.ToString() : "Unknown"),
                ErrorCodeToString(status, error),
				(error != null ? error.ErrorString.ToString() : "Unknown")
                );
        }

        #endregion
	}
}
