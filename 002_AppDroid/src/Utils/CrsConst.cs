/*
 * Lists the names of four geographic coordinate systems and six ellipsoids, and each static
 * constructor gathers its names into a list in a fixed order.
 */
using App.Services.Utils;

using System.Collections.Generic;

namespace App.Droid.Utils
{
    public class CoordSysGeographic
    {
        /// <summary>
        /// The string fields are written below this constructor, but their initializers still run
        /// before its body, so the list receives the four names rather than nulls.
        /// </summary>
        static CoordSysGeographic()
        {
            GeographicList = new List<string>
            {
                Beijing1954,
                Xian1980,
                CGCS2000,
                WGS84
            };
        }

        // < Geographic Coodindate system>
        public static readonly string Beijing1954 = "China/Beijing 1954";
        public static readonly string Xian1980 = "Xian 1980";
        public static readonly string CGCS2000 = "China/CGCS2000";
        public static readonly string WGS84 = "WGS 84";
        public static readonly List<string> GeographicList;
        /// <summary>
        /// Unlike CGCS2000 it has no China/ prefix, matching the CGCS2000 zone keyword in
        /// AtomConst.ZoneKeywordList.
        /// </summary>
        public static readonly string CGCS2000_Zone = "CGCS2000";
    }

    public class EllipsoidTypeUsed
    {
        static EllipsoidTypeUsed()
        {
            // Builds six ellipsoid names in this order; the readonly field fixes the reference,
            // not the list contents.
            ellipsoidTypeList = new List<string>()
            {
                CGCS2000,
                Krassowsky1940,
                WGS84,
                WGS72,
                IAG1975,
                GRS1980
            };
        }

        // < Ellipsoid Type >
        public static readonly string CGCS2000 = "CGCS2000 (China)";
        public static readonly string Krassowsky1940 = "Krassovsky 1940";
        public static readonly string WGS84 = "World Geodetic System 1984";
        public static readonly string WGS72 = "World Geodetic System 1972";
        public static readonly string IAG1975 = "IAG 1975";
        public static readonly string GRS1980 = "Geodetic Ref System 1980 (China)";

        public static readonly List<string> ellipsoidTypeList;
    }
}
