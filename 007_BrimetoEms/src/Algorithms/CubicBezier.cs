using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Algorithms
{
    /// <summary>
    ///     Cubic Bezier timing curve through (0,0) and (1,1) with two control points;
    ///     computes the y value for a given x value.
    /// </summary>
    [Code(Developers.Peter)]
    internal class CubicBezier
    {
        private double ax, bx, cx;

        private double ay, by, cy;


        /// <summary>
        /// Control points on the diagonal give x(t) = y(t), so ComputeY returns x.
        /// </summary>
        public static CubicBezier CreateLinear()
        {
            return new CubicBezier(0.25f, 0.25f, 0.75f, 0.75f);
        }

        public static CubicBezier CreateEase()
        {
            return new CubicBezier(0.25f, 0.1f, 0.25f, 1f);
        }

        /// <summary>
        /// These are power-basis coefficients with the end points fixed at (0,0) and (1,1), so a +
        /// b + c = 1. For CreateEase: cx = 0.75, bx = -0.75, ax = 1; cy = 0.3, by = 2.4, ay = -1.7.
        /// </summary>
        public CubicBezier(float x1, float y1, float x2, float y2)
        {
            cx = 3.0*x1;
            bx = 3.0*(x2 - x1) - cx;
            ax = 1.0 - cx - bx;

            cy = 3.0*y1;
            by = 3.0*(y2 - y1) - cy;
            ay = 1.0 - cy - by;
        }

        public double ComputeY(double x, double epsilon)
        {
            return sampleCurveY(solveCurveX(x, epsilon));
        }

        private double sampleCurveX(double t)
        {
            return ((ax*t + bx)*t + cx)*t;
        }

        private double sampleCurveY(double t)
        {
            return ((ay*t + by)*t + cy)*t;
        }

        private double sampleCurveDerivativeX(double t)
        {
            return (3.0*ax*t + 2.0*bx)*t + cx;
        }

        // Given an x value, find a parametric value it came from.
        private double solveCurveX(double x, double epsilon)
        {
            double t0;
            double t1;
            // Newton starts from t = x, which is already exact for the linear curve.
            double t2 = x;
            double x2;
            double d2;
            int i;

            // First try a few iterations of Newton's method -- normally very fast.
            for (i = 0; i < 8; i++)
            {
                x2 = sampleCurveX(t2) - x;
                if (Math.Abs(x2) < epsilon)
                    return t2;

                d2 = sampleCurveDerivativeX(t2);
                // A near-flat slope would make the Newton step blow up, so the search switches to
                // bisection.
                if (Math.Abs(d2) < 0.000001)
                    break;
                t2 = t2 - x2/d2;
            }

            // Fall back to the bisection method for reliability.
            t0 = 0.0;
            t1 = 1.0;
            t2 = x;

            // Inputs outside 0..1 clamp to the end parameters.
            if (t2 < t0) return t0;
            if (t2 > t1) return t1;

            while (t0 < t1)
            {
                x2 = sampleCurveX(t2);
                if (Math.Abs(x2 - x) < epsilon)
                    return t2;
                if (x > x2)
                    t0 = t2;
                else
                    t1 = t2;

                t2 = (t1 - t0)*.5 + t0;
            }

            return t2; // Failure.
        }
    }
}
