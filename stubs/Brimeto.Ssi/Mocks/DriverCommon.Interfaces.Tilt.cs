// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Tilt: the
// tilt and tilt compensator feature bases. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Tilt;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Tilt
{
    /// <summary>
    /// Tilt feature base: streaming tilt values activates the driver's tilt events, stopping it
    /// deactivates them.
    /// </summary>
    public abstract class SsiTiltBase : ISsiTilt
    {
        public virtual event EventHandler<TiltChangedEventArgs> TiltChanged;

        public virtual event EventHandler<TiltStateChangedEventArgs> TiltStateChanged;

        public event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

        private StreamingState streamingState = StreamingState.Stopped;

        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Tilt; }
        }

        public StreamingState StreamingState
        {
            get { return streamingState; }
            protected set
            {
                if (value == streamingState)
                    return;
                streamingState = value;
                StreamingStateChanged?.Invoke(this, new StreamingStateChangedEventArgs(value));
            }
        }

        public abstract LevelTilt GetTilt();

        public abstract IEnumerable<TiltState> ListSupportedTiltStates();

        public virtual void StartStreamingTiltValues()
        {
            StreamingState = StreamingState.Starting;
            ActivateTiltStateChangedEvents();
            StreamingState = StreamingState.Started;
        }

        public virtual void StopStreamingTiltValues()
        {
            StreamingState = StreamingState.Stopping;
            DeactivateTiltStateChangedEvents();
            StreamingState = StreamingState.Stopped;
        }

        protected virtual void ActivateTiltStateChangedEvents() { }

        protected virtual void DeactivateTiltStateChangedEvents() { }

        protected void OnTiltChanged(TiltChangedEventArgs e)
        {
            TiltChanged?.Invoke(this, e);
        }

        protected void OnTiltStateChanged(TiltStateChangedEventArgs e)
        {
            TiltStateChanged?.Invoke(this, e);
        }

        public IAsyncResult BeginGetTilt(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(GetTilt, callback, state);
        }

        public LevelTilt EndGetTilt(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<LevelTilt>(asyncResult);
        }
    }

    public abstract class SsiTiltCompensatorBase : ISsiTiltCompensator
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.TiltCompensator; }
        }

        public abstract bool IsCompensatorEnabled { get; }

        public abstract void EnableCompensator();

        public abstract void DisableCompensator();

        public IAsyncResult BeginEnableCompensator(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(EnableCompensator, callback, state);
        }

        public void EndEnableCompensator(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public IAsyncResult BeginDisableCompensator(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(DisableCompensator, callback, state);
        }

        public void EndDisableCompensator(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
    }
}
