using System;

namespace Brimeto.Ssi.Interfaces.Scanner
{
    /// <summary>
    /// Progress report for a running scan; PercentageDone is a fraction where 1.0 means complete,
    /// and Estimate may be null when no time estimate exists.
    /// </summary>
    public class ScanProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public ScanProgressEventArgs()
        {
            // With no data the report reads as nothing done and no estimate.
            Estimate = null;
            PercentageDone = 0.0;
        }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="scanEstimate"><see cref="IScanEstimate"/></param>
        /// <param name="percentage">How far along the scan is.</param>
        public ScanProgressEventArgs(IScanEstimate scanEstimate, double percentage)
        {
            // A null estimate is rejected here; callers without one must use the percentage-only
            // constructor.
            if (scanEstimate == null)
                throw new ArgumentNullException("scanEstimate", "Use another constructor.");

            // The range is inclusive: 0.0 and 1.0 pass, 0.5 means half done, and 50 would throw.
            if (percentage < 0.0 || percentage > 1.0)
                throw new ArgumentOutOfRangeException("percentage", "Should be between 0 and 1.");

            Estimate = scanEstimate;
            PercentageDone = percentage;
        }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="percentage">How far along the scan is.</param>
        public ScanProgressEventArgs(double percentage)
        {
            if (percentage < 0.0 || percentage > 1.0)
                throw new ArgumentOutOfRangeException("percentage", "Should be between 0 and 1.");

            // Estimate stays null to mark that remaining time cannot be estimated at this point of
            // the scan.
            Estimate = null;
            PercentageDone = percentage;
        }

        /// <summary>
        /// Information on remaining time. Scan could be executing in an area where time cannot be estimated. <see cref="PercentageDone"/>.
        /// </summary>
        public IScanEstimate Estimate { get; private set; }

        /// <summary>
        /// How far along the scan is.
        /// </summary>
        public double PercentageDone { get; private set; }
    }
}
