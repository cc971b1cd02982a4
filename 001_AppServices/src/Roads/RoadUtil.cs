using System;

namespace App.Services.Roads
{
    public class RoadUtil
    {
        /// <summary>
        /// 给出两个点坐标，求出这两个点的距离
        /// </summary>
        /// <param name="aN"></param>
        /// <param name="aE"></param>
        /// <param name="bN"></param>
        /// <param name="bE"></param>
        /// <returns></returns>
        public static double CalcDistanceByTwoPoint(double aN, double aE, double bN, double bE)
        {
            return Math.Sqrt(Math.Pow(bN - aN, 2) + Math.Pow(bE - aE, 2));
        }

        /// <summary>
        /// 根据两点坐标求出方位
        /// </summary>
        /// <param name="sx"></param>
        /// <param name="sy"></param>
        /// <param name="tx"></param>
        /// <param name="ty"></param>
        /// <returns></returns>
        public static double CalcLineAzimuth(double sx, double sy, double tx, double ty)
        {
            double x = tx - sx;
            // The 1e-20 nudge avoids dividing by zero when the east difference is 0; the result is
            // in degrees in (0, 360).
            double y = ty - sy + Math.Pow(10, -20);
            double z = Math.Sign(y) / 2.0;
            // With this argument order, x is the north difference, so 0 degrees points north and
            // 90 points east.
            return (Math.PI * (1 - z) - Math.Atan(x / y)) * 180 / Math.PI;
        }

        /// <summary>
        /// 余弦函数：根据角度求余弦
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double mcos(double angle)
        {
            return Math.Cos(angle * (Math.PI / 180));
        }
        /// <summary>
        /// 正弦函数：根据角度求正弦
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double msin(double angle)
        {
            return Math.Sin(angle * (Math.PI / 180));
        }
        /// <summary>
        /// 正切函数：根据角度求正切
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double mtan(double angle)
        {
            return Math.Tan(angle * (Math.PI / 180));
        }
    }
}
