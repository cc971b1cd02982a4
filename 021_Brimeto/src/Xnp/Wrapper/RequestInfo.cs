/*
 * Holds the outcome of one request: a status, an optional error payload and a one-byte command
 * handle. Each constructor funnels into the three-argument one, which fills in the defaults. IsOk
 * and ToString read that stored state, so the object only reports results and does not fetch them.
 */
using System;


namespace Brimeto.Xnp.Wrapper
{
    using Brimeto.Core.XnpProtocol;

    internal class RequestInfo : IRequestInfo
    {
        #region Properties

        private RequestStatus _sStatus;
        public RequestStatus Status
        {
            get { return _sStatus; }
            protected set { _sStatus = value; }
        }

        private GenericError _ErrorInfo;
        public GenericError ErrorInfo
        {
            get { return _ErrorInfo; }
            protected set { _ErrorInfo = value; }
        }

        private Byte _Handle;
        public byte CommandHandle
        {
            get { return _Handle; }
            set { _Handle = value; }
        }

        public bool IsOk { get { return Status == RequestStatus.Ok; } }

        #endregion // Properties

        /// <summary>
        /// Nothing has reported success yet, so this starts as FailDefault with no error info and
        /// handle 0, which makes IsOk false.
        /// </summary>
        public RequestInfo()
            : this(RequestStatus.FailDefault, null)
        {
        }

        /// <summary>
        /// Status and handle are copied from the received header, with the handle cast to byte. The
        /// header carries no error payload, so ErrorInfo stays null.
        /// </summary>
        public RequestInfo(FiHeader fiHeader)
            : this(fiHeader.RequestStatus, null, (byte)fiHeader.CommandHandle)
        {
        }

        public RequestInfo(RequestStatus requestStatus)
            : this(requestStatus, null)
        {
        }

        public RequestInfo(RequestStatus requestStatus, GenericError errorInfo)
            : this(requestStatus, errorInfo, 0)
        {
        }

        public RequestInfo(RequestStatus status, GenericError errorInfo, byte commandHandle)
        {
            this.Status = status;
            // The field already starts out null, so skipping a null argument leaves ErrorInfo null
            // either way.
            if(errorInfo != null)
                ErrorInfo = errorInfo;
            CommandHandle = commandHandle;
        }

		#region System.Object Overrides
		
		/// <summary>
		/// Gets a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
		    // With handle 3 and status Ok and no error, the result is "[3] [Ok]". When an error is
		    // present, its code and text are added inside the second brackets.
		    if (ErrorInfo != null)
		    {
		        return string.Format("[{0}] [{1}, {2}, {3}]", this.CommandHandle, this.Status, this.ErrorInfo.ErrorCode, this.ErrorInfo.ErrorString);
		    }
		    else
		    {
		        return string.Format("[{0}] [{1}]", this.CommandHandle, this.Status);
		    }
		}
		#endregion // System.Object Overrides
    }

}
