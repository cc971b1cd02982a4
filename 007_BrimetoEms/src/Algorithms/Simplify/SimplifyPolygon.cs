using Brimeto.Ems.Algorithms.Geodesy;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Algorithms.Simplify
{
    [Code(Developers.Peter)]
    internal class SimplifyPolygon
    {
        /// <summary>
        /// 曲线简化
        /// </summary>
        /// <param name="x">输入点数组x坐标</param>
        /// <param name="y">输入点数组y坐标</param>
        /// <param name="distanceTolerance">容差</param>
        /// <param name="nx">输出点数组x坐标</param>
        /// <param name="ny">输出点数组y坐标</param>
        public static void DouglasPeuckerSimplify(double[] x, double[] y, double distanceTolerance, out double[] nx, out double[] ny)
        {
            //
            // 点个数<4的情况
            //
            if (x == null || y == null || x.Length != y.Length || x.Length < 4)
            {
                // Null input, mismatched lengths or fewer than four points: the input arrays are
                // returned as they are.
                nx = x;
                ny = y;
                return;
            }

            int first = 0;
            int last = x.Length - 1;
            System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();

            indexes.Add(first);
            // These are recorded before the trim, so the closing point of a ring survives in the
            // output and the ring stays closed.
            indexes.Add(last);

            //闭合曲线
            while (last > first && System.Math.Abs(x[first] - x[last]) < double.Epsilon && System.Math.Abs(y[first] - y[last]) < double.Epsilon)
            {
                // This is an exact-match trim, since double.Epsilon is the smallest positive
                // double. For a closed square of 5 points, last moves from 4 to 3, so the chord
                // runs to the last distinct corner.
                last--;
            }

            if (!indexes.Contains(last))
            {
                indexes.Add(last);
            }

            //开始简化
            SectionSimplify(x, y, first, last, distanceTolerance, ref indexes);

            //排序形成输出数组
            indexes.Sort();
            // Indexes are sorted first so that the output keeps input order.
            nx = new double[indexes.Count];
            ny = new double[indexes.Count];

            //获取数组
            for (int i = 0; i < indexes.Count; i++)
            {
                nx[i] = x[indexes[i]];
                ny[i] = y[indexes[i]];
            }
        }

        /// <summary>
        /// 递归简化请求
        /// </summary>
        /// <param name="x">输入点数组x坐标</param>
        /// <param name="y">输入点数组y坐标</param>
        /// <param name="first">输入1</param>
        /// <param name="last">输入2</param>
        /// <param name="distanceTolerance">容差</param>
        /// <param name="pointIndexesToKeep">保持的点</param>
        private static void SectionSimplify(double[] x, double[] y, int first, int last, double distanceTolerance, ref System.Collections.Generic.List<int> pointIndexesToKeep)
        {
            if (first + 1 == last)
            {
                //no more intermediate points in this section => exit
                return;
            }

            //determine the most distant of the intermediate points between the first and last index
            double maxDistance = 0;
            // This stays 0 when no point beats the starting distance of 0, and the guard below
            // then stops the split.
            int maxDistanceIndex = 0;
            for (int i = first; i < last; i++)
            {
                // Same scan as for lines, but distances come from PerpendicularDistance2.
                double distanceToSection =
                    DistanceCalculator.PerpendicularDistance2(
                    x[first], y[first], x[last], y[last], x[i], y[i]);

                if (distanceToSection > maxDistance)
                {
                    maxDistance = distanceToSection;
                    maxDistanceIndex = i;
                }
            }
            if (maxDistance > distanceTolerance && maxDistanceIndex != 0)
            {
                //distance was bigger than the tolerance distance => we keep the point and execute this method again on the smaller segments
                pointIndexesToKeep.Add(maxDistanceIndex);
                // Each dropped point ends up within distanceTolerance of the segment that replaces
                // it, as measured by PerpendicularDistance2.
                SectionSimplify(x, y, first, maxDistanceIndex, distanceTolerance, ref pointIndexesToKeep);
                SectionSimplify(x, y, maxDistanceIndex, last, distanceTolerance, ref pointIndexesToKeep);
            }
            else
            {
                //no points to keep between this section => exit
                return;
            }
        }
    }
}
