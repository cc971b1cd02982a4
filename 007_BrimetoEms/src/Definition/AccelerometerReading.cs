using System;
using System.Globalization;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// A accelerometer reading with accelerometer vectors.
    /// </summary>
    [Cross.Code(Cross.Developers.Peter | Cross.Developers.Joshua | Cross.Developers.Alex)]
    public class AccelerometerReading : SensorReadingBase
    {
        /// <summary>
        /// Acceleration_x in units of g.
        /// </summary>
        public double Gx { get; private set; }

        /// <summary>
        /// Acceleration_y in units of g.
        /// </summary>
        public double Gy { get; private set; }

        /// <summary>
        /// Acceleration_z in units of g.
        /// </summary>
        public double Gz { get; private set; }

        /// <summary>
        /// Construct a accelerometer reading.
        /// </summary>
        public AccelerometerReading(double x, double y, double z, DateTime timeStamp, bool isValid)
            : base(timeStamp, timeStamp, isValid)
        {
            Gx = x;
            Gy = y;
            Gz = z;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "[Accelerometer:\n Gx={0},\n Gy={1},\n Gz={2},\n Time={3}\n IsValid={4}\n]"
                , Gx, Gy, Gz, TimeStampStart, IsValid);
        }
    }
}
