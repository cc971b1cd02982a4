/*
 * Maps an NMEA satellite PRN byte to a constellation name and a satellite number by checking fixed
 * PRN ranges.
 */
using System;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// This class is implemented in accordance with the official NMEA documentation.
    /// </summary>
    [Cross.Code(Cross.Developers.Peter)]
    public static class NmeaSats
    {
        private const byte GpsMinPRN = 1;
        private const byte GpsMaxPRN = 32;

        private const byte SbasMinPRN = 33;
        private const byte SbasMaxPRN = 64;

        private const byte GlonassMinPRN = 65;
        private const byte GlonassMaxPRN = 96;

        private const byte QzssMinPRN = 193;
        private const byte QzssMaxPRN = 200;
        private const byte QzssPRNModifier = 192; // PRN = QZSS PRN # - 192

        private const byte BeidouMinPRN = 201;
        private const byte BeidouMaxPRN = 235;

        /// <summary>
        /// Ranges are checked in order: 1–32 GPS, 33–64 SBAS, 65–96 GLONASS, 193–200 QZSS, 201–235
        /// BeiDou. Only QZSS is renumbered, so 193 becomes 1 and 200 becomes 8; every other range
        /// keeps the PRN. A PRN outside every range, such as 0 or 150, returns "Invalid" with the
        /// original number.
        /// </summary>
        public static SVID GetSvidFromPRN(byte prn)
        {
            string type = "Invalid";
            byte number = prn;
            if (prn >= GpsMinPRN && prn <= GpsMaxPRN)
                type = "GPS";
            else if (prn >= SbasMinPRN && prn <= SbasMaxPRN)
                type = "SBAS";
            else if (prn >= GlonassMinPRN && prn <= GlonassMaxPRN)
                type = "GLONASS";
            else if (prn >= QzssMinPRN && prn <= QzssMaxPRN)
            {
                type = "QZSS";
                number -= QzssPRNModifier;
            }
            else if (prn >= BeidouMinPRN && prn <= BeidouMaxPRN)
                type = "BeiDou";
            return new SVID { Type = type, Number = number };
        }

        public struct SVID
        {
            public string Type;
            public byte Number;
        }
    }
}
