/*
 * Carries one trace report as event data: a mask, a channel number and a supervisor trace event,
 * each set by the constructor and still writable afterward.
 */
namespace Brimeto.Xnp.Wrapper
{
    using System;

    internal class ClientTraceEventArgs : EventArgs
    {
        public uint TraceMask { get; set; }
        public UInt16 TraceChannel { get; set; }
        public Brimeto.Core.Supervisor.Trace_Event TraceEvent { get; set; }

        public ClientTraceEventArgs(uint traceMask, UInt16 channel, Brimeto.Core.Supervisor.Trace_Event traceEvent)
        {
            this.TraceMask = traceMask;
            this.TraceChannel = channel;
            this.TraceEvent = traceEvent;
        }
    }
}
