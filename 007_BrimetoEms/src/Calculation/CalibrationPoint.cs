/*
 * Plain data holder for six independent doubles: geographic Lat, Lon and Height, and grid North,
 * East and Elev.
 */
namespace Brimeto.Ems.Calculation
{
    public class CalibrationPoint
    {
        public double Lat { get; set; }
        public double Lon { get; set; }
        public double Height { get; set; }

        public double North { get; set; }
        public double East { get; set; }
        public double Elev { get; set; }
    }
}
