/*
 * Abstract base for idle-angle drivers that adds streaming-state tracking on top of the usual
 * Begin/End wrappers. A subclass implements GetIdleAngles, StartStreamingIdleAngles and
 * StopStreamingIdleAngles. It updates CurrentStreamingState through the protected setter as
 * streaming starts or stops, and calls OnIdleAnglesChanged to publish new angles. Every state
 * assignment raises StreamingStateChanged synchronously on the assigning thread.
 */
using System;
using System.Threading;
using Brimeto.Ssi;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.TotalStation;


namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    /// <summary>
    /// Base class for use by driver layers to implement Idle angle retrieval functionality
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiIdleAngles" />
    public abstract class SsiIdleAnglesBase : ISsiIdleAngles
    {
        /// <summary>
        /// Starts as Idle and changes only through the protected setter, which only subclasses can
        /// reach.
        /// </summary>
        private StreamingState _currentStreamingState = StreamingState.Idle;
        /// <summary>
        /// Backing delegate for StreamingStateChanged, which is null while nobody subscribes.
        /// </summary>
        private event EventHandler<StreamingStateChangedEventArgs> _streamingStateChanged;
        #region ISsiStreamState Implementation
        public StreamingState CurrentStreamingState
        {
            get => _currentStreamingState;
            protected set
            {
                // The field is written before the event fires, so handlers that read
                // CurrentStreamingState see the new value. Assigning the same value again still
                // raises the event.
                _currentStreamingState = value;
                OnStreamingStateChanged(this, new StreamingStateChangedEventArgs(value));
            }
        }

        public event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged
        {
            add
            {
                EventHandler<StreamingStateChangedEventArgs> multicast;
                EventHandler<StreamingStateChangedEventArgs> tempEvent;

                // Lock-free subscription: the combined delegate is built from a snapshot and
                // published only if the field still holds that snapshot. If another thread changed
                // it meanwhile, CompareExchange returns the newer value and the loop retries with
                // it, so no concurrent add or remove is lost.
                multicast = _streamingStateChanged;
                do
                {
                    tempEvent = multicast;
                    multicast = Interlocked.CompareExchange(ref _streamingStateChanged, tempEvent + value, tempEvent);
                }
                while (multicast != tempEvent);
            }
            remove
            {
                EventHandler<StreamingStateChangedEventArgs> multicast;
                EventHandler<StreamingStateChangedEventArgs> tempEvent;
                // Same retry loop as add. Removing a handler that was never added leaves the
                // delegate unchanged, and removing the last one sets the field back to null.
                multicast = _streamingStateChanged;
                do
                {
                    tempEvent = multicast;
                    multicast = Interlocked.CompareExchange(ref _streamingStateChanged, tempEvent - value, tempEvent);
                }
                while (multicast != tempEvent);
            }
        }

        private void OnStreamingStateChanged(object sender, StreamingStateChangedEventArgs e)
        {
            // Copying to a local means a concurrent unsubscribe between the null check and the
            // call cannot cause a null invocation.
            var handler = _streamingStateChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        #endregion

        #region ISsiIdleAngles Implementation

        public abstract SphericalAngles GetIdleAngles();

        public virtual IAsyncResult BeginGetIdleAngles(AsyncCallback callback, object state)
        {
            // The SphericalAngles type argument fixes the result type that EndGetIdleAngles reads
            // back from the same IAsyncResult.
            return AsyncHelper.BeginMethod<SphericalAngles>(GetIdleAngles, callback, state);
        }

        public virtual IAsyncResult BeginGetIdleAngles(AsyncCallback callback)
        {
            return BeginGetIdleAngles(callback, null);
        }

        public virtual SphericalAngles EndGetIdleAngles(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<SphericalAngles>(asyncResult);
        }

        public abstract void StartStreamingIdleAngles();

        public virtual IAsyncResult BeginStartStreamingIdleAngles(AsyncCallback asyncCallback, object state)
        {
            // Start and stop wrap void methods, so their End calls return nothing and only
            // complete the operation.
            return AsyncHelper.BeginMethod(StartStreamingIdleAngles, asyncCallback, state);
        }

        public virtual IAsyncResult BeginStartStreamingIdleAngles(AsyncCallback asyncCallback)
        {
            return BeginStartStreamingIdleAngles(asyncCallback, null);
        }

        public virtual void EndStartStreamingIdleAngles(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public abstract void StopStreamingIdleAngles();

        public virtual IAsyncResult BeginStopStreamingIdleAngles(AsyncCallback asyncCallback, object state)
        {
            return AsyncHelper.BeginMethod(StopStreamingIdleAngles, asyncCallback, state);
        }

        public virtual IAsyncResult BeginStopStreamingIdleAngles(AsyncCallback asyncCallback)
        {
            return BeginStopStreamingIdleAngles(asyncCallback, null);
        }

        public virtual void EndStopStreamingIdleAngles(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Occurs when [idle angles changed].
        /// </summary>
        public virtual event EventHandler<IdleAnglesEventArgs> IdleAnglesChanged;

        /// <summary>
        /// Called when [idle angles changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IdleAnglesEventArgs"/> instance containing the event data.</param>
        protected virtual void OnIdleAnglesChanged(object sender, IdleAnglesEventArgs e)
        {
            // Uses the same local-copy pattern as OnStreamingStateChanged. Derived classes call or
            // override this method to deliver angle updates.
            var handler = IdleAnglesChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        #endregion

        #region ISsiInterface Implementation
        public InterfaceType InterfaceType => InterfaceTypeTotalStation.IdleAngles;
        #endregion

    }
}
