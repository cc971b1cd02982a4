using System;

using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
	[Code( Developers.Peter )]
	class PolylineD
	{
		/// <summary>
		/// Gets the length of the polyline.
		/// </summary>
		/// <param name="x">X-coordinates of the polyline points.</param>
		/// <param name="y">Y-coordinates of the polyline points.</param>
		/// <returns>Length of the polyline.</returns>
		public static double Length( double[] x, double[] y )
		{
			double length = 0;

			// Fewer than two points have no segments, so the length stays 0.
			if( x.Length > 1 )
			{
				for( int i = 1; i < x.Length; i++ )
				{
					// Distance between i and i - 1 point

					double x2x1 = x[ i-1 ] - x[ i ];
					double y2y1 = y[ i-1 ] - y[ i ];

					length += Math.Sqrt( x2x1*x2x1 + y2y1*y2y1 );
				}
			}

			return length;
		}

		/// <summary>
		/// Returns a position on a polyline based on a distance from the polyline start point.
		/// </summary>
		/// <param name="x">Points x-coordinates.</param>
		/// <param name="y">Points y-coordinates.</param>
		/// <param name="position">Distance from the polyline start.</param>
		/// <returns>Position on the polyline at the given distance from the polyline start.</returns>
		/// <remarks>If the polyline is not long enough to reach the distance, the position is extrapolated along the direction of the last segment.</remarks>
		public static PointD PositionAtPosition( double[] x, double[] y, double position )
		{
			// Needs at least one segment and matching coordinate counts before the loop reads
			// x[i-1] and y[i].
			Cross.Requires.Argument( x.Length >= 2 && y.Length >= 2 && x.Length == y.Length,
				"x,y", "Given coordinates do not represent a polyline." );

			double lengthFromStart = 0;

			for( int i = 1; i < x.Length; i++ )
			{
				double x2x1 = x[ i-1 ] - x[ i ];
				double y2y1 = y[ i-1 ] - y[ i ];

				double distance = Math.Sqrt( x2x1*x2x1 + y2y1*y2y1 );

				// Strict comparison: a position landing exactly on a vertex is taken from the
				// start of the next segment. A negative position is handled by the first segment
				// and lands before its start point.
				if( lengthFromStart + distance > position )
				{
					LineD  currentSegment = new LineD( new PointD( x[ i-1 ], y[ i-1 ] ), new PointD( x[ i ], y[ i ] ) );

					// Example: points (0,0), (3,4), (3,10) with position 7. The first segment
					// (length 5) is passed, then the offset 2 along (0,1) gives (3,6).
					double distanceFromSegmentStart = position - lengthFromStart;
					Vector2D positionOffset = currentSegment.Direction.Normalize()*distanceFromSegmentStart;

					return currentSegment.Point1 + positionOffset;
				}
				else
					lengthFromStart += distance;
			}

			// Position is beyond the end of the polyline, extend the last segment in its direction
			LineD lastLine = new LineD( new PointD( x[x.Length-2], y[x.Length-2] ), new PointD( x[x.Length-1], y[x.Length-1]  ) );

			return new PointD( x[x.Length-1], y[x.Length-1] ) + lastLine.Direction.Normalize()*( position - lengthFromStart );
		}
	}
}
