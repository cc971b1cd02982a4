using System;
using System.Collections.Generic;
using System.Globalization;
using Brimeto.Ems.Cross.Mathematic;


namespace App.Services.Interface
{
    /// <summary>
    /// StakeoutCalculator is used to deal with the dynamic part and provide all the information needed for invoke the trinavi.
    /// </summary>
    public class StakeoutCalculator : IStakeoutCalculator, IStakeoutProgressInfo
    {
        /// <summary>
        /// Indicate the dimension of the 3D point.
        /// Vector whose dimension value is 3
        /// </summary>
        public const int Dimensions = 3;
        /// <summary>
        /// True until the first Step call, because no earlier position exists before then.
        /// </summary>
        private bool IsFirstStep;
        /// <summary>
        /// Moves smaller than 0.001 on both X and Y keep the previous TurnAngle, since a direction
        /// taken from such tiny moves would jitter.
        /// </summary>
        private readonly double FilterThreshold;

        /// <summary>
        /// Gets the Destination Point
        /// </summary>
        public double[] DestPoint { get; private set; }
        /// <summary>
        /// Gets the Current Position
        /// </summary>
        public double[] CurrPosition { get; private set; }
        /// <summary>
        /// Gets the Preveous Postion
        /// </summary>
        public double[] PrePostion { get; private set; }
        /// <summary>
        /// Gets the horizontal tolerance
        /// </summary>
        public double HTolerance { get; private set; }

        /// <summary>
        /// Construct of StakeoutCalculator
        /// </summary>
        /// <param name="destX">x or east coordinate of the destination point</param>
        /// <param name="destY">y or north coordinate of the destination point</param> 
        /// <param name="destZ">z or elevation of the destination point</param>
        /// <param name="hTolerance">The horizontal tolerence</param>
        public StakeoutCalculator(double destX, double destY, double destZ, double hTolerance)
        {
            // The order is X (east), Y (north), Z (elevation), the same order Step uses for
            // CurrPosition.
            DestPoint = new[] {destX, destY, destZ};
            PrePostion = new double[Dimensions];
            CurrPosition = new double[Dimensions];
            HTolerance = hTolerance;

            IsFirstStep = true;
            FilterThreshold = 0.001;

        }

        /// <summary>
        /// To calculate all the data
        /// </summary>
        /// <param name="x">x or east coordinate of the current point</param>
        /// <param name="y">y or north coordinate of the current point</param> 
        /// <param name="z">z or elevation of the current point</param>     
        /// <returns>Whether reaching to tolerance value or not </returns>

        public bool Step(double x, double y, double z)
        {
            //Records the Current Position
            Array.Copy(CurrPosition, PrePostion, Dimensions);

            // The previous values were copied to PrePostion above. That copy must come before
            // these writes, or dx and dy would always be zero.
            CurrPosition[0] = x;
            CurrPosition[1] = y;
            CurrPosition[2] = z;

            //region Calculate the Turn Angle
            double dx = CurrPosition[0] - PrePostion[0];

            double dy = CurrPosition[1] - PrePostion[1];

            // On the first step the previous position is still all zeros, so the turn angle is set
            // to 0 rather than computed from a move starting at the origin.
            if (IsFirstStep)
            {
                TurnAngle = 0.0;
                IsFirstStep = false;
            }
            else
            {
                // The turn angle is measured between the direction just walked (dx, dy) and the
                // direction to the target, and is rounded to whole degrees.
                if (Math.Abs(dx) >= FilterThreshold || Math.Abs(dy) >= FilterThreshold)
                {
                    TurnAngle =
                        Math.Round(MathTool.Angle(dx, dy, DestPoint[0] - CurrPosition[0], DestPoint[1] - CurrPosition[1]) *
                                     180.0 / Math.PI);
                }
            }
            //endregion

            //Calculate the HoriDistance
            HoriDist = MathTool.Distance(DestPoint[0], DestPoint[1], CurrPosition[0], CurrPosition[1]);

            //Calculate the SlopeDist
            SlopeDist = MathTool.Distance(DestPoint[0], DestPoint[1], DestPoint[2], CurrPosition[0], CurrPosition[1],
                CurrPosition[2]);

            // Each offset is the destination minus the current value, so a positive number means
            // the target lies further along that axis.
            GridXOffset = DestPoint[0] - CurrPosition[0];
            GridYOffset = DestPoint[1] - CurrPosition[1];
            VertOffset = DestPoint[2] - CurrPosition[2];

            //Calculate the ToFront
            double angle = TurnAngle / 180.0 * Math.PI;
            // Example: HoriDist 10 with TurnAngle 60 gives ToFront 5, and the sideways part is
            // about 8.66.
            ToFront = HoriDist * Math.Cos(angle);

            //Calculate the ToLeft
            // Positive is left of the direction walked, ahead of the user or behind.
            ToLeft = HoriDist * Math.Sin(angle);

            //whether reached to the destination point
            Reached = HoriDist < HTolerance;

            // True only when the horizontal distance is strictly below HTolerance; the height
            // difference is not considered.
            return Reached;
        }

