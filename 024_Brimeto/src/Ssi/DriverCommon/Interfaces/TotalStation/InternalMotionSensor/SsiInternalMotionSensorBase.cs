using System;
using System.Diagnostics.CodeAnalysis;

using Brimeto.Ssi.ComponentModel;
using Brimeto.Ssi.Exceptions;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.ComponentModel;
using Brimeto.Ssi.Interfaces.TotalStation.InternalMotionSensor;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InternalMotionSensor
{
    /// <summary>
    ///   Base for all SSI enabled Internal Motion Sensor
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1312:VariableNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed.")]
    [AsyncPattern]
    public abstract class SsiInternalMotionSensorBase : ISsiInternalMotionSensor
    {
        #region Fields

        /// <summary>
        /// Member variable to store the current StreamingState
        /// </summary>
        protected StreamingState CurrentStreamingState;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SsiInternalMotionSensorBase"/> class.
        /// </summary>
        protected SsiInternalMotionSensorBase()
        {
            // Construction goes through the property setter, so the change event fires once here
            // with NoLink. No subscriber can be attached yet, so the handler check in
            // OnStreamingStateChanged skips the call.
            StreamingState = StreamingState.NoLink;
        }

        #region Events

        /// <summary>
        /// Defines event that is raised when the <see cref="StreamingState"/> changes.
        /// </summary>
        public virtual event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

        /// <summary>
        /// Gets or sets the streaming state.
        /// </summary>
        public StreamingState StreamingState
        {
            get
            {
                return CurrentStreamingState;
            }

            protected set
            {
                // The field is updated before the event is raised, so handlers reading
                // StreamingState see the new value. The setter does not compare with the old
                // value, so assigning the same state raises the event again.
                CurrentStreamingState = value;
                // The event is raised on the thread that set the state, and an exception from a
                // handler propagates out of the setter after the field has already changed.
                OnStreamingStateChanged(this, new StreamingStateChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Fire event for <see cref="StreamingState"/> changing.
        /// </summary>
        /// <param name="sender">Nominal sender</param>
        /// <param name="e">Streaming state mode changed event arguments</param>
        private void OnStreamingStateChanged(object sender, StreamingStateChangedEventArgs e)
        {
            // The delegate is copied to a local first so that a handler removed by another thread
            // between the null check and the call cannot cause a null invocation.
            var handler = StreamingStateChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Raised when new motion observations are available.
        /// </summary>
        public virtual event EventHandler<MotionObservationEventArgs> NewMotionObservations;

        /// <summary>
        /// Fires event that new observations are available.
        /// </summary>
        /// <param name="sender">Nominal sender.</param>
        /// <param name="e">New observation availability event argument.</param>
        protected virtual void OnNewMotionObservations(object sender, MotionObservationEventArgs e)
        {
            // The same local copy of the delegate is taken here; a derived class overriding this
            // method must raise the event itself or subscribers receive nothing.
            var handler = NewMotionObservations;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Begins to start motion sensor streaming.
        /// </summary>
        /// <exception cref="SsiException">Throws <see cref="SsiException"/> in case of problems during starting the streaming process.</exception>
        /// <param name="callback">Callback.</param>
        /// <param name="state">Callback user data object.</param>
        /// <returns>Asynchronous result.</returns>
        public virtual IAsyncResult BeginStartStreaming(AsyncCallback callback, object state)
        {
            // The asynchronous form only wraps the abstract StartStreaming; any SsiException it
            // throws is expected to surface through EndStartStreaming rather than here.
            return AsyncHelper.BeginMethod(StartStreaming, callback, state);
        }

        /// <summary>
        /// Begins to start motion sensor streaming.
        /// </summary>
        /// <exception cref="SsiException">Throws <see cref="SsiException"/> in case of problems during starting the streaming process.</exception>
        /// <param name="callback">Callback.</param>
        /// <returns>Asynchronous result.</returns>
        public virtual IAsyncResult BeginStartStreaming(AsyncCallback callback)
        {
            // Passes a null state object, so callers of this overload get null from AsyncState.
            return this.BeginStartStreaming(callback, null);
        }

        /// <summary>
        /// Ends to start the motion sensor streaming.
        /// </summary>
        /// <param name="asyncResult">Asynchronous result.</param>
        public virtual void EndStartStreaming(IAsyncResult asyncResult)
        {
            // Must be called with the result from BeginStartStreaming to observe completion and
            // any failure of StartStreaming.
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Starts the motion sensor streaming.
        /// </summary>
        /// <exception cref="SsiException">Throws <see cref="SsiException"/> in case of problems during starting the streaming process.</exception>
        public abstract void StartStreaming();

        /// <summary>
        /// Begins to stop motion sensor streaming.
        /// </summary>
        /// <exception cref="SsiException">Throws <see cref="SsiException"/> in case of problems during stopping the streaming process.</exception>
        /// <param name="callback">Callback.</param>
        /// <param name="state">Callback user data object.</param>
        /// <returns>Asynchronous result.</returns>
        public virtual IAsyncResult BeginStopStreaming(AsyncCallback callback, object state)
        {
            // Wraps the abstract StopStreaming in the same way as the start pair.
            return AsyncHelper.BeginMethod(StopStreaming, callback, state);
        }

        /// <summary>
        /// Begins to stop motion sensor streaming.
        /// </summary>
        /// <exception cref="SsiException">Throws <see cref="SsiException"/> in case of problems during stopping the streaming process.</exception>
        /// <param name="callback">Callback.</param>
        /// <returns>Asynchronous result.</returns>
        public virtual IAsyncResult BeginStopStreaming(AsyncCallback callback)
        {
            return this.BeginStopStreaming(callback, null);
        }

        /// <summary>
        /// Ends to stop the motion sensor streaming.
        /// </summary>
        /// <param name="asyncResult">Asynchronous result.</param>
        public virtual void EndStopStreaming(IAsyncResult asyncResult)
        {
            // Must be called with the result from BeginStopStreaming to observe completion and any
            // failure of StopStreaming.
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Stops the motion sensor streaming.
        /// </summary>
        /// <exception cref="SsiException">Throws <see cref="SsiException"/> in case of problems during stopping the streaming process.</exception>
        public abstract void StopStreaming();

        /// <summary>
        /// Gets the ssi interface type.
        /// </summary>
        public Brimeto.Ssi.InterfaceType InterfaceType
        {
            get
            {
                // Fixed value; this base always identifies itself as the total station internal
                // motion sensor interface.
                return InterfaceTypeTotalStation.InternalMotionSensor;
            }
        }
    }
}
