/*
 * Holds a trace channel's name and description as two settable strings, both filled by the
 * constructor.
 */
namespace Brimeto.Xnp.Wrapper.Reflection
{
    class TraceChannelInfo
    {
        private string _traceChannelName;
        public string TraceChannelName
        {
            get { return _traceChannelName; }
            set { _traceChannelName = value; }
        }

        private string _traceChannelDescriptiion;
        public string TraceChannelDescriptiion
        {
            get { return _traceChannelDescriptiion; }
            set { _traceChannelDescriptiion = value; }
        }

        /// <summary>
        /// Assigns through the properties without any checks.
        /// </summary>
        public TraceChannelInfo(string traceChannelName, string traceChannelDescription)
        {
            TraceChannelName = traceChannelName;
            TraceChannelDescriptiion = traceChannelDescription;
        }
    }
}
