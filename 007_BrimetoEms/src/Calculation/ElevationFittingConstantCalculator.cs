/*
 * Fits a single height correction between two sets of elevations and applies it.
 * CalculateFittingParam takes C as the mean of H[i] − h[i] and records the point count. With two
 * or more points it also stores per-point residuals, which RMS reads. Each fit starts from Clear,
 * so a rejected input leaves C = 0, PointCount = 0 and no residuals.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;

namespace Brimeto.Ems.Calculation
{
    using Parameters = VerticalConstantCorrection;
    [Code(Developers.Joshua)]
    class ElevationFittingConstantCalculator
    {
        public ElevationFittingConstantCalculator()
        {
            Clear();
        }
        public void Init(double d)
        {
            C = d;
            _residual = null;
            PointCount = 0;
        }
        public void Clear()
        {
            this.Init(0);
        }
        public double C { get { return _value; } private set { _value = value; } }
        double _value = 0;
        public int PointCount { get; private set; }
        double[] _residual = null;
        /// <summary>
        /// 只有在高程拟合点不少于2个时返回残差
        /// </summary>
        public double[] Residua { get { return this._residual; } }
        public double RMS
        {
            get
            {
                // A single point fits exactly, so no spread is reported; with two or more points,
                // _residual has PointCount entries.
                if (PointCount < 2)
                {
                    return double.NaN;
                }

                double dSum = 0.0;
                for (int i = 0; i < PointCount; i++)
                {
                    dSum += Math.Pow(_residual[i], 2);
                }
                dSum /= PointCount;
                return Math.Sqrt(dSum);
            }
        }
        public bool CalculateFittingParam(double[] h, double[] H)
        {
            this.Clear();
            if (h == null || H == null)
            {
                return false;
            }
            if (h.Length != H.Length || h.Length == 0)
            {
                return false;
            }
            double dSum = 0;
            for (int i = 0; i < h.Length; i++)
            {
                dSum += (H[i] - h[i]);
            }
            // Example: h = {10, 12} and H = {10.5, 12.7} give differences 0.5 and 0.7, so C = 0.6.
            // The residuals are 0.1 and −0.1, and RMS is 0.1.
            _value = dSum / h.Length;
            PointCount = h.Length;
            if (PointCount < 2)
            {
                _residual = null;
            }
            else
            {
                _residual = new double[h.Length];
                for (int i = 0; i < _residual.Length; i++)
                {
                    _residual[i] = C - (H[i] - h[i]);
                }
            }
            return true;
        }
        /// <summary>
        /// Subtracts the fitted mean of H − h from the given value.
        /// </summary>
        public double TransCoord(double H)
        {
            return H - C;
        }

    }
}
