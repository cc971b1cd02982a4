/*
 * Stores a DateTime labelled UTC together with a 64-bit tick count, both fixed at construction.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    public class TimeObservation : ITimeObservation
    {
        /// <summary>
        /// The DateTime Kind is not checked, so a local time passed as timeUtc is stored as given.
        /// </summary>
        public TimeObservation(DateTime timeUtc, long tickCount)
        {
            this.TimeUtc = timeUtc;

            this.TickCount = tickCount;
        }

        public DateTime TimeUtc { get; private set; }

        public long TickCount { get; private set; }
    }
}
