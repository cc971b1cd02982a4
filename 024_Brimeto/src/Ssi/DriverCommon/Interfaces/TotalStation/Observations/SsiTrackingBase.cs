using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.DriverCommon.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// Abstract base class that provides common functionality, e.g. async methods, for classes that implement
    /// the ISsiTracking interface.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class SsiTrackingBase : ISsiTracking
    {
        /// <summary>
        /// TrackingState
        /// </summary>
        private TrackingState trackingState = TrackingState.STOPPED;

        /// <summary>
        /// ListSupportedTrackingModes
        /// </summary>
        public abstract IEnumerable<TrackingMode> ListSupportedTrackingModes();
        /// <summary>
        /// IsTargetSupported
        /// </summary>
        /// <param name="target">Target</param>
        public abstract bool IsTargetSupported(ITarget target);
        /// <summary>
        /// IsTargetSupported
        /// </summary>
        /// <param name="target">Target</param>
        /// <param name="speed">Tracking Mode</param>
        public abstract bool IsTargetSupported(ITarget target, TrackingMode speed);
        /// <summary>
        /// StartTracking
        /// </summary>
        public abstract void StartTracking();
        /// <summary>
        /// StartTracking
        /// </summary>
        /// <param name="speed">Tracking Mode</param>
        public abstract void StartTracking(TrackingMode speed);
        /// <summary>
        /// StopTracking
        /// </summary>
        public abstract void StopTracking();

        /// <summary>
        /// Repeats the field initializer; the state always starts as STOPPED and no event is raised
        /// for it.
        /// </summary>
        protected SsiTrackingBase()
        {
            trackingState = TrackingState.STOPPED;
        }

        /// <summary>
        /// Raised only by the TrackingState setter, never from the constructor.
        /// </summary>
        public virtual event EventHandler<TrackingStateChangedEventArgs> TrackingStateChanged;
       
        public virtual TrackingState TrackingState
        {
            get
            {
                return trackingState;
            }

            // The field changes before the event fires, so handlers read the new state. Every set
            // raises the event, even with an unchanged value.
            protected set
            {
                trackingState = value;
                // Handlers run synchronously on the caller's thread, which may be the worker
                // running an asynchronous StartTracking or StopTracking.
                OnTrackingStateChanged(this, new TrackingStateChangedEventArgs(value));
            }
        }

        /// <summary>
        /// NewTrackingObservations
        /// </summary>

        public virtual event EventHandler<TrackingObservationsEventArgs> NewTrackingObservations;

        /// <summary>
        /// IsSupported
        /// </summary>
        /// <param name="mode">Tracking Mode</param>
        public virtual bool IsSupported(TrackingMode mode)
        {
            // Linear lookup over a freshly built list on every call.
            return ListSupportedTrackingModes().Contains(mode);
        }

        /// <summary>
        /// BeginStartTracking
        /// </summary>
        /// <param name="callback">Callback func</param>
        /// <param name="state">Object State</param>

        public virtual IAsyncResult BeginStartTracking(AsyncCallback callback, object state)
        {
            // The parameterless StartTracking overload is bound here; the overload taking a mode
            // is used in the speed version below.
            return AsyncHelper.BeginMethod(StartTracking, callback, state);
        }
        /// <summary>
        /// BeginStartTracking
        /// </summary>
        /// <param name="callback">Callback func</param>
        public virtual IAsyncResult BeginStartTracking(AsyncCallback callback)
        {
            return BeginStartTracking(callback, null);
        }
        /// <summary>
        /// BeginStartTracking
        /// </summary>
        /// <param name="speed">Tracking Mode</param>
        /// <param name="callback">Callback func</param>
        /// <param name="state">Object State</param>
        public virtual IAsyncResult BeginStartTracking(TrackingMode speed, AsyncCallback callback, object state)
        {
            // Runs StartTracking(TrackingMode) asynchronously; support for the mode is not checked
            // here.
            return AsyncHelper.BeginMethod(StartTracking, speed, callback, state);
        }
        /// <summary>
        /// BeginStartTracking
        /// </summary>
        /// <param name="speed">Tracking Mode</param>
        /// <param name="callback">Callback func</param>

        public virtual IAsyncResult BeginStartTracking(TrackingMode speed, AsyncCallback callback)
        {
            return BeginStartTracking(speed, callback, null);
        }
        /// <summary>
        /// EndStartTracking
        /// </summary>
        /// <param name="asyncResult">Async Result</param>
        public virtual void EndStartTracking(IAsyncResult asyncResult)
        {
            // Shared by both BeginStartTracking forms; call it to observe any exception from
            // StartTracking.
            AsyncHelper.EndMethod(asyncResult);
        }
        /// <summary>
        /// BeginStopTracking
        /// </summary>
        /// <param name="callback">Callback func</param>
        /// <param name="state">Object State</param>
        public virtual IAsyncResult BeginStopTracking(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(StopTracking, callback, state);
        }
        /// <summary>
        /// BeginStopTracking
        /// </summary>
        /// <param name="callback">Callback func</param>
        public virtual IAsyncResult BeginStopTracking(AsyncCallback callback)
        {
            return BeginStopTracking(callback, null);
        }
        /// <summary>
        /// EndStopTracking
        /// </summary>
        /// <param name="asyncResult">IAsyncResult</param>
        public virtual void EndStopTracking(IAsyncResult asyncResult)
        {
            // Completes the stop and rethrows through AsyncHelper anything StopTracking threw.
            AsyncHelper.EndMethod(asyncResult);
        }


        private void OnTrackingStateChanged(object sender, TrackingStateChangedEventArgs e)
        {
            // Local copy guards against a handler unsubscribing on another thread between the
            // check and the call.
            EventHandler<TrackingStateChangedEventArgs> localEvent = TrackingStateChanged;
            if (localEvent != null)
            {
                localEvent(sender, e);
            }
        }

        /// <summary>
        /// Subclasses call this to publish observations; the sender is always this instance.
        /// </summary>
        protected virtual void OnNewTrackingObservations(TrackingObservationsEventArgs e)
        {
            EventHandler<TrackingObservationsEventArgs> localEvent = NewTrackingObservations;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        public InterfaceType InterfaceType
        {
            // Fixed for every subclass, so it is not virtual.
            get { return InterfaceTypeTotalStation.Tracking; }
        }
    }
}
