/*
 * Static entry points for coordinate-transformation and elevation-fitting calculations, returning
 * results as parameter objects. Most methods create a new calculator from Brimeto.Ems.Calculation,
 * run it on the caller's point arrays, copy its public properties into an out value and return its
 * success flag. Reverse3Paras and Reverse7Paras do their own math and call no calculator.
 * SiteCalibrate returns its result directly rather than through an out value.
 */
namespace Brimeto.Ems.Lsl
{
    using System;
    using System.Collections.Generic;
    using Brimeto.Ems.Calculation;
    using Brimeto.Ems.Cross;

    [Code(Developers.Peter | Developers.Joshua)]
    public static class CalculationManager
    {
        /// <summary>
        /// Builds Param3 from the calculator's DX/DY/DZ even when CalculateTrans3Param returns
        /// false, so callers must check the returned flag before using p3.
        /// </summary>
        public static bool Calc3Paras(Point3D[] p0, Point3D[] pt, out Param3 p3)
        {
            DatumTrans3ParamCalculator datumTrans3Param = new DatumTrans3ParamCalculator();
            bool calc = datumTrans3Param.CalculateTrans3Param(p0, pt);
            p3 = new Param3(datumTrans3Param.DX, datumTrans3Param.DY, datumTrans3Param.DZ);
            return calc;
        }

        /// <summary>
        /// Like Calc3Paras, the out value is filled from the calculator whether or not the
        /// calculation succeeded.
        /// </summary>
        public static bool Calc7Paras(Point3D[] p0, Point3D[] pt, out Param7 p7)
        {
            DatumTrans7ParamCalculator datumTrans7Param = new DatumTrans7ParamCalculator();
            bool calc = datumTrans7Param.CalculateTrans7Param(p0, pt);
            p7 = new Param7(datumTrans7Param.DX, datumTrans7Param.DY, datumTrans7Param.DZ, datumTrans7Param.DK, datumTrans7Param.EX, datumTrans7Param.EY, datumTrans7Param.EZ);
            return calc;
        }

        /// <summary>
        /// Negates each translation component, so a shift of (10, -5, 2) reverses to (-10, 5, -2);
        /// it has no failure case and always returns true.
        /// </summary>
        public static bool Reverse3Paras(Param3 p3, out Param3 reversedP3)
        {
            reversedP3 = new Param3(-p3.DX, -p3.DY, -p3.DZ);
            return true;
        }

        /// <summary>
        /// Returns false if the rotation matrix cannot be inverted or the recovered Y angle leaves
        /// no usable cosine.
        /// </summary>
        public static bool Reverse7Paras(Param7 p7, out Param7 reversedP7)
        {
            Double x = p7.DX;
            Double y = p7.DY;
            Double z = p7.DZ;
            Double ex = p7.EX.Value;
            Double ey = p7.EY.Value;
            Double ez = p7.EZ.Value;
            // DK is a scale change in parts per million: DK = 2 gives s = 1.000002.
            Double s = 1 + p7.DK / 1000000;
            Double[,] rm = new Double[3, 3];
            // Assigned first so the out parameter is set on the early false returns below.
            reversedP7 = new Param7();

            Double ax;
            Double ay;
            Double az;

            Double sr;
            // The names are swapped against their contents: cex/cey/cez hold sines and rex/rey/rez
            // hold cosines.
            Double cex = Math.Sin(ex);
            Double cey = Math.Sin(ey);
            Double cez = Math.Sin(ez);
            Double rex = Math.Cos(ex);
            Double rey = Math.Cos(ey);
            Double rez = Math.Cos(ez);

            rm[0, 0] = rey * rez;
            rm[0, 1] = cex * cey * rez + rex * cez;
            rm[0, 2] = -rex * cey * rez + cex * cez;
            rm[1, 0] = -rey * cez;
            rm[1, 1] = -cex * cey * cez + rex * rez;
            rm[1, 2] = rex * cey * cez + cex * rez;
            rm[2, 0] = cey;
            rm[2, 1] = -cex * rey;
            rm[2, 2] = rex * rey;
            sr = 1 / s;
            // Determinant of rm by the rule of Sarrus; it is the divisor for the cofactors below.
            Double ma = rm[0, 0] * rm[1, 1] * rm[2, 2] + rm[0, 1] * rm[1, 2] * rm[2, 0] + rm[0, 2] * rm[2, 1] * rm[1, 0] - rm[2, 0] * rm[1, 1] * rm[0, 2]
                    - rm[2, 1] * rm[1, 2] * rm[0, 0] - rm[1, 0] * rm[0, 1] * rm[2, 2];
            // double.Epsilon is the smallest positive double, so this test catches only a
            // determinant of exactly zero.
            if (Math.Abs(ma) < double.Epsilon) return false;
            // Reads angles from the inverse matrix, whose entries are cofactors divided by ma, at
            // the positions where the forward layout puts sine terms: [2,0] = cey, [2,1] =
            // -cex·rey, [1,0] = -rey·cez.
            cey = (rm[1, 0] * rm[2, 1] - rm[1, 1] * rm[2, 0]) / ma;
            ey = Math.Asin(cey);
            // The cosine is taken as the positive root, so ey stays in the range Math.Asin
            // returns, -π/2 to π/2.
            rey = Math.Sqrt(1 - cey * cey);
            if (Math.Abs(rey) < double.Epsilon) return false;
            cex = (rm[0, 0] * rm[2, 1] - rm[0, 1] * rm[2, 0]) / (ma * rey);
            ex = Math.Asin(cex);
            cez = (rm[1, 0] * rm[2, 2] - rm[2, 0] * rm[1, 2]) / (ma * rey);
            ez = Math.Asin(cez);
            rex = Math.Sqrt(1 - cex * cex);
            rez = Math.Sqrt(1 - cez * cez);

            // Rebuilds the matrix from the recovered angles. The translation below must use this
            // matrix, not the forward one.
            rm[0, 0] = rey * rez;
            rm[0, 1] = cex * cey * rez + rex * cez;
            rm[0, 2] = -rex * cey * rez + cex * cez;
            rm[1, 0] = -rey * cez;
            rm[1, 1] = -cex * cey * cez + rex * rez;
            rm[1, 2] = rex * cey * cez + cex * rez;
            rm[2, 0] = cey;
            rm[2, 1] = -cex * rey;
            rm[2, 2] = rex * rey;

            // Reverse translation is the rotated forward shift, negated and divided by the scale.
            ax = -(rm[0, 0] * x + rm[0, 1] * y + rm[0, 2] * z) / s;
            ay = -(rm[1, 0] * x + rm[1, 1] * y + rm[1, 2] * z) / s;
            az = -(rm[2, 0] * x + rm[2, 1] * y + rm[2, 2] * z) / s;

            // The scale is converted back to ppm through 1/s: DK = 2 gives sr ≈ 0.999998 and a
            // reversed DK of about -1.999996.
            reversedP7 = new Param7(ax, ay, az, (sr - 1) * 1000000, ex, ey, ez);
            return true;
        }

