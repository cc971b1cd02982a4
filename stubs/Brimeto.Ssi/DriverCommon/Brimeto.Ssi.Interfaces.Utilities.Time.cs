// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Utilities.Time: the
// time estimate scans and panoramas report. Written from the callers in this repository.
using System;

namespace Brimeto.Ssi.Interfaces.Utilities.Time
{
    /// <summary>How long an operation has run, how long it still runs, and its total time.</summary>
    public class TimeEstimate : ITimeEstimate
    {
        public TimeEstimate() : this(TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero)
        {
        }

        /// <summary>An operation not yet started: all of the predicted time remains.</summary>
        public TimeEstimate(TimeSpan predicted) : this(TimeSpan.Zero, predicted, predicted)
        {
        }

        public TimeEstimate(TimeSpan elapsed, TimeSpan remaining, TimeSpan total)
        {
            Elapsed = elapsed;
            Remaining = remaining;
            Total = total;
        }

        public TimeSpan Elapsed { get; private set; }

        public TimeSpan Remaining { get; private set; }

        public TimeSpan Total { get; private set; }
    }
}
