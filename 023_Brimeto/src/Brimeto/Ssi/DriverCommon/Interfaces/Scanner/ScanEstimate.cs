/*
 * Holds a snapshot of scan progress: a time estimate plus counts of points scanned, remaining and
 * predicted. Every setter is private, so values come only from one of the three constructors and
 * outside code can only read them. The parameterless constructor gives a new TimeEstimate and zero
 * counts, while the TimeSpan overload fills only the predicted side.
 */
using System;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Utilities.Time;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner
{
    public class ScanEstimate : IScanEstimate
    {
        private ITimeEstimate timeEstimate;
        private int pointsNumberRemaining;
        private int pointsNumberScanned;
        private int pointsNumberPredicted;

        public ScanEstimate()
        {
            TimeEstimate = new TimeEstimate();
            PointsNumberRemaining = 0;
            PointsNumberScanned = 0;
            PointsNumberPredicted = 0;
        }

        /// <summary>
        /// Arguments are stored as given, with no range checks, in the order scanned, remaining,
        /// predicted, so new ScanEstimate(t, 40, 60, 100) means 40 scanned and 60 remaining of 100.
        /// </summary>
        public ScanEstimate(TimeEstimate timeEstimate, int scanned, int remaining, int predicted)
        {
            TimeEstimate = timeEstimate;
            PointsNumberRemaining = remaining;
            PointsNumberScanned = scanned;
            PointsNumberPredicted = predicted;
        }

        /// <summary>
        /// Scanned and remaining start at zero, and predictedTime is wrapped in a new TimeEstimate.
        /// </summary>
        public ScanEstimate(TimeSpan predictedTime, int predictedPoints)
        {
            TimeEstimate = new TimeEstimate(predictedTime);
            PointsNumberPredicted = predictedPoints;
            PointsNumberRemaining = 0;
            PointsNumberScanned = 0;
        }

        /// <summary>
        /// Exposed as the interface, though the constructors accept or build only a concrete
        /// TimeEstimate.
        /// </summary>
        public ITimeEstimate TimeEstimate
        {
            get
            {
                return this.timeEstimate;
            }
            private set
            {
                this.timeEstimate = value;
            }
        }

        public int PointsNumberRemaining
        {
            get
            {
                return this.pointsNumberRemaining;
            }
            private set
            {
                this.pointsNumberRemaining = value;
            }
        }

        public int PointsNumberScanned
        {
            get
            {
                return this.pointsNumberScanned;
            }
            private set
            {
                this.pointsNumberScanned = value;
            }
        }

        public int PointsNumberPredicted
        {
            get
            {
                return this.pointsNumberPredicted;
            }
            private set
            {
                this.pointsNumberPredicted = value;
            }
        }
    }
}