        /// <summary>
        /// ToFront indicator
        /// </summary>
        public double ToFront { get; private set; }
        /// <summary>
        ///ToLeft indicator
        /// </summary>
        public double ToLeft { get; private set; }
        /// <summary>
        /// HorizontalDistance indicator
        /// </summary>
        public double HoriDist { get; private set; }
        /// <summary>
        /// Vertical Offset
        /// </summary>
        public double VertOffset { get; private set; }
        /// <summary>
        /// SlopeDistance indicator
        /// </summary>
        public double SlopeDist { get; private set; }
        /// <summary>
        /// TurnAngle indicator
        /// </summary>
        public double TurnAngle { get; private set; }
        /// <summary>
        /// X or east or GridX or GridEast  offset indicator
        /// </summary>
        public double GridXOffset { get; private set; }
        /// <summary>
        /// Y or north or GridY or GridNorth  offset indicator
        /// </summary>
        public double GridYOffset { get; private set; }
        /// <summary>
        /// Gets whether the distance is within the target tolerence
        /// </summary>
        public bool Reached { get; private set; }

        public double Tolerance => HTolerance;

        public DiffCoordinateInfo DiffDisplayCoordinateInfo =>
            new DiffCoordinateInfo { North = GridYOffset, East = GridXOffset, Up = VertOffset, Accuracy = HoriDist };

        public StakeoutDistanceInfo DistanceInfo => new StakeoutDistanceInfo { ForwardBackward = ToFront, LeftRight = ToLeft };

        /// <summary>
        /// A bare destination point has no station or offset.
        /// </summary>
        public StakeoutTargetInfo TargetInfo => null;

        /// <summary>
        /// The current position; its station and offset are NaN, as no route is known here.
        /// </summary>
        public AlignmentCoordInfo CurrentAlignmentStationInfo => new AlignmentCoordInfo
        {
            Station = double.NaN, Offset = double.NaN, North = CurrPosition[1], East = CurrPosition[0], Elevation = CurrPosition[2]
        };

        public CenterLineOffsetInfo CenterLineOffsetInfo => null;

        public List<App.Services.Poco.PointPoco> CrossSectinInfo => null;

        /// <summary>
        /// Formating to string
        /// </summary>
        /// <returns>StakeoutCalculator as string</returns>
        public override string ToString()
        {
            // Uses the invariant culture so the decimal separator does not change with the device
            // locale; Reached is argument 14 but is printed first.
            return string.Format(CultureInfo.InvariantCulture,
                "Reached:{14},F:{0:F2},L:{1:F2},H:{2:F2},V:{3:F2},S:{4:F2},Turn:{5:F2},GridX:{6:F2},GridY:{7:F2}; "
                + "CurrentPosition:{8:F2},{9:F2},{10:F2}; Destination:{11:F2},{12:F2},{13:F2};",
                ToFront, ToLeft, HoriDist, VertOffset, SlopeDist, TurnAngle, GridXOffset, GridYOffset, CurrPosition[0],
                CurrPosition[1], CurrPosition[2], DestPoint[0], DestPoint[1], DestPoint[2], Reached);
        }
    }
}
