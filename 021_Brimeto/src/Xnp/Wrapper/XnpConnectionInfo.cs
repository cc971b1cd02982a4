/*
 * Pairs a connection state with a message in a mutable holder.
 */
namespace Brimeto.Xnp.Wrapper
{
    internal class XnpConnectionInfo
    {
        private XnpConnectionState _state;
        private string _strMessage;
        #region constructors

        /// <summary>
        /// The default is NotDefined with an empty message.
        /// </summary>
        public XnpConnectionInfo()
        {
            ConnectionState = XnpConnectionState.NotDefined;
            Message = "";
        }

        /// <summary>
        /// Message is left null here. Readers should not expect the empty string that the
        /// parameterless constructor gives.
        /// </summary>
        public XnpConnectionInfo(XnpConnectionState state)
        {
            ConnectionState = state;
        }

        public XnpConnectionInfo(XnpConnectionState state, string message)
        {
            ConnectionState = state;
            Message = message;
        }
       
        #endregion //constructors

        #region Properties

        public XnpConnectionState ConnectionState
        {
            get { return _state; }
            set { _state = value; }
        }

        public string Message
        {
            get { return _strMessage ; }
            set { _strMessage = value; }
        }


        #endregion //Properties
    }
}
