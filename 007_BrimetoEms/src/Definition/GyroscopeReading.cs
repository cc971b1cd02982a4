using System;
using System.Globalization;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// A gyroscope reading.
    /// </summary>
    [Cross.Code(Cross.Developers.Peter | Cross.Developers.Joshua | Cross.Developers.Alex)]
    public class GyroscopeReading : SensorReadingBase
    {
        /// <summary>
        /// Angular velocity in degree per second about x-axis.
        /// </summary>
        public double Palstance_X { get; private set; }

        /// <summary>
        /// Angular velocity in degree per second about y-axis.
        /// </summary>
        public double Palstance_Y { get; private set; }

        /// <summary>
        /// Angular velocity in degree per second about z-axis.
        /// </summary>
        public double Palstance_Z { get; private set; }

        /// <summary>
        /// Construct a gyroscope reading.
        /// </summary>
        public GyroscopeReading(double x, double y, double z, DateTime timeStamp, bool isValid)
            : base(timeStamp, timeStamp, isValid)
        {
            Palstance_X = x;
            Palstance_Y = y;
            Palstance_Z = z;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "[Gyroscope:\n Palstance_X={0},\n Palstance_Y={1},\n Palstance_Z={2},\n Time={3}\n IsValid={4}\n]"
                , Palstance_X, Palstance_Y, Palstance_Z, TimeStampStart, IsValid);
        }
    }
}
