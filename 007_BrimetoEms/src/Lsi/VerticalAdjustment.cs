/*
 * Holds one of three vertical adjustment models, chosen by constructor: none, a constant, or an
 * inclined plane given by an origin, north and east slopes and a constant. Every number the chosen
 * model does not use holds the Double_CoreX_Missing marker, not 0, so readers must check Type
 * before using a value. All values are fixed at construction.
 */
namespace Brimeto.Ems.Lsi
{
    using System;
    using Cross;

    using static Cross.Defaults;
    /// <summary>
    /// Defines a linear model of vertical adjustment in local space.
    /// </summary>
    /// <remarks>
    /// Each linear model expresses a change in projected height from a reference or location height to a computed height.
    /// </remarks>
    [Code(Developers.Peter)]
    public class VerticalAdjustment
    {

        /// <summary>
        /// Shared instance whose Type is None; all five numbers hold the missing marker.
        /// </summary>
        public static readonly VerticalAdjustment None = new VerticalAdjustment();

        /// <summary>
        /// Backs only None.
        /// </summary>
        private VerticalAdjustment()
        {
            Type = VerticalAdjustmentTypes.None;
            OriginNorth = Double_CoreX_Missing;
            OriginEast = Double_CoreX_Missing;
            SlopeNorth = Double_CoreX_Missing;
            SlopeEast = Double_CoreX_Missing;
            Constant = Double_CoreX_Missing;
        }
        /// <summary>
        /// Constant model: only the constant is checked and stored, and the origin and slopes are
        /// set to the missing marker.
        /// </summary>
        public VerticalAdjustment(double constant)
        {
            Requires.Argument(IsValidCoreXValue(constant),"constant", "the constant has to be a valid value when the type is VerticalAdjustmentTypes.Constant");
            Type = VerticalAdjustmentTypes.Constant;
            Constant = constant;
            OriginNorth = Double_CoreX_Missing;
            OriginEast = Double_CoreX_Missing;
            SlopeNorth = Double_CoreX_Missing;
            SlopeEast = Double_CoreX_Missing;
        }

        /// <summary>
        /// Inclined-plane model: all five arguments must pass IsValidCoreXValue. As in
        /// HorizontalAdjustment, the origin is given north first.
        /// </summary>
        public VerticalAdjustment(double originNorth, double originEast, double slopeNorth, double slopeEast, double constant)
        {
            Requires.Argument(IsValidCoreXValue(constant), "constant", "the constant has to be a valid value when the type is VerticalAdjustmentTypes.InclinedPlane");
            Requires.Argument(IsValidCoreXValue(constant), "constant", "the constant has to be a valid value when the type is VerticalAdjustmentTypes.InclinedPlane");
            Requires.Argument(IsValidCoreXValue(originEast), "originEast", "the originEast has to be a valid value when the type is VerticalAdjustmentTypes.InclinedPlane");
            Requires.Argument(IsValidCoreXValue(originNorth), "originNorth", "the originNorth has to be a valid value when the type is VerticalAdjustmentTypes.InclinedPlane");
            Requires.Argument(IsValidCoreXValue(slopeEast), "slopeEast", "the slopeEast has to be a valid value when the type is VerticalAdjustmentTypes.InclinedPlane");
            Requires.Argument(IsValidCoreXValue(slopeNorth), "slopeNorth", "the slopeNorth has to be a valid value when the type is VerticalAdjustmentTypes.InclinedPlane");

            Type = VerticalAdjustmentTypes.InclinedPlane;
            OriginNorth = originNorth;
            OriginEast = originEast;
            SlopeNorth = slopeNorth;
            SlopeEast = slopeEast;
            Constant = constant;
        }

        /// <summary>
        /// Type decides which numbers are meaningful: None uses none of them, Constant uses only
        /// Constant, and InclinedPlane uses all five.
        /// </summary>
        public VerticalAdjustmentTypes Type { get; private set; }
        public double OriginNorth { get; private set; }

        public double OriginEast { get; private set; }

        public double SlopeNorth { get; private set; }

        public double SlopeEast { get; private set; }

        public double Constant { get; private set; }
    }
}
