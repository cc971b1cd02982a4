namespace Brimeto.Ems.Calculation
{
    using System;
    using System.Globalization;
    using Cross;

    /// <summary>
    /// Converts geographic coordinates to UTM grid values on the WGS84 ellipsoid given by sm_a and
    /// sm_b.
    /// </summary>
    [Code(Developers.Peter)]
    internal class LlToUtm
    {
        private static double pi = 3.141592653589793;

        //Ellipsoid model constants (actual values here are for WGS84)
        private static double sm_a = 6378137.0;
        private static double sm_b = 6356752.314;

        /// <summary>
        /// This central-meridian scale factor is applied to both easting and northing.
        /// </summary>
        private static double UTMScaleFactor = 0.9996;

        /**
         * 根据经纬度计算出投影带号(CM)和高斯平面xy坐标
         */
        public static double[] LatLonToUTM(double lon, double lat)
        {
            //Compute the UTM zone. 
            double zone = Math.Floor((lon + 180.0) / 6) + 1;
            // CM is returned in radians, not degrees.
            double CM = UTMCentralMeridian(zone);

            double[] xy = new double[2];
            // Angles are passed in radians. The out call replaces xy, so the array allocated above
            // is never read.
            MapLatLonToXY(lat / 180.0 * pi, lon / 180 * pi, CM, out xy);

            //Adjust easting and northing for UTM system. 
            xy[0] = xy[0] * UTMScaleFactor + 500000.0;
            xy[1] = xy[1] * UTMScaleFactor;
            // Points south of the equator come out with a negative northing; adding the 10,000,000
            // m false northing keeps them positive.
            if (xy[1] < 0.0)
            {
                xy[1] = xy[1] + 10000000.0;
            }

            // Prefixes the easting digits with zone minus 30 as text. Example: lon 117 gives zone
            // 50, prefix "20", so easting 500000 becomes 20500000.
            xy[0] = double.Parse(Math.Round(zone - 30).ToString(CultureInfo.InvariantCulture) +
                                xy[0].ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

            // The result is the prefixed easting, the northing and the zone number.
            return new double[] { xy[0], xy[1], zone };
        }

        //The central meridian for the given UTM zone.
        public static double UTMCentralMeridian(double zone)
        {
            double CM;

            // Example: zone 50 gives -183 + 300 = 117 degrees, converted to radians.
            CM = (-183.0 + (zone * 6.0)) / 180 * pi;

            return (CM);
        }

        //Given the latitude and longitude of a point, and the longitude of
        //the center of its UTM zone, calculate the Northing and Easting of
        //this point.  This function is based on published formulae from
        //Snyder (1987) and Synder (1982), and is based on the ellipsoid
        //model of the Earth.  On return, the Northing and Easting variable will
        //be set for this point.
        internal static void MapLatLonToXY(double phi, double lambda, double lambda0, out double[] xy)
        {
            double n, c;
            double a1;
            double a2;
            double a21;
            double a3;
            double a31;
            double a4;
            double T;
            double t;

            // n is the second eccentricity squared times cos²(phi). c is the radius of curvature
            // in the prime vertical at this latitude.
            n = (Math.Pow(sm_a, 2) - Math.Pow(sm_b, 2)) / Math.Pow(sm_b, 2) * Math.Pow(Math.Cos(phi), 2);
            c = Math.Pow(sm_a, 2) / (sm_b * Math.Sqrt(1 + n));

            t = Math.Tan(phi);
            T = t * t;
            double t6 = Math.Pow(t, 6);

            // A is the longitude offset from the central meridian, in radians.
            double A = (lambda - lambda0);

            a1 = 1 - T + n;
            a2 = 5 - T + 9 * n + 4 * (n * n);
            a21 = 5 - 18 * T + (T * T) + 14 * n - 58 * T * n;
            a3 = 61 - 58 * T + (T * T) + 270 * n - 330 * T * n;
            a31 = 61 - 479 * T + 179 * (T * T) - T * T * T;
            a4 = 1385 - 3111 * T + 543 * (T * T) - T * T * T;

            xy = new double[2];
            xy[0] = (c * Math.Cos(phi) * A + (c / 6) * Math.Pow(Math.Cos(phi), 3) * a1 * Math.Pow(A, 3) +
                     (c / 120) * Math.Pow(Math.Cos(phi), 5) * a21 * Math.Pow(A, 5) +
                     (c / 5040) * Math.Pow(Math.Cos(phi), 7) * a31 * Math.Pow(A, 7));
            xy[1] = (ArcLengthOfMeridian(phi) + (t / 2) * c * Math.Pow(Math.Cos(phi), 2) * Math.Pow(A, 2) +
                     (t / 24) * c * Math.Pow(Math.Cos(phi), 4) * a2 * Math.Pow(A, 4) +
                     (t / 720) * c * Math.Pow(Math.Cos(phi), 6) * a3 * Math.Pow(A, 6));
            // The eighth-order northing term is added after the series above.
            xy[1] = xy[1] + (t / 40320) * c * Math.Pow(Math.Cos(phi), 8) * a4 * Math.Pow(A, 8);
            return;
        }

        //Compute the meridional arc.
        internal static double ArcLengthOfMeridian(double phi)
        {
            double n;
            double alpha, beta, gamma, delta;

            // Here n is (a - b) / (a + b), which is not the n used in MapLatLonToXY.
            n = (sm_a - sm_b) / (sm_a + sm_b);
            double r = (sm_a + sm_b) / 2 * (1 + Math.Pow(n, 2) / 4 + Math.Pow(n, 4) / 64);
            alpha = -3.0 * n / 2 + 9 * Math.Pow(n, 3) / 16 + -3 * Math.Pow(n, 5) / 32;
            beta = 15.0 * Math.Pow(n, 2) / 16 + -15 * Math.Pow(n, 4) / 32;
            gamma = -35.0 * Math.Pow(n, 3) / 48 + 105 * Math.Pow(n, 5) / 256;
            delta = 315.0 * Math.Pow(n, 4) / 512;

            return (r * (phi + alpha * Math.Sin(2 * phi) +
                    beta * Math.Sin(4 * phi) +
                    gamma * Math.Sin(6 * phi) +
                    delta * Math.Sin(8 * phi)));
        }
    }
}
