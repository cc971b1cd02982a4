/*
 * Polygon render element made of a shell ring and optional hole rings. Its extent is computed once
 * from the shell and used for visibility tests. It provides a winding-number point-in-polygon
 * test, an ear test based on the midpoint of a vertex's neighbours, and ear-clipping tessellation
 * into point triples. The instance methods work on the shell arrays. The static overloads take
 * lists, so Tessellate can remove vertices as it clips.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Projections;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Renderer.Elements
{
    [Code(Developers.Melsatix)]
    internal class ELPolygon : Element
    {
        public double[] ShellX { get; private set; }
        public double[] ShellY { get; private set; }
        public List<double[]> HolesX { get; private set; }
        public List<double[]> HolesY { get; private set; }

        /// <summary>
        /// Computed from the shell coordinates only; the holes do not contribute.
        /// </summary>
        private EnvelopeD extent;

        public ELPolygon(double[] x, double[] y, bool isGeoCoords = true)
            : this(x, y, null, null, isGeoCoords)
        {
        }

        public ELPolygon(double[] shellX, double[] shellY, List<double[]> holesX, List<double[]> holesY, bool isGeoCoords = true)
            : base(ElementType.Polygon, isGeoCoords)
        {
            this.ShellX = shellX;
            this.ShellY = shellY;
            this.extent = new EnvelopeD(shellX, shellY);
            this.HolesX = holesX;
            this.HolesY = holesY;
        }

        public override EnvelopeD Extent
        {
            get { return this.extent; }
        }

        public override bool IsVisibleFor(EnvelopeD ext)
        {
            return ext.Overlaps(this.extent);
        }

        /// <summary>
        /// Treats a vertex as an ear when the midpoint of its two neighbours lies inside the shell;
        /// indices wrap at both ends. For the square (0,0),(1,0),(1,1),(0,1), vertex 0 has
        /// neighbours (0,1) and (1,0), whose midpoint (0.5,0.5) is inside, so the result is true.
        /// </summary>
        public bool IsEar(int vertexIdx)
        {
            var prevIdx = vertexIdx == 0 ? ShellX.Length - 1 : vertexIdx - 1;
            var nextIdx = vertexIdx == ShellX.Length - 1 ? 0 : vertexIdx + 1;

            var x = (ShellX[prevIdx] + ShellX[nextIdx]) / 2;
            var y = (ShellY[prevIdx] + ShellY[nextIdx]) / 2;
            return Contains(x, y);
        }

        public static bool IsEar(List<double> X, List<double> Y, int vertexIdx)
        {
            var prevIdx = vertexIdx == 0 ? X.Count - 1 : vertexIdx - 1;
            var nextIdx = (vertexIdx == X.Count - 1) ? 0 : vertexIdx + 1;

            var x = (X[prevIdx] + X[nextIdx]) / 2;
            var y = (Y[prevIdx] + Y[nextIdx]) / 2;
            return Contains(X, Y, x, y);
        }

        /// <summary>
        /// Returns the previous and next vertices as {x, y} pairs, wrapping so that vertex 0's
        /// previous vertex is the last one.
        /// </summary>
        public double[][] GetNeigbours(int vertexIdx)
        {
            var prevIdx = vertexIdx == 0 ? ShellX.Length - 1 : vertexIdx - 1;
            var nextIdx = vertexIdx == ShellX.Length - 1 ? 0 : vertexIdx + 1;

            var prev = new[] { ShellX[prevIdx], ShellY[prevIdx] };
            var next = new[] { ShellX[nextIdx], ShellY[nextIdx] };

            return new[] { prev, next };
        }

        public static double[][] GetNeigbours(List<double> X, List<double> Y, int vertexIdx)
        {
            var prevIdx = vertexIdx == 0 ? X.Count - 1 : vertexIdx - 1;
            var nextIdx = (vertexIdx == X.Count - 1) ? 0 : vertexIdx + 1;

            var prev = new[] { X[prevIdx], Y[prevIdx] };
            var next = new[] { X[nextIdx], Y[nextIdx] };

            return new[] { prev, next };
        }

        /// <summary>
        /// Only edges between consecutive entries are tested, so no edge joins the last point back
        /// to the first. A point equal to a vertex counts as inside. An edge counts only if at
        /// least one endpoint lies right of the point. An upward crossing adds 1 and a downward
        /// crossing subtracts 1; when the edge straddles the point's x, LineD.PositionOfPoint
        /// decides. A nonzero total means inside. For the ring (0,0),(1,0),(1,1),(0,1),(0,0) and
        /// the point (0.5,0.5), only edge (1,0)-&gt;(1,1) counts, giving 1, so the point is inside.
        /// For (2,0.5) no edge lies to its right, giving 0, so it is outside.
        /// </summary>
        public bool Contains(double x, double y)
        {
            int cnt = 0;

            // is vertex
            if (Math.Abs(ShellX[0] - x) < double.Epsilon && Math.Abs(ShellY[0] - y) < double.Epsilon)
            {
                return true;
            }

            for (int i = 0; i < ShellX.Length - 1; i++)
            {
                // is vertex
                if (Math.Abs(ShellX[i + 1] - x) < double.Epsilon && Math.Abs(ShellY[i + 1] - y) < double.Epsilon)
                {
                    return true;
                }

                var aIsRight = ShellX[i] > x;
                var bIsRight = ShellX[i + 1] > x;

                if (aIsRight | bIsRight)
                {
                    // going up
                    if (ShellY[i] <= y && ShellY[i + 1] > y)
                    {
                        // vertex lies on the horizontal edge
                        if (Math.Abs(ShellY[i] - y) < double.Epsilon && Math.Abs(ShellY[i + 1] - y) < double.Epsilon)
                        {

                        }
                        else if (aIsRight && bIsRight)
                        {
                            cnt += 1;
                        }
                        else
                        {
                            var line = new LineD(new PointD(ShellX[i], ShellY[i]), new PointD(ShellX[i + 1], ShellY[i + 1]));
                            if (line.PositionOfPoint(new PointD(x, y)) == LinePointPosition.Left)
                                cnt += 1;
                        }
                    }
                    // going down
                    else if (ShellY[i] > y && ShellY[i + 1] <= y)
                    {
                        // vertex lies on the horizontal edge
                        if (Math.Abs(ShellY[i] - y) < double.Epsilon && Math.Abs(ShellY[i + 1] - y) < double.Epsilon)
                        {

                        }
                        else if (aIsRight && bIsRight)
                        {
                            cnt -= 1;
                        }
                        else
                        {
                            var line = new LineD(new PointD(ShellX[i], ShellY[i]), new PointD(ShellX[i + 1], ShellY[i + 1]));
                            if (line.PositionOfPoint(new PointD(x, y)) == LinePointPosition.Right)
                                cnt -= 1;
                        }
                    }
                }
            }

            return cnt != 0;
        }

        /// <summary>
        /// Same winding-number test as the instance method, applied to the given coordinate lists.
        /// </summary>
        public static bool Contains(List<double> X, List<double> Y, double x, double y)
        {
            int cnt = 0;

            // is vertex
            if (Math.Abs(X[0] - x) < double.Epsilon && Math.Abs(Y[0] - y) < double.Epsilon)
            {
                return true;
            }

            for (int i = 0; i < X.Count - 1; i++)
            {
                // is vertex
                if (Math.Abs(X[i + 1] - x) < double.Epsilon && Math.Abs(Y[i + 1] - y) < double.Epsilon)
                {
                    return true;
                }

                var aIsRight = X[i] > x;
                var bIsRight = X[i + 1] > x;

                if (aIsRight | bIsRight)
                {
                    // going up
                    if (Y[i] <= y && Y[i + 1] > y)
                    {
                        // vertex lies on the horizontal edge
                        if (Math.Abs(Y[i] - y) < double.Epsilon && Math.Abs(Y[i + 1] - y) < double.Epsilon)
                        {

                        }
                        else if (aIsRight && bIsRight)
                        {
                            cnt += 1;
                        }
                        else
                        {
                            var line = new LineD(new PointD(X[i], Y[i]), new PointD(X[i + 1], Y[i + 1]));
                            if (line.PositionOfPoint(new PointD(x, y)) == LinePointPosition.Left)
                                cnt += 1;
                        }
                    }
                    // going down
                    else if (Y[i] > y && Y[i + 1] <= y)
                    {
                        // vertex lies on the horizontal edge
                        if (Math.Abs(Y[i] - y) < double.Epsilon && Math.Abs(Y[i + 1] - y) < double.Epsilon)
                        {

                        }
                        else if (aIsRight && bIsRight)
                        {
                            cnt -= 1;
                        }
                        else
                        {
                            var line = new LineD(new PointD(X[i], Y[i]), new PointD(X[i + 1], Y[i + 1]));
                            if (line.PositionOfPoint(new PointD(x, y)) == LinePointPosition.Right)
                                cnt -= 1;
                        }
                    }
                }
            }

            return cnt != 0;
        }

        /// <summary>
        /// Consumes the lists: vertices are removed in place, so the caller's lists shrink. Each
        /// step clips the first ear found from index 0 and emits previous, next and ear vertex as
        /// one triangle. The output is flat, with every three consecutive points forming a
        /// triangle. Fewer than three points give an empty result, and if no ear exists the
        /// triangles found so far are returned. For the square (0,0),(1,0),(1,1),(0,1), vertex 0 is
        /// clipped first, giving (0,1),(1,0),(0,0), and the remaining three points form the second
        /// triangle: six points in all.
        /// </summary>
        public static double[][] Tessellate(List<double> X, List<double> Y)
        {
            var result = new List<double[]>();

            if (X.Count < 3)
            {
                return new double[0][];
            }

            while (X.Count > 3)
            {
                int eIdx = 0;
                while (!IsEar(X, Y, eIdx))
                {
                    eIdx++;
                    if (X.Count <= eIdx)
                    {
                        return result.ToArray();
                    }
                }
                var pts = GetNeigbours(X, Y, eIdx);
                result.Add(pts[0]);
                result.Add(pts[1]);
                result.Add(new[] { X[eIdx], Y[eIdx] });
                X.RemoveAt(eIdx);
                Y.RemoveAt(eIdx);
            }

            if (X.Count == 3)
            {
                result.Add(new[] { X[0], Y[0] });
                result.Add(new[] { X[1], Y[1] });
                result.Add(new[] { X[2], Y[2] });
            }

            return result.ToArray();
        }
    }
}
