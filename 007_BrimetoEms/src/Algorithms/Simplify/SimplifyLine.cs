using Brimeto.Ems.Algorithms.Geodesy;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Algorithms.Simplify
{
    [Code(Developers.Peter)]
    internal class SimplifyLine
    {
        /// <summary>
        /// 曲线简化
        /// </summary>
        /// <param name="x">输入点数组x坐标</param>
        /// <param name="y">输入点数组y坐标</param>
        /// <param name="tolerance">容差</param>
        /// <param name="nx">输出点数组x坐标</param>
        /// <param name="ny">输出点数组y坐标</param>
        public static void DouglasPeuckerSimplify(double[] x, double[] y, double tolerance, out double[] nx, out double[] ny)
        {
            //
            // 点个数<3的情况
            //
            if (x == null || y == null || x.Length != y.Length || x.Length < 3)
            {
                // Null input, mismatched lengths or fewer than three points come back as the same
                // array references, not copies.
                nx = x;
                ny = y;
                return;
            }

            int first = 0;
            int last = x.Length - 1;
            System.Collections.Generic.List<int> pointIndexesToKeep = new System.Collections.Generic.List<int>();

            //Add the first and last index to the keepers
            pointIndexesToKeep.Add(first);
            // Both ends are recorded before the closing-point trim, so the original last point
            // always appears in the output.
            pointIndexesToKeep.Add(last);

            //闭合曲线
            while (last > first && System.Math.Abs(x[first] - x[last]) < double.Epsilon && System.Math.Abs(y[first] - y[last]) < double.Epsilon)
            {
                // double.Epsilon is the smallest positive double, so only trailing points exactly
                // equal to the first are trimmed. For x = {0,1,1,0}, y = {0,0,1,0}, last becomes 2
                // while index 3 is still kept.
                last--;
            }
            if (!pointIndexesToKeep.Contains(last))
            {
                pointIndexesToKeep.Add(last);
            }

            //开始简化
            SectionSimplify(x, y, first, last, tolerance, ref pointIndexesToKeep);

            //排序形成输出数组
            pointIndexesToKeep.Sort();
            // After sorting, the output follows input order.
            nx = new double[pointIndexesToKeep.Count];
            ny = new double[pointIndexesToKeep.Count];

            //获取数组
            for (int i = 0; i < pointIndexesToKeep.Count; i++)
            {
                nx[i] = x[pointIndexesToKeep[i]];
                ny[i] = y[pointIndexesToKeep[i]];
            }
        }

        /// <summary>
        /// 递归简化请求
        /// </summary>
        /// <param name="x">输入点数组x坐标</param>
        /// <param name="y">输入点数组y坐标</param>
        /// <param name="first">输入1</param>
        /// <param name="last">输入2</param>
        /// <param name="tolerance">容差</param>
        /// <param name="pointIndexesToKeep">保持的点</param>
        private static void SectionSimplify(double[] x, double[] y, int first, int last, double tolerance, ref System.Collections.Generic.List<int> pointIndexesToKeep)
        {
            if (first + 1 == last)
            {
                //no more intermediate points in this section => exit
                return;
            }

            //determine the most distant of the intermediate points between the first and last index
            double maxDistance = 0;
            // A value of 0 doubles as "nothing found". It stays 0 when no point lies farther than
            // 0 from the chord, and the check below then ends the split.
            int maxDistanceIndex = 0;
            // The scan includes first itself but not last.
            for (int i = first; i < last; i++)
            {
                double distanceToSection =
                    DistanceCalculator.PerpendicularDistance1(
                    x[first], y[first], x[last], y[last], x[i], y[i]);

                if (distanceToSection > maxDistance)
                {
                    maxDistance = distanceToSection;
                    maxDistanceIndex = i;
                }
            }
            if (maxDistance > tolerance && maxDistanceIndex != 0)
            {
                //distance was bigger then the tolerance distance => we keep the point and execute this method again on the smaller segments
                pointIndexesToKeep.Add(maxDistanceIndex);
                // The split point is shared by both halves as an end point.
                SectionSimplify(x, y, first, maxDistanceIndex, tolerance, ref pointIndexesToKeep);
                SectionSimplify(x, y, maxDistanceIndex, last, tolerance, ref pointIndexesToKeep);
            }
            else
            {
                //no points to keep between this section => exit
                return;
            }
        }
    }
}
