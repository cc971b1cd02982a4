/*
 * Fits coordinate transformations between paired point sets by turning each list of tuples into
 * two point arrays and handing them to CalculationManager. Item1 of each tuple fills the first
 * array and Item2 the second, so both arrays share one index order. Each method returns the
 * manager's success flag, and the fitting methods build an adjustment object only when that flag
 * is true. The class keeps no state of its own.
 */
using App.Services.Interface;
using App.Services.Poco;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using Brimeto.Ems.Calculation;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Lsl;

namespace App.Services.Services
{
    /// <summary>
    /// System.Composition exports this as ICalculationService, and Shared makes the container hand
    /// out one instance to every importer.
    /// </summary>
    [Export(typeof(ICalculationService))]
    [Shared]
    public class CalculationService : ServiceBase, ICalculationService
    {
        /// <summary>
        /// Fits a plane transformation from the east and north values of each pair, so elevations
        /// play no part here.
        /// </summary>
        public bool CalculatePlaneTrans(List<System.Tuple<PointPoco, PointPoco>> pairList,
            out HorizontalAdjustment horizAdjust, out Param4 param4)
        {
            // horizAdjust stays null unless the fit succeeds, so callers must check the return
            // value before using it.
            horizAdjust = null;
            // Fewer than two pairs is rejected before the manager is called, and param4 is set to
            // a default instance so the out parameter is assigned.
            if (pairList == null || pairList.Count < 2)
            {
                param4 = new Param4();
                return false;
            }

            if (pairList.Count >= 2)
            {
                bool result = CalculationManager.CalcPlaneTransform(
                    pairList.Select(item => new Point2D(item.Item1.East, item.Item1.North)).ToArray(),
                    pairList.Select(item => new Point2D(item.Item2.East, item.Item2.North)).ToArray(),
                    out param4);

                if (result)
                {
                    // The calibration start point is passed Y first and then X, followed by the
                    // shifts DY and DX, Ag and M.
                    horizAdjust = new HorizontalAdjustment(param4.CalibrationStartPoint.Y,
                                        param4.CalibrationStartPoint.X,
                                        param4.DY,
                                        param4.DX,
                                        param4.Ag,
                                        param4.M);

                }
                return result;
            }
            param4 = new Param4();
            return false;
        }

        /// <summary>
        /// Fits a single constant elevation offset using only the Elevation of each pair; east and
        /// north are ignored.
        /// </summary>
        public bool CalculateConstant(List<System.Tuple<PointPoco, PointPoco>> pairList,
            out VerticalAdjustment verticalAdjust, out VerticalConstantCorrection verticalConstCorr)
        {
            verticalAdjust = null;
            if (pairList == null || pairList.Count < 2)
            {
                verticalConstCorr = new VerticalConstantCorrection();
                return false;
            }

            if (pairList.Count >= 2)
            {
                bool result = CalculationManager.CalcElevationFittingConstant(
                    pairList.Select(item => item.Item1.Elevation).ToArray(),
                    pairList.Select(item => item.Item2.Elevation).ToArray(),
                    out verticalConstCorr);

                if (result)
                {
                    // Only the fitted constant C goes into the adjustment.
                    verticalAdjust = new VerticalAdjustment(verticalConstCorr.C);
                }
                return result;
            }
            verticalConstCorr = new VerticalConstantCorrection();
            return false;
        }

        /// <summary>
        /// Fits an inclined vertical correction from full east, north and elevation triples, so the
        /// correction can vary across the plane.
        /// </summary>
        public bool CalculateInclinedPlane(List<System.Tuple<PointPoco, PointPoco>> pairList,
             out VerticalAdjustment verticalAdjust, out VerticalInclinedCorrection verticalInclinedCorr)
        {
            verticalAdjust = null;
            if (pairList == null || pairList.Count < 2)
            {
                verticalInclinedCorr = new VerticalInclinedCorrection();
                return false;
            }

            if (pairList.Count >= 2)
            {
                bool result = CalculationManager.CalcElevationFittingInclinedAdjustment(
                   pairList.Select(item => new Point3D(item.Item1.East, item.Item1.North, item.Item1.Elevation)).ToArray(),
                   pairList.Select(item => new Point3D(item.Item2.East, item.Item2.North, item.Item2.Elevation)).ToArray(),
                   out verticalInclinedCorr);

                if (result)
                {
                    // The adjustment takes the fitted origin (north, east), the slopes SN and SE,
                    // and the constant C.
                    verticalAdjust = new VerticalAdjustment(verticalInclinedCorr.OriginN,
                                                verticalInclinedCorr.OriginE, verticalInclinedCorr.SN,
                                                 verticalInclinedCorr.SE, verticalInclinedCorr.C);
                }
                return result;
            }

            verticalInclinedCorr = new VerticalInclinedCorrection();
            return false;
        }
        /// <summary>
        /// Chooses the datum model from the pair count: with one or two pairs it calls Calc3Paras,
        /// and with three or more it calls Calc7Paras. For example, four pairs lead to Calc7Paras.
        /// </summary>
        public bool CalculateDatum(List<System.Tuple<PointPoco, PointPoco>> pairList,
        out Datum datum)
        {
            // An empty or null list returns false here, and datum is not set on any path below.
            datum = null;
            if (pairList == null || pairList.Count < 1) return false;

            if (pairList.Count >= 1 && pairList.Count <=2)
            {
                Param3 p3 = new Param3();
                // Points are built from Y, X and Z, unlike the fitting methods, which use East,
                // North and Elevation.
                bool result = CalculationManager.Calc3Paras(
                  pairList.Select(item => new Point3D(item.Item1.Y, item.Item1.X, item.Item1.Z)).ToArray(),
                  pairList.Select(item => new Point3D(item.Item2.Y, item.Item2.X, item.Item2.Z)).ToArray(),
                  out p3);
                if (result) return result;
            }

            else if(pairList.Count >=3)
            {
                //Caculate 7 Paras.
                Param7 p7 = new Param7();
                bool result = CalculationManager.Calc7Paras(
                  pairList.Select(item => new Point3D(item.Item1.Y, item.Item1.X, item.Item1.Z)).ToArray(),
                  pairList.Select(item => new Point3D(item.Item2.Y, item.Item2.X, item.Item2.Z)).ToArray(),
                 out p7);
                if (result) return result;
            }
            return false;
        }

        /// <summary>
        /// Passes straight through to CalculationManager, which fills reversedP3 and reports
        /// success.
        /// </summary>
        public bool Reverse3Paras(Param3 p3, out Param3 reversedP3)
        {
            return CalculationManager.Reverse3Paras(p3, out reversedP3);
        }

        public bool  Reverse7Paras(Param7 p7, out Param7 reversedP7)
        {
            return CalculationManager.Reverse7Paras(p7, out reversedP7);
        }
        /// <summary>
        /// Hands the pairs to SiteCalibrate with the fixed arguments 0.1 and 10 and returns its
        /// result unchanged.
        /// </summary>
        public SiteAdjustmentResult CalibratorCalculate(List<CalibrationPointPair> pairList)
        {
            return CalculationManager.SiteCalibrate(pairList, 0.1, 10);
        }
    }
}
