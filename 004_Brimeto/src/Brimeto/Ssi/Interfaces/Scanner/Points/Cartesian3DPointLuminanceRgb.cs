/*
 * Adds red, green and blue bytes to the luminance point; coordinates and luminance go through the
 * base constructors, and the color channels stay settable afterwards.
 */
using Brimeto.Ssi.Interfaces.Utilities.Color;
using Brimeto.Ssi.Interfaces.Utilities.Point;

namespace Brimeto.Ssi.Interfaces.Scanner.Points
{
    public class Cartesian3DPointLuminanceRgb : Cartesian3DPointAndLuminance, IRGBColorModel
    {
        public Cartesian3DPointLuminanceRgb(double x, double y, double z, byte luminance, byte red, byte green, byte blue)
            : base(x, y, z, luminance)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public Cartesian3DPointLuminanceRgb(ICartesian3DPoint coordinates, byte luminance, IRGBColorModel color)
            : base(coordinates, luminance)
        {
            // The color argument is read without a null check, so a null color throws
            // NullReferenceException here.
            Red = color.Red;
            Green = color.Green;
            Blue = color.Blue;
        }

        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
    }
}
