using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brimeto.Ssi.Interfaces.Utilities.Point;
using Brimeto.Ssi.Interfaces.Scanner.Points;

namespace Brimeto.Ssi.Interfaces.Scanner
{
    /// <summary>
    /// Event arguments used for <see cref="ISsiScanner.ScanData"/>.
    /// </summary>
    public class ScanDataEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of this class with new data from the scanner.
        /// </summary>
        /// <param name="points">Data from the scanner. Chunk of Points</param>
        /// <param name="format">Points format example: <see cref="PointFormatType.CartesianCoordinatesAndLuminance"/></param>
        public ScanDataEventArgs(IEnumerable<I3DPoint> points, PointFormatType format)
        {
            // A null sequence is rejected, while an empty one is accepted and yields an empty
            // point set.
            if (points == null)
                throw new ArgumentNullException("Points");

            // Copying into an array snapshots the sequence once, so a lazy or reused source cannot
            // change the points after the event is raised and handlers can enumerate repeatedly.
            PointSet = new Collection<I3DPoint>(points.ToArray());
            PointFormatType = format;
        }

        /// <summary>
        /// Data from the scanner.
        /// </summary>
        public IEnumerable<I3DPoint> PointSet { get; private set; }

        /// <summary>
        /// Point format from instrument.
        /// </summary>
        public PointFormatType PointFormatType { get; private set; }
    }
}
