/*
 * Tracks progress toward a fixed three-dimensional destination from a stream of position fixes.
 * Each Step shifts the current position into the previous one, stores the new fix, derives a turn
 * angle from the direction of travel against the direction to the destination, then computes
 * distances, grid offsets and a front/left split of the horizontal distance. Step returns the
 * instance itself, so callers read results from its properties after each call, and state carries
 * over between calls.
 */
namespace Brimeto.Ems.Internal
{
    using Base.Interfaces;
    using Cross;
    using Cross.Mathematic;
    using System;
    using System.Globalization;

    [Code(Developers.Peter)]
    internal class NaviCalculator : INaviCalculator, INaviProgressInfo
    {
        public const int Dimensions = 3;
        public const double FilterThreshold = 0.001;

        /// <summary>
        /// On the first call the previous position is still the zero array, so the delta would
        /// measure from the origin rather than real travel; the angle is forced to 0 instead.
        /// </summary>
        private bool IsFirstStep;

        public double[] DestPoint
        {
            get;
            private set;
        }

        public double[] CurrPosition
        {
            get;
            private set;
        }

        public double[] PrePostion
        {
            get;
            private set;
        }

        public NaviCalculator(double[] dest)
        {
            Requires.Argument(dest.Length == Dimensions, "destination",
                "The length of parameter should be 3");

            DestPoint = dest;
            PrePostion = new double[Dimensions];
            CurrPosition = new double[Dimensions];
            IsFirstStep = true;
        }

        public INaviProgressInfo Step(double x, double y, double z)
        {
            Array.Copy(CurrPosition, PrePostion, Dimensions);
            CurrPosition[0] = x;
            CurrPosition[1] = y;
            CurrPosition[2] = z;

            double deltaX = CurrPosition[0] - PrePostion[0];
            double deltaY = CurrPosition[1] - PrePostion[1];

            if (IsFirstStep)
            {
                TurnAngle = 0;
                IsFirstStep = false;
            }
            else
            {
                //Avoid sharp jitters
                if (!(Math.Abs(deltaX) < FilterThreshold && Math.Abs(deltaY) < FilterThreshold))
                {
                    // Skipped only when both X and Y moved less than FilterThreshold, which leaves
                    // the earlier angle in place; e.g. a delta of 0.0005, 0.002 still recomputes
                    // because Y exceeds it. The result is converted to whole degrees.
                    TurnAngle = Math.Round(MathTool.Angle(deltaX, deltaY,
                        DestPoint[0] - CurrPosition[0], DestPoint[1] - CurrPosition[1]) * 180 / Math.PI, 0);
                }
            }

            HoriDist = MathTool.Distance(DestPoint[0], DestPoint[1], CurrPosition[0], CurrPosition[1]);
            SlopeDist = MathTool.Distance(DestPoint[0], DestPoint[1], DestPoint[2],
                CurrPosition[0], CurrPosition[1], CurrPosition[2]);

            GridXOffset = DestPoint[0] - CurrPosition[0];
            GridYOffset = DestPoint[1] - CurrPosition[1];
            VertOffset = DestPoint[2] - CurrPosition[2];

            double angle = TurnAngle / 180 * Math.PI;
            // Uses the rounded angle converted back to radians; e.g. HoriDist 10 and TurnAngle 60
            // give ToFront 5 and temp about 8.66.
            ToFront = HoriDist * Math.Cos(angle);

            double temp = HoriDist * Math.Sin(angle);
            // ToLeft keeps the size of temp but is positive when temp and ToFront share a sign
            // (zero counts with either) and negative otherwise: 60 degrees gives +8.66, 120 gives
            // ToFront -5 and ToLeft -8.66, -60 gives -8.66.
            ToLeft = ((temp >= 0 && ToFront >= 0) || (temp <= 0 && ToFront <= 0) ? 1 : -1) * Math.Abs(temp);

            return this;
        }

        public double ToFront
        {
            get;
            private set;
        }

        public double ToLeft
        {
            get;
            private set;
        }

        public double HoriDist
        {
            get;
            private set;
        }

        public double VertOffset
        {
            get;
            private set;
        }

        public double SlopeDist
        {
            get;
            private set;
        }

        public double TurnAngle
        {
            get;
            private set;
        }

        public double GridXOffset
        {
            get;
            private set;
        }

        public double GridYOffset
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "F:{0:F2},L:{1:F2},H:{2:F2},V:{3:F2},S:{4:F2},Turn:{5:F2},GridX:{6:F2},GridY:{7:F2}; "
                + "CurrentPosition:{8:F2},{9:F2},{10:F2}; "
                + "Destination:{11:F2},{12:F2},{13:F2};",
                ToFront, ToLeft, HoriDist, VertOffset, SlopeDist, TurnAngle, GridXOffset, GridYOffset,
                CurrPosition[0], CurrPosition[1], CurrPosition[2],
                DestPoint[0], DestPoint[1], DestPoint[2]);
        }
    }
}
