/*
 * Idle-angle base that uses a ManualResetEvent so a stop-streaming call cannot overtake a
 * start-streaming call. Subclasses implement the three Synchronized hooks, and the public
 * overrides here are sealed so they cannot be replaced; several just forward to SsiIdleAnglesBase.
 * Starting creates the event unsignaled, runs the start hook, then sets the event. Stopping waits
 * for that signal, closes and clears the event, and only then runs the stop hook.
 */
using System;
using System.Threading;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    public abstract class SynchronizedSsiIdleAnglesBase : SsiIdleAnglesBase
    {
        /// <summary>
        /// Unsignaled while a start is pending or running; null when no start has been issued, or
        /// after a stop has consumed it.
        /// </summary>
        private ManualResetEvent _streamIdleAnglesSynchronizationEvent;

        #region Methods to implement in children classes

        protected abstract SphericalAngles GetIdleAnglesSynchronized();
        protected abstract void StartStreamingIdleAnglesSynchronized();
        protected abstract void StopStreamingIdleAnglesSynchronized();

        #endregion

        public sealed override IAsyncResult BeginGetIdleAngles(AsyncCallback callback, object state)
        {
            return base.BeginGetIdleAngles(callback, state);
        }

        public sealed override IAsyncResult BeginStartStreamingIdleAngles(AsyncCallback asyncCallback, Object state)
        {
            if (_streamIdleAnglesSynchronizationEvent != null)
            {
                _streamIdleAnglesSynchronizationEvent.Close();
            }

            // A fresh unsignaled event is created before the asynchronous start is issued, so a
            // stop that follows right after waits for the start to finish instead of overtaking
            // it; any earlier event is closed first.
            _streamIdleAnglesSynchronizationEvent = new ManualResetEvent(false);

            return base.BeginStartStreamingIdleAngles(asyncCallback, state);
        }

        public sealed override IAsyncResult BeginStopStreamingIdleAngles(AsyncCallback asyncCallback, Object state)
        {
            return base.BeginStopStreamingIdleAngles(asyncCallback, state);
        }

        public sealed override SphericalAngles GetIdleAngles()
        {
            return GetIdleAnglesSynchronized();
        }

        public sealed override SphericalAngles EndGetIdleAngles(IAsyncResult asyncResult)
        {
            return base.EndGetIdleAngles(asyncResult);
        }

        public sealed override void StartStreamingIdleAngles()
        {
            // Covers a direct synchronous start that did not go through
            // BeginStartStreamingIdleAngles.
            if (_streamIdleAnglesSynchronizationEvent == null)
            {
                _streamIdleAnglesSynchronizationEvent = new ManualResetEvent(false);
            }

            try
            {
                StartStreamingIdleAnglesSynchronized();
            }
            finally
            {
                // Set in finally, so a start hook that throws still releases a waiting stop
                // instead of leaving it blocked.
                _streamIdleAnglesSynchronizationEvent.Set();
            }
        }

        public sealed override void EndStartStreamingIdleAngles(IAsyncResult asyncResult)
        {
            base.EndStartStreamingIdleAngles(asyncResult);
        }

        public sealed override void StopStreamingIdleAngles()
        {
            var evt = _streamIdleAnglesSynchronizationEvent;

            if (evt != null)
            {
                // Blocks until the start has signaled; if no start was issued, the event is null
                // and the stop hook runs at once.
                _streamIdleAnglesSynchronizationEvent.WaitOne();

                _streamIdleAnglesSynchronizationEvent.Close();

                _streamIdleAnglesSynchronizationEvent = null;
            }

            StopStreamingIdleAnglesSynchronized();
        }

        public sealed override void EndStopStreamingIdleAngles(IAsyncResult asyncResult)
        {
            base.EndStopStreamingIdleAngles(asyncResult);
        }

        protected sealed override void OnIdleAnglesChanged(object sender, IdleAnglesEventArgs e)
        {
            base.OnIdleAnglesChanged(sender, e);
        }
    }
}
