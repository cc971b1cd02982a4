using System;


namespace Brimeto.Xnp.Wrapper
{
    using Brimeto.Core.XnpProtocol;
    using Types.Devices;


    /// <summary>
    /// XNP event that signals an error. By convention, the
    /// *Event*s that have a name ending in *Error* have a payload
    /// consisting of a *GenericError*.
    /// <seealso cref="Brimeto.Core.XnpProtocol.ErrorEventsHCI.Error_Event_PayloadContent"/>
    /// </summary>
    internal class ErrorEvent
        : DeviceFuncBase, IEventData
    {
        private FiHeader _fiHeader;
        public FiHeader EventFiHeader
        {
            get { return _fiHeader; }
            protected set { _fiHeader = value; }
        }


        private GenericError _errorInfo;
        public GenericError ErrorInfo
        {
            get { return _errorInfo; }
            protected set { _errorInfo = value; }
        }

        /// <summary>
        /// Reads the header's status without a null check, so an event built with the parameterless
        /// or a null-header constructor throws here.
        /// </summary>
        public bool IsOk { get { return EventFiHeader.RequestStatus == RequestStatus.Ok; } }

        /// <summary>
        /// Leaves both header and error info null; IsOk and ToString need a header set by a derived
        /// class before they are called.
        /// </summary>
        public ErrorEvent()
            : this(null, null)
        {
        }

        public ErrorEvent(FiHeader fiHeader)
            : this(fiHeader, null)
        {
        }

        public ErrorEvent(FiHeader fiHeader, GenericError errorInfo)
        {
            EventFiHeader = fiHeader;
            ErrorInfo = errorInfo;
        }


        #region IFunctionInstanceBase implementation
        
        /// <summary>
        /// Gets a value indicating whether [internal] - always returns false
        /// </summary>
        public override bool IsInternal
        {
            get { return false; }
        }
        
        
        /// <summary>
        /// Gets the type of the message - always returns CalrivoFIMessageType.Event
        /// </summary>
        public override Brimeto.Types.CalrivoFIMessageType MessageType
        {
            get { return Brimeto.Types.CalrivoFIMessageType.Event; }
        }
        
        /// <summary>
        /// Not supported - throws NotSupportedException
        /// </summary>
        public override byte Func_Id
        {
            // The event has no function identity of its own, so the function id, name and
            // interface id all throw instead of returning a placeholder value.
            get { throw new System.NotSupportedException(); }
        }
        
        
        /// <summary>
        /// Not supported - throws NotSupportedException
        /// </summary>
        public override string Func_Name
        {
            get { throw new System.NotSupportedException(); }
        }
        
        
        /// <summary>
        /// Not supported - throws NotSupportedException
        /// </summary>
        public override byte Func_InterfaceId
        {
            get { throw new System.NotSupportedException(); }
        }
        #region System.Object Overrides
        
        /// <inheritdoc/>
        public override string ToString()
        {
            // Error info is optional even when the header reports a failure, so both branches
            // print the header status.
            if (ErrorInfo != null)
            {
                // The error code is cast to ushort so it prints as a number rather than an enum
                // name, e.g. "[Fail, 12] text".
                return string.Format(
                    "[{0}, {1}] {2}",
                    EventFiHeader.RequestStatus,
                    (ushort)ErrorInfo.ErrorCode,
                    ErrorInfo.ErrorString);
            }
            else
            {
                return string.Format(
                    "[{0}] No additional info.",
                    EventFiHeader.RequestStatus);
            }
        }
        #endregion // System.Object Overrides
        #endregion // IFunctionInstanceBase Members
    }

}
