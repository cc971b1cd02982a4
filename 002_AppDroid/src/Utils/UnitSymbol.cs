/*
 * Supplies unit symbols and formats: angle symbols with a degrees-minutes-seconds pattern, Android
 * string resource ids for length and area units, and literal symbols for percent, temperature and
 * pressure. It also sets two four-step size scales for text and icons.
 */
using App.Services;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using System;

namespace App.Droid.Utils
{
    /// <summary>
    /// 单位符号
    /// </summary>
    public class UnitSymbol
    {
        public static string degree = "°";
        public static string minute = "'";
        public static string second = "\"";
        public static string gon = "g";

        /// <summary>
        /// Concatenation gives 000°00'00.000000", meaning three-digit degrees, two-digit minutes
        /// and seconds with six decimals. This field, dFormat and gFormat copy the symbol values at
        /// type initialization, so reassigning degree later leaves them unchanged.
        /// </summary>
        public static string dmsFormat = "000" + degree + "00" + minute + "00.000000" + second;
        public static string dFormat = degree;
        public static string gFormat = gon;

        /// <summary>
        /// These are resource ids, not text, and must be resolved through Android resources before
        /// display.
        /// </summary>
        public static int mFormat = Resource.String.FormatM;
        public static int ftFormat = Resource.String.FormatFt;
        public static int ftUSFormat = Resource.String.FormatFtUS;
        public static int smFormat = Resource.String.FormatSm;
        public static int sfFormat = Resource.String.FormatSf;
        public static int syFormat = Resource.String.FormatSy;
        public static int muFormat = Resource.String.FormatMu;
        public static int hecFormat = Resource.String.FormatHec;
        
        public static string percentFormat = "%";
        public static string celsiusFormat = "°C";
        public static string fahrenheitFormat = "°F";
        public static string pascalFormat = "Pa";
        public static string millibarFormat = "mbar";
        public static string inchMercuryFormat = "inHg";
        public static string millimeterMercuryFormat = "mmHg";
    }

    /// <summary>
    /// Four text sizes rising from 8 for small to 18 for extra large.
    /// </summary>
    public class LayoutTextSize
    {
        public static float sizeSmall = 8f;
        public static float sizeNormal = 12f;
        public static float sizeLarge = 16f;
        public static float sizeXlarge = 18f;
    }

    /// <summary>
    /// Four icon sizes rising from 28 for small to 52 for extra large.
    /// </summary>
    public class LayoutIconSize
    {
        public static float sizeSmall = 28f;
        public static float sizeNormal = 40f;
        public static float sizeLarge = 48f;
        public static float sizeXlarge = 52f;
    }
}
