/*
 * Holds a time limit as a TimeSpan within inclusive bounds fixed by protected constructors. The
 * parameterless constructor keeps defaults that allow anything from zero up to TimeSpan.MaxValue.
 * The TimeLimit setter enforces the bounds, and equality is exact TimeSpan equality with any other
 * time-based resolution.
 */
using System;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner
{
    /// <summary>
    /// Generic class to model time base configuration
    /// </summary>
    public class ResolutionTimeBased : IResolutionTimeBased
    {
        /// <summary>
        /// minimal timeLimit storage
        /// </summary>
        private readonly TimeSpan _timeLimitMin = TimeSpan.Zero;

        /// <summary>
        /// maximal timeLimit storage
        /// </summary>
        private readonly TimeSpan _timeLimitMax = TimeSpan.MaxValue;

        /// <summary>
        /// timeLimit storage
        /// </summary>
        private TimeSpan _timeLimit = TimeSpan.Zero;

        /// <inheritdoc/>
        protected ResolutionTimeBased(TimeSpan timeLimitMin, TimeSpan timeLimitMax)
        {
            // Only the bounds change here; the starting limit stays TimeSpan.Zero even when
            // timeLimitMin is larger, until it is set.
            this._timeLimitMin = timeLimitMin;
            this._timeLimitMax = timeLimitMax;
        }

        /// <inheritdoc/>
        protected ResolutionTimeBased()
        {
        }

        /// <inheritdoc/>
        public ResolutionType ResolutionType
        {
            // This property is not virtual, so subclasses always report TimeBasedResolution
            // through it.
            get { return ResolutionType.TimeBasedResolution; }
        }

        /// <inheritdoc/>
        virtual public TimeSpan TimeLimit {
            get { return _timeLimit; }
            set
            {
                // With the default minimum of zero, any negative TimeSpan throws, and a value
                // equal to either bound is accepted.
                if (value < TimeLimitMin)
                    throw new ArgumentOutOfRangeException("value", "Lower than minimal value.");
                if (value > TimeLimitMax)
                    throw new ArgumentOutOfRangeException("value", "Greater than maximal value.");
                _timeLimit = value;
            }
        }

        /// <inheritdoc/>
        virtual public TimeSpan TimeLimitMin
        {
            get { return _timeLimitMin; }
        }

        /// <inheritdoc/>
        virtual public TimeSpan TimeLimitMax
        {
            get { return _timeLimitMax; }
        }

        /// <inheritdoc/>
        public bool Equals(IScanResolution other)
        {
            if (other is null)
                return false;
            if (!(other is IResolutionTimeBased))
                return false;
            // TimeSpan equality compares ticks exactly, so no tolerance is needed here, unlike the
            // floating-point comparisons in the other resolution types.
            return TimeLimit == (other as IResolutionTimeBased).TimeLimit;
        }

    }
}
