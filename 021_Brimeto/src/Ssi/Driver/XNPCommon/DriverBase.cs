/*
 * Turns failure results from XNP requests into the SSI exception types that callers catch. A
 * status, with an optional error record and root causes, goes to the virtual
 * InternalMapToException, which picks an exception per status and hands four of them to private
 * helpers. A separate overload maps low-level client result codes to connection exceptions.
 * Derived drivers must also supply a name and list their connection types, parameter types and
 * disconnect modes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brimeto.Core.XnpProtocol;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces;
using Brimeto.Ssi.Connection;
using Brimeto.Types;
using Brimeto.Xnp.XnpClient.Interop;

namespace Brimeto.Ssi.Driver.XNPCommon {
    internal abstract partial class DriverBase : DriverCommon.DriverBase {
        /// <summary>
        /// A null record is replaced by an empty one, so callers may pass null when the device
        /// returned no error details.
        /// </summary>
        public SsiException MapToException(RequestStatus status, GenericError genericError, string message, List<string> rootCauses) {
            if (genericError == null)
                genericError = new GenericError();

            // This rewrites the text on the caller's own record. With message "Read failed" and
            // error text "E42", the result is "Read failed(E42) ", trailing space included.
            genericError.ErrorString = $"{message}({genericError.ErrorString}) ";

            return InternalMapToException(status, genericError, rootCauses);
        }

        /// <summary>
        /// Passing an empty message still wraps the text, so "E42" becomes "(E42) ".
        /// </summary>
        public SsiException MapToException(RequestStatus status, GenericError genericError, List<string> rootCauses) {
            return MapToException(status, genericError, string.Empty, rootCauses);
        }

        /// <summary>
        /// The null check is repeated because derived classes or other callers may reach this
        /// method directly without going through MapToException.
        /// </summary>
        protected virtual SsiException InternalMapToException(RequestStatus status, GenericError genericError, List<string> rootCauses) {
            if (genericError == null)
                genericError = new GenericError();

            TStringA errorString = genericError.ErrorString;
            switch (status) {
                case RequestStatus.Ok:
                    // An Ok status reaching this method is itself unexpected. It still becomes an
                    // exception and keeps the device's error code.
                    return new SsiException("Unexpected Exception, RequestStatus = OK " + errorString, genericError.ErrorCode);

                case RequestStatus.Failed:
                    // Failed, PermanentHardwareError, LinkDown and XnpClientError all use error
                    // code 0, so the record's own code is dropped for them.
                    return new SsiException("Operation failed " + errorString, 0);

                case RequestStatus.Busy:
                    // Busy and Timeout use dedicated exception types so callers can tell them
                    // apart from general failures.
                    return new SensorBusyException();

                case RequestStatus.Aborted:
                    // This is the standard .NET OperationCanceledException, constructed and
                    // returned as the result.
                    return new OperationCanceledException("Operation has been canceled" + errorString);

                case RequestStatus.Timeout:
                    return new OperationTimeoutException("Operation timed out " + errorString);

                case RequestStatus.ProtocolError:
                    return MapProtocolError(genericError);

                case RequestStatus.RuntimeError:
                    return MapRuntimeError(genericError);

                case RequestStatus.PermanentHardwareError:
                    return new SsiException("Permanent Hardware Error " + errorString, 0);

                case RequestStatus.CriticialExepctionError:
                    return MapCriticalExceptionError(genericError);

                case RequestStatus.ClientSoftwareError:
                    return MapClientSoftwareError(genericError);

                case RequestStatus.CapabilityError:
                    return MapCapabilityError(genericError, rootCauses);

                case RequestStatus.LinkDown:
                    return new SsiException("Link Down " + errorString, 0);

                case RequestStatus.XnpClientError:
                    return new SsiException("Error in XNP-Client " + errorString, 0);

                default:
                    // Any status not listed above yields null, so callers must check for it before
                    // throwing.
                    return null;
            }
        }

        /// <summary>
        /// Each client result code maps to a ConnectionException with a fixed text and code 0. Ok
        /// and any unlisted code both yield the generic "Xnp Client Error " text.
        /// </summary>
        internal SsiException MapToException(XnpClientResult result) {
            switch (result) {
                case XnpClientResult.Ok:
                    return new ConnectionException("Xnp Client Error ", 0);

                case XnpClientResult.NotConnected:
                    return new ConnectionException("Not Connected", 0);

                case XnpClientResult.Error:
                    return new ConnectionException("Error", 0);

                case XnpClientResult.InvalidPointer:
                    return new ConnectionException("Invalid Pointer", 0);

                case XnpClientResult.InvalidLink:
                    return new ConnectionException("Invalid Link", 0);

                case XnpClientResult.InvalidParameter:
                    return new ConnectionException("Invalid parameter", 0);

                case XnpClientResult.Exception:
                    return new ConnectionException("Exception", 0);

                case XnpClientResult.WrongAddress:
                    return new ConnectionException("Wrong Address", 0);

                case XnpClientResult.AllocationError:
                    return new ConnectionException("Allocation Error", 0);

                default:
                    return new ConnectionException("Xnp Client Error ", 0);
            }
        }

        private static SsiException MapClientSoftwareError(GenericError genericError) {
            TStringA errorString = genericError.ErrorString;
            byte errorCode = genericError.ErrorCode;

            return new SsiException("Client software error " + errorString, errorCode);
        }
        private static SsiException MapRuntimeError(GenericError genericError) {
            TStringA errorString = genericError.ErrorString;
            byte errorCode = genericError.ErrorCode;

            return new SsiException("Runtime error " + errorString, errorCode);
        }

        private static SsiException MapCriticalExceptionError(GenericError genericError) {
            TStringA errorString = genericError.ErrorString;
            byte errorCode = genericError.ErrorCode;

            return new SsiException("Critical exception " + errorString, errorCode);
        }

        /// <summary>
        /// Root causes are added only when the list is non-empty. Error text "x(E42) " with causes
        /// ["a", "b"] becomes "Capability Error x(E42) RootCauses: a, b".
        /// </summary>
        private static SsiException MapCapabilityError(GenericError genericError, List<string> rootCauses) {
            TStringA errorString = genericError.ErrorString;
            if (rootCauses != null && rootCauses.Count > 0) {
                errorString += "RootCauses: ";
                errorString += String.Join(", ", rootCauses.ToArray());
            }
            byte errorCode = genericError.ErrorCode;

            return new SsiException("Capability Error " + errorString, errorCode);
        }

        public abstract string Name();

        protected DriverBase(IApplicationLicense license) : base(license) {
        }

        public abstract IEnumerable<ConnectionType> ListAllConnectionTypes();

        public abstract IEnumerable<ConnectionParameterType> ListAllConnectionParameterTypes(ConnectionType connectionType);

        public abstract IEnumerable<DisconnectMode> ListAllDisconnectModes();
    }
}
