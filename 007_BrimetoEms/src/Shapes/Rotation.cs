using System;

using Brimeto.Ems.Cross;

using Brimeto.Ems.Units;

namespace Brimeto.Ems.Shapes
{
	[Code( Developers.Peter )]
	class Rotation
	{
		/// <summary>
		/// Rotates a point around another point.
		/// </summary>
		/// <param name="angle">An angle around which the point is rotated.</param>
		/// <param name="center">A point around which to rotate.</param>
		/// <param name="point"> The point to rotate.</param>
		/// <returns>A new point that is a rotation of the given point around the center point.</returns>
		public static PointD RotateAroundPoint( Radian angle, PointD center, PointD point )
		{
			// Positive angles turn clockwise in y-up axes. Rotating (1,0) by 90° around the origin
			// gives (0,-1).
			double sin = Math.Sin( angle.Value );
			double cos = Math.Cos( angle.Value );

			double x = center.X + ( cos*( point.X - center.X ) + sin*( point.Y - center.Y ) );
			double y = center.Y + ( -sin*( point.X - center.X ) + cos*( point.Y - center.Y ) );

			return new PointD(x, y);
		}

		public static PointD[] RotateAroundPoint( Radian angle, PointD center, PointD[] points)
		{
			// Sine and cosine are computed once for the whole array. The result is a new array of
			// the same length, and an empty input gives an empty result.
			double sin = Math.Sin( angle.Value );
			double cos = Math.Cos( angle.Value );

			PointD[] newPoints = new PointD[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				// Same formula as the single-point overload, so both must change together.
				double x = center.X + (cos * (points[i].X - center.X) + sin * (points[i].Y - center.Y));
				double y = center.Y + (-sin * (points[i].X - center.X) + cos * (points[i].Y - center.Y));

				newPoints[i] = new PointD(x, y);
			}

			return newPoints;
		}
	}
}
