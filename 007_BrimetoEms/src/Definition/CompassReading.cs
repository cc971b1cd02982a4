using System;
using System.Globalization;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// A compass reading.
    /// </summary>
    [Cross.Code(Cross.Developers.Peter | Cross.Developers.Joshua | Cross.Developers.Alex)]
    public class CompassReading : SensorReadingBase
    {
        /// <summary>
        /// Azimuth angle from plane north in degrees.
        /// </summary>
        public double Azimuth { get; private set; }

        /// <summary>
        /// Pitch.
        /// </summary>
        public double Pitch { get; private set; }

        /// <summary>
        /// Roll.
        /// </summary>
        public double Roll { get; private set; }

        /// <summary>
        /// Construct a compass reading.
        /// </summary>
        public CompassReading(double azimuth, double pitch, double roll,
            DateTime timeStamp, bool isValid)
            : base(timeStamp, timeStamp, isValid)
        {
            Azimuth = azimuth;
            Pitch = pitch;
            Roll = roll;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "[Compass:\n Azimuth={0},\n Pitch={1},\n Roll={2},\n Time={3}\n IsValid={4}\n]"
                , Azimuth, Pitch, Roll, TimeStampStart, IsValid);
        }
    }
}
