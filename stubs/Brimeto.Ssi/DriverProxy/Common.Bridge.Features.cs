// Stand-in for the instrument maker's common driver-proxy bridge features (namespace
// Brimeto.Ssi.DriverProxy.Common.Bridge.Features): the listener that turns a native driver's
// streaming-state callbacks into StreamingStateChanged events, and the map between the SDK's
// streaming states and the native ones. Written from the callers in this repository (028's video).
using System;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.Interfaces;

namespace Brimeto.Ssi.DriverProxy.Common.Bridge.Features
{
    public class StreamingStateListener : IStreamingStateChangedListenerProxy, IListenerBridge<StreamingStateChangedEventArgs>
    {
        public IEventInvokeQueue<StreamingStateChangedEventArgs> EventInvokeQueue { get; set; }

        public EventHandler<StreamingStateChangedEventArgs> EventHandler { get; set; }

        /// <summary>Queues the event of the new state; a call before a queue is set is dropped.</summary>
        public override void onStreamingStateChanged(StreamingStateProxy state)
        {
            var eventInvoker = EventInvokeQueue;
            if (eventInvoker == null)
                return;
            eventInvoker.Enqueue(new StreamingStateChangedEventArgs(StreamingStateMap.Map.MapValueToKey(state)));
        }

        public class StreamingStateMap : MappingTable<StreamingStateMap, StreamingState, StreamingStateProxy>
        {
            protected override void Fill()
            {
                Add(StreamingState.Unknown, StreamingStateProxy.SS_Unknown);
                Add(StreamingState.Idle, StreamingStateProxy.SS_Idle);
                Add(StreamingState.Ready, StreamingStateProxy.SS_Ready);
                Add(StreamingState.NoLink, StreamingStateProxy.SS_NoLink);
                Add(StreamingState.Starting, StreamingStateProxy.SS_Starting);
                Add(StreamingState.Started, StreamingStateProxy.SS_Started);
                Add(StreamingState.Running, StreamingStateProxy.SS_Running);
                Add(StreamingState.Streaming, StreamingStateProxy.SS_Streaming);
                Add(StreamingState.Stopping, StreamingStateProxy.SS_Stopping);
                Add(StreamingState.Stopped, StreamingStateProxy.SS_Stopped);
            }
        }
    }
}
