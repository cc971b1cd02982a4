using System;

namespace Brimeto.Ssi.Interfaces.Scanner
{
    /// <summary>
    /// Same shape and rules as ScanProgressEventArgs: a fraction from 0.0 to 1.0 and an optional
    /// estimate.
    /// </summary>
    public class ScanStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public ScanStatusEventArgs()
        {
            Estimate = null;
            PercentageDone = 0.0;
        }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="scanEstimate"><see cref="IScanEstimate"/></param>
        /// <param name="percentage">How far along the scan is.</param>
        public ScanStatusEventArgs(IScanEstimate scanEstimate, double percentage)
        {
            // A null estimate is rejected; the percentage-only constructor covers that case.
            if (scanEstimate == null)
                throw new ArgumentNullException("scanEstimate", "Use another constructor");

            // Both ends are inclusive, so 1.0 (100%) is accepted and 1.01 throws.
            if (percentage < 0.0 || percentage > 1.0)
                throw new ArgumentOutOfRangeException("percentage", "Should be between 0 and 1");
            
            Estimate = scanEstimate;
            PercentageDone = percentage;
        }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="percentage">How far along the scan is.</param>
        public ScanStatusEventArgs(double percentage)
        {
            if (percentage < 0.0 || percentage > 1.0)
                throw new ArgumentOutOfRangeException("percentage", "Should be between 0 and 1");

            // No estimate is attached, which marks the remaining time as unknown.
            Estimate = null;
            PercentageDone = percentage;
        }

        /// <summary>
        /// Information on remaining time. Scan could be executing in an area where time cannot be estimated. <see cref="PercentageDone"/>.
        /// </summary>
        public IScanEstimate Estimate { get; private set; }

        /// <summary>
        /// How far along the scan is. 1.0 is 100%.
        /// </summary>
        public double PercentageDone { get; private set; }
    }
}