        /// <summary>
        /// Also forwards the calculator's residuals and RMS, along with the shift, scale and angle,
        /// whatever the success flag.
        /// </summary>
        public static bool CalcPlaneTransform(Point2D[] p0, Point2D[] pt, out Param4 p4)
        {
            PlaneTrans4ParamCalculator planeTrans4Param = new PlaneTrans4ParamCalculator();
            bool calc = planeTrans4Param.CalculateTrans4Param(p0, pt);
            p4 = new Param4(planeTrans4Param.DX, planeTrans4Param.DY, planeTrans4Param.M, planeTrans4Param.Ag, planeTrans4Param.CalibrationStartPoint, planeTrans4Param.HorizontalResidual, planeTrans4Param.HorizontalRMS);
            return calc;
        }

        public static bool CalcElevationFittingCurveSurface(Point2D[] p0, Double[] e, out Param6 p6)
        {
            ElevationFittingCurvedSurfaceCalculator elevationFittingCurvedSurface = new ElevationFittingCurvedSurfaceCalculator();
            bool calc = elevationFittingCurvedSurface.CalculateFitting6Param(p0, e);
            p6 = new Param6(elevationFittingCurvedSurface.A0, elevationFittingCurvedSurface.A1, elevationFittingCurvedSurface.A2, elevationFittingCurvedSurface.A3, elevationFittingCurvedSurface.A4, elevationFittingCurvedSurface.A5);
            return calc;
        }

        /// <summary>
        /// Unlike the wrappers above, on failure this sets the out value to NaN and null
        /// placeholders rather than copying calculator state.
        /// </summary>
        public static bool CalcElevationFittingConstant(Double[] h, Double[] H, out VerticalConstantCorrection vertical_constant_correction)
        {
            ElevationFittingConstantCalculator elevationFittingConstant = new ElevationFittingConstantCalculator();
            if (!elevationFittingConstant.CalculateFittingParam(h, H))
            {
                vertical_constant_correction = new VerticalConstantCorrection(Double.NaN, null, Double.NaN);
                return false;
            }
            vertical_constant_correction = new VerticalConstantCorrection(elevationFittingConstant.C, elevationFittingConstant.Residua, elevationFittingConstant.RMS);
            return true;
        }

        /// <summary>
        /// Failure gives NaN for every numeric field and null for the residuals, as in
        /// CalcElevationFittingConstant.
        /// </summary>
        public static bool CalcElevationFittingInclinedAdjustment(Point3D[] po, Point3D[] pt, out VerticalInclinedCorrection vertical_inclined_correction)
        {
            ElevationFittingInclinedAdjustmentCalculator elevationFittingInclinedAdjustment = new ElevationFittingInclinedAdjustmentCalculator();
            if (!elevationFittingInclinedAdjustment.CalculateFittingParam(po, pt))
            {
                vertical_inclined_correction = new VerticalInclinedCorrection(Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, null, Double.NaN);
                return false;
            }
            vertical_inclined_correction = new VerticalInclinedCorrection(elevationFittingInclinedAdjustment.OriginN, elevationFittingInclinedAdjustment.OriginE, elevationFittingInclinedAdjustment.SN, elevationFittingInclinedAdjustment.SE, elevationFittingInclinedAdjustment.C, elevationFittingInclinedAdjustment.Residual, elevationFittingInclinedAdjustment.RMS);
            return true;
        }

        /// <summary>
        /// Any exception from the calibrator is logged and turned into a null result, so callers
        /// must test for null instead of catching.
        /// </summary>
        public static SiteAdjustmentResult SiteCalibrate(List<CalibrationPointPair> pointPairList, Double maxResidual = 0.1, Int32 maxIteration = 10)
        {
            try
            {
                SiteCalibrator calibrator = new SiteCalibrator();
                return calibrator.Calibrate(pointPairList, maxResidual, maxIteration);
            }
            catch (Exception ex)
            {
                Log.Logger("CalculationManager").Error(ex);
                return null;
            }
        }
    }
}
