/*
 * Wraps a motion sensor's observation container for an event and hands it back unchanged through
 * GetObservations.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.Interfaces.TotalStation.InternalMotionSensor
{
    using System;

    public class MotionObservationEventArgs : EventArgs
    {
        private readonly IObservationContainer _motionObservations;

        /// <summary>
        /// No null check is made, so GetObservations returns whatever was passed in, null included.
        /// </summary>
        public MotionObservationEventArgs(IObservationContainer observations)
        {
            this._motionObservations = observations;
        }

        public IObservationContainer GetObservations()
        {
            return this._motionObservations;
        }
    }
}
