/*
 * Holds the parameters of a plane adjustment in projected coordinates: an origin, a north and east
 * translation, a rotation and a scale factor. The values can only be set at construction. The
 * public constructor checks all six and sets Type to Plane. The private one backs None, whose
 * numeric fields all hold the Double_CoreX_Missing marker.
 */
namespace Brimeto.Ems.Lsi
{
    using System;
    using Cross;
    using Units;


    using static Cross.Defaults;

    /// <summary>
    /// Defines a two-dimensional linear transformation in projected space.
    /// </summary>
    [Code(Developers.Peter)]
    public class HorizontalAdjustment
    {
        /// <summary>
        /// Every number is set to the missing marker rather than 0, so None carries no usable
        /// parameters and callers tell it apart through Type.
        /// </summary>
        private HorizontalAdjustment()
        {
            Type = HorizontalAdjustmentTypes.None;
            OriginEast = Double_CoreX_Missing;
            OriginNorth = Double_CoreX_Missing;
            TranslationNorth = Double_CoreX_Missing;
            TranslationEast = Double_CoreX_Missing;
            Rotation = (Radian)Double_CoreX_Missing;
            ScaleFactor = Double_CoreX_Missing;
        }

        /// <summary>
        /// Arguments come north before east. Each must pass IsValidCoreXValue, including the
        /// rotation's underlying value.
        /// </summary>
        public HorizontalAdjustment(double originNorth, double originEast, double translationNorth,
                                                        double translationEast, Radian rotation, double scaleFactor)
        {
            Requires.Argument(IsValidCoreXValue(originNorth), "originNorth", "originNorth has to be a valid value");
            Requires.Argument(IsValidCoreXValue(originEast), "originEast", "originEast has to be a valid value");
            Requires.Argument(IsValidCoreXValue(translationNorth), "translationNorth", "translationNorth has to be a valid value");
            Requires.Argument(IsValidCoreXValue(translationEast), "translationEast", "translationEast has to be a valid value");
            Requires.Argument(IsValidCoreXValue(rotation.Value), "rotation", "rotation has to be a valid value");
            Requires.Argument(IsValidCoreXValue(scaleFactor), "scaleFactor", "scaleFactor has to be a valid value");

            Type = HorizontalAdjustmentTypes.Plane;
            OriginEast = originEast;
            OriginNorth = originNorth;
            TranslationNorth = translationNorth;
            TranslationEast = translationEast;
            Rotation = rotation;
            ScaleFactor = scaleFactor;
        }

        public HorizontalAdjustmentTypes Type { get; private set; }
        public double OriginNorth { get; private set; }
        public double OriginEast { get; private set; }
        public double TranslationNorth { get; private set; }
        public double TranslationEast { get; private set; }
        public Radian Rotation { get; private set; }
        public double ScaleFactor { get; private set; }

        /// <summary>
        /// Shared instance whose Type is None.
        /// </summary>
        public static readonly HorizontalAdjustment None = new HorizontalAdjustment();
    }



}
