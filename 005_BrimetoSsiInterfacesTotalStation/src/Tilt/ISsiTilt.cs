using System;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.Interfaces.Tilt
{
    /// <summary>
    /// Carries a new tilt reading of the instrument.
    /// </summary>
    public class TiltChangedEventArgs : EventArgs
    {
        public TiltChangedEventArgs(ITiltObservation tilt)
        {
            Tilt = tilt;
        }

        public ITiltObservation Tilt { get; private set; }
    }

    /// <summary>
    /// The instrument's tilt sensor: single readings or a stream of them.
    /// </summary>
    public interface ISsiTilt : ISsiInterface
    {
        event EventHandler<TiltChangedEventArgs> TiltChanged;

        event EventHandler<TiltStateChangedEventArgs> TiltStateChanged;

        event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

        StreamingState StreamingState { get; }

        void StartStreamingTiltValues();

        void StopStreamingTiltValues();

        ITiltObservation GetTilt();
        IAsyncResult BeginGetTilt(AsyncCallback callback, object state);
        ITiltObservation EndGetTilt(IAsyncResult asyncResult);
    }
}
