/*
 * Holds two port keys in ParameterKeysAdb and an immutable screen description. The screen's pixel
 * counts and per-axis DPI give its physical width, height and diagonal in inches.
 */
using System;
using System.Runtime.CompilerServices;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Bsi.Device
{
    [Code(Developers.Joshua)]
    public class ParameterKeysAdb
    {
        public static readonly string kOriginalPort = "original_port";
        public static readonly string kForwardPort = "forward_port";
    }

    [Code(Developers.Peter)]
    public class Screen
    {
        public Screen(int width, int height, float xdpi, float ydpi)
        {
            WidthPixels = width;
            HeightPixels = height;
            Xdpi = xdpi;
            Ydpi = ydpi;
        }

        public int HeightPixels { get; private set; }

        public int WidthPixels { get; private set; }

        public float Xdpi { get; private set; }

        public float Ydpi { get; private set; }

        /// <summary>
        /// Pythagoras on the per-axis inch sizes: 1080x1920 pixels at 480 dpi on both axes gives
        /// 2.25 and 4 inches, so about 4.59 inches.
        /// </summary>
        public double SizeInches()
        {
            // Diagonal: Width ^2 + Height ^2 = Inches ^2
            return Math.Sqrt(Math.Pow(WidthInches(), 2) + Math.Pow(HeightInches(), 2));
        }

        /// <summary>
        /// An int divided by a float gives a float, so nothing is truncated; a zero DPI yields
        /// Infinity or NaN instead of throwing.
        /// </summary>
        public double WidthInches()
        {
            return WidthPixels/Xdpi;
        }

        public double HeightInches()
        {
            return HeightPixels/Ydpi;
        }
    }
}
