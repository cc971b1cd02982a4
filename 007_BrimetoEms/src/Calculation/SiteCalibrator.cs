/*
 * Fits a site calibration from point pairs in two stages: first a horizontal similarity (origin,
 * rotation, translation, scale), then a height model made of a constant offset plus north and east
 * slopes. Calibrate picks the horizontal method by the number of usable pairs: a plain shift for
 * one, PlaneFromTwo for two, and the iterative Calculate7Parameters for three or more, with z
 * translation and x/y rotations held at zero. It then passes each pair that is usable for height
 * through that horizontal solution, and fits heights by count with a fixed offset, HeightFromTwo,
 * or a least-squares plane. The two InverseOnGrid overloads give the two-point solvers grid
 * azimuths, measured clockwise from north, and distances. Parameters, residuals and the
 * convergence flag go into a SiteAdjustmentResult, and the return value of the second SetResiduals
 * call decides whether the parameters are copied in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using Brimeto.Ems.Cross.Mathematic;

namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// Has no fields; each call works only on its arguments and local vectors.
    /// </summary>
    class SiteCalibrator
    {
        /// <summary>
        /// Returns null for an empty list, when no in-use pair is usable horizontally, or when two
        /// horizontal pairs coincide in their source or target positions. Otherwise it returns a
        /// result even if the iterative fit did not converge, with Converged set to false.
        /// maxResidual is the stopping threshold for the iterative fit and is also passed to
        /// SetResiduals; maxIteration is narrowed to Int16.
        /// </summary>
        public SiteAdjustmentResult Calibrate(List<CalibrationPointPair> pointPairList, double maxResidual = 0.1, int maxIteration = 10)
        {
            // These locals hold the horizontal solution (origin, rotation, translation, scale) and
            // the vertical one (origin, constant, slopes); the result receives them only if the
            // final SetResiduals call returns true.
            double hor_OriginNorth;
            double hor_OriginEast;
            double rotAbtOrigin;
            double transNorth;
            double transEast;
            double sf;
            double vert_OriginNorth;
            double vert_OriginEast;
            double constAdj;
            double slopeNorth;
            double slopeEast;
            double hor_northUsed;
            double hor_eastUsed;

            int numOrigPoints = pointPairList.Count;
            if (numOrigPoints == 0)
                return null;
            bool bRet = true;

            // Counts pairs that are in use and not VerticalConstOnly. Pairs marked HorizontalOnly
            // are counted here but skipped later in the height fit.
            int cpCount = 0;
            double ave_north = 0.0;
            double ave_east = 0.0;
            double dNorth1, dEast1, dElev1, dNorth2, dEast2, dElev2;
            Matrix<double> residuals;
            MathNet.Numerics.LinearAlgebra.Vector<double>[] cp_fm = new MathNet.Numerics.LinearAlgebra.Vector<double>[numOrigPoints];
            MathNet.Numerics.LinearAlgebra.Vector<double>[] cp_to = new MathNet.Numerics.LinearAlgebra.Vector<double>[numOrigPoints];
            MathNet.Numerics.LinearAlgebra.Vector<double> invSol = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(7);
            MathNet.Numerics.LinearAlgebra.Vector<double> sol = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(7);
            for (int i = 0; i < numOrigPoints; i++)
            {
                if (pointPairList[i].ControlRange != ControlRange.VerticalConstOnly &&
                       pointPairList[i].IsInUse)
                {
                    cpCount++;
                    pointPairList[i].Get(out dNorth1, out dEast1, out dElev1, out dNorth2, out dEast2, out dElev2);
                    ave_east += dEast1;
                    ave_north += dNorth1;
                }
            }

            // With one pair the sum already equals that pair's source position, so division is
            // needed only for two or more; with none the averages stay zero. Example: sources at
            // north 100 and 120 give ave_north 110.
            if (cpCount > 1)
            {
                ave_north = ave_north / cpCount;
                ave_east = ave_east / cpCount;
            }
            // The second pass repeats the same filter, so cp_fm and cp_to are packed densely in
            // list order; slots past cpCount stay null and are never read.
            cpCount = 0;
            for (int i = 0; i < numOrigPoints; i++)
            {
                if (pointPairList[i].ControlRange != ControlRange.VerticalConstOnly &&
                       pointPairList[i].IsInUse)
                {
                    pointPairList[i].Get(out dNorth1, out dEast1, out dElev1, out dNorth2, out dEast2, out dElev2);
                    // Each point becomes a 3-vector ordered east, north, zero height, so index 0
                    // is east and index 1 is north in every horizontal solver.
                    cp_fm[cpCount] = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(3);
                    cp_to[cpCount] = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(3);
                    cp_fm[cpCount].At(0, dEast1);
                    cp_fm[cpCount].At(1, dNorth1);
                    cp_fm[cpCount].At(2, 0.0);
                    cp_to[cpCount].At(0, dEast2);
                    cp_to[cpCount].At(1, dNorth2);
                    cp_to[cpCount].At(2, 0.0);
                    cpCount++;
                }
            }


            // If no points
            if (cpCount < 1)
                return null;

            // One row per horizontal point, with columns for east, north and height residuals;
            // Calculate7Parameters fills it in place, while the one- and two-point branches leave
            // it all zero.
            residuals = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(cpCount, 3);

            // Builds the constraint mask bit by bit. Bits 2, 3 and 4 are set, matching
            // CLC7PRM_CONSTRAIN_DZ, RX and RY, so ucFit ends as 28 and the east and north shifts,
            // the z rotation and the scale stay free.
            byte ucFit = 0;
            for (int xx = 0; xx < 7; xx++)
            {
                byte initialFitVal;
                if (xx >= 2 && xx <= 4)
                    initialFitVal = 1; // Constrain z translation, x-rotation and y-rotation
                else
                    initialFitVal = 0;
                ucFit |= (byte)(initialFitVal << xx);
            }

            // Initialise constraint values
            for (int i = 0; i < 7; i++)
            {
                // The constrained slots 2 to 4 are pinned to zero; the other slots get 1e308,
                // which is never read because their mask bits are clear.
                if (i >= 2 && i <= 4)
                    invSol.At(i, 0.0);
                else
                    invSol.At(i, 1e308);
            }



            // Parameter layout: slots 0 to 2 are translations (east, north, height), 3 to 5 are
            // rotations about x, y and z, and 6 is the scale; the held slots start at zero.
            sol.At(2, 0.0);
            sol.At(3, 0.0);
            sol.At(4, 0.0);

            // One pair fixes only a shift: the translation is target minus source, with no
            // rotation and unit scale. Example: source east 500.0 and target east 503.2 give
            // sol[0] 3.2.
            if (cpCount == 1)
            {
                sol.At(0, cp_to[0].At(0) - cp_fm[0].At(0));
                sol.At(1, cp_to[0].At(1) - cp_fm[0].At(1));
                sol.At(5, 0.0);
                sol.At(6, 1.0);
            }
            else if (cpCount == 2)
            {
                double dX, dY, dZ, dScale;
                // PlaneFromTwo overwrites ave_north and ave_east with the first pair's source
                // position, which becomes the horizontal origin. Its rotation goes to slot 5, the
                // north shift to slot 1 and the east shift to slot 0.
                bRet = PlaneFromTwo(cp_to[0], cp_fm[0], cp_to[1], cp_fm[1], out ave_north, out ave_east,
                    out dZ, out dY, out dX, out dScale);
                if (!bRet)
                    return null;
                sol.At(5, dZ);
                sol.At(1, dY);
                sol.At(0, dX);
                sol.At(6, dScale);
            }
            else
            {
                // Both source and target points are shifted by the source centroid, so the fit
                // works near zero and its translation is relative to that centroid; the same
                // centroid is added back when points are transformed below.
                for (int i = 0; i < cpCount; i++)
                {
                    cp_fm[i].At(0, cp_fm[i].At(0) - ave_east);
                    cp_fm[i].At(1, cp_fm[i].At(1) - ave_north);
                    cp_to[i].At(0, cp_to[i].At(0) - ave_east);
                    cp_to[i].At(1, cp_to[i].At(1) - ave_north);
                }
                // The iteration starts from the identity: no shift, no rotation, scale one. bRet
                // becomes false if the iteration stops without meeting maxResidual, and sol and
                // residuals still hold its last values.
                sol.At(0, 0.0);
                sol.At(1, 0.0);
                sol.At(5, 0.0);
                sol.At(6, 1.0);
                // HorizontalFrom three points
                bRet = Calculate7Parameters(cp_fm.ToList(), cp_to.ToList(), (Int16)cpCount,
                    ucFit, invSol, sol, residuals, maxResidual, (Int16)maxIteration, Criteria.ABSOLUTE_ERROR);
            }

            // Whichever branch ran, sol now holds the horizontal parameters, and the origin is the
            // centroid, the first source point, or the single source point.
            hor_OriginNorth = ave_north;
            hor_OriginEast = ave_east;

            rotAbtOrigin = sol.At(5);
            transNorth = sol.At(1);
            transEast = sol.At(0);
            sf = sol.At(6);
            SiteAdjustmentResult retVal = new SiteAdjustmentResult();
            retVal.InputCollection = pointPairList;
            retVal.ResidualsReset = true;
            retVal.SetResiduals(ControlRange.HorizontalOnly, residuals, true, maxResidual);
            // At this point Converged reflects only the horizontal fit; a failed two-point height
            // fit can still clear it later.
            retVal.Converged = bRet;
            // Correct for rotation- as hz_calculate_7_parameters cannot
            VectorBuilder<Double> vb = Vector<double>.Build;
            // Buffers for the height fit, packed by a separate counter: transformed source
            // position, source elevation, target north and east, and target elevation
            // (heightsAreUsed).
            Vector<double> dResultNorthArray = vb.Dense(numOrigPoints);
            Vector<double> dResultEastArray = vb.Dense(numOrigPoints);
            Vector<double> heightsAreUsed = vb.Dense(numOrigPoints);
            Vector<double> targetNorthing = vb.Dense(numOrigPoints);
            Vector<double> targetEasting = vb.Dense(numOrigPoints);
            Vector<double> fromElevation = vb.Dense(numOrigPoints);
            // Negating the angle turns the rotation below clockwise by rotAbtOrigin, which matches
            // azimuths that grow clockwise from north. Example: a rotation of π/2 moves a point 10
            // north of the origin to 10 east of it.
            double rotCos = Math.Cos(-rotAbtOrigin);
            double rotSine = Math.Sin(-rotAbtOrigin);
            cpCount = 0;
            // Only in-use pairs not marked HorizontalOnly feed the height fit, so this set can
            // differ from the horizontal one.
            for (int certPoint = 0; certPoint < numOrigPoints; certPoint++)
            {
                // Loop around all of the points and calculate deltas
                if (pointPairList[certPoint].ControlRange != ControlRange.HorizontalOnly &&
                    pointPairList[certPoint].IsInUse)
                {
                    pointPairList[certPoint].Get(out dNorth1, out dEast1, out dElev1, out dNorth2, out dEast2, out dElev2);

                    double northing = dNorth1;
                    double easting = dEast1;

                    // Applies the horizontal solution to the source position: shift to the origin,
                    // rotate, scale, add the translation and restore the origin, which gives where
                    // the point lands in the target grid.
                    northing -= ave_north;
                    easting -= ave_east;
                    double newEast = easting * rotCos - northing * rotSine;
                    double newNorth = easting * rotSine + northing * rotCos;
                    northing = newNorth;
                    easting = newEast;

                    // Scale northing and easting
                    northing *= sol.At(6);
                    easting *= sol.At(6);

                    // Add on the translation
                    hor_northUsed = northing + sol.At(1);
                    hor_eastUsed = easting + sol.At(0);

                    // Add on the average
                    hor_northUsed += ave_north;
                    hor_eastUsed += ave_east;

                    // The height fit uses these transformed positions rather than the raw source
                    // positions, so its origin and slopes are in target grid coordinates.
                    dResultNorthArray.At(cpCount, hor_northUsed);
                    dResultEastArray.At(cpCount, hor_eastUsed);
                    fromElevation.At(cpCount, dElev1);
                    targetNorthing.At(cpCount, dNorth2);
                    targetEasting.At(cpCount, dEast2);
                    heightsAreUsed.At(cpCount, dElev2);

                    cpCount++;
                }
            }

            // Replaces the horizontal residual matrix. Only the height column of the new matrix is
            // written, and only when three or more points feed the height fit.
            if (cpCount == 0)
                residuals = null;
            else
                residuals = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(cpCount, 3);

            #region Singularity correction
            // The height model is solved by count: no points give a zero model, one point a pure
            // offset, two points a plane through both, and more points a least-squares plane.
            switch (cpCount)
            {
                case 0:
                    vert_OriginNorth = 0.0;
                    vert_OriginEast = 0.0;
                    constAdj = 0.0;
                    slopeNorth = 0.0;
                    slopeEast = 0.0;
                    break;
                // A single point gives only a constant offset, target elevation minus source
                // elevation, for example 12.40 − 12.10 = 0.30, with no slope.
                case 1:
                    vert_OriginNorth = dResultNorthArray.At(0);
                    vert_OriginEast = dResultEastArray.At(0);
                    constAdj = heightsAreUsed.At(0) - fromElevation.At(0);
                    slopeNorth = 0.0;
                    slopeEast = 0.0;
                    break;
                case 2:
                    // The arrays are ordered east, north, elevation, which is the order
                    // HeightFromTwo reads.
                    double[] aFrom, aTo, eFrom, eTo;
                    aFrom = new double[] { dResultEastArray.At(0), dResultNorthArray.At(0), fromElevation.At(0) };
                    aTo = new double[] { targetEasting.At(0), targetNorthing.At(0), heightsAreUsed.At(0) };
                    eFrom = new double[] { dResultEastArray.At(1), dResultNorthArray.At(1), fromElevation.At(1) };
                    eTo = new double[] { targetEasting.At(1), targetNorthing.At(1), heightsAreUsed.At(1) };
                    bRet = HeightFromTwo(aFrom, aTo, eFrom, eTo, out vert_OriginNorth, out vert_OriginEast, out constAdj, out slopeNorth, out slopeEast);
                    // If the two transformed positions coincide, HeightFromTwo fails and its
                    // outputs are zero; the result is then flagged as not converged instead of
                    // being returned as null.
                    if (!bRet)
                        retVal.Converged = false;
                    break;
                default:

                    #region Calculate non-coplanar height fit
                    // MatrixTranspose
                    MathNet.Numerics.LinearAlgebra.Matrix<double> matrixC = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(cpCount, 3);
                    MathNet.Numerics.LinearAlgebra.Matrix<double> matrixB = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(3, cpCount);
                    MathNet.Numerics.LinearAlgebra.Vector<double> heightsGiven = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(cpCount);

                    // Each row of matrixC is [1, dN, dE] relative to the first transformed point,
                    // matrixB is its transpose, and heightsGiven holds target minus source
                    // elevation.
                    for (int i = 0; i < cpCount; i++)
                    {
                        matrixC.At(i, 0, 1.0);
                        matrixB.At(0, i, 1.0);
                        matrixC.At(i, 1, (dResultNorthArray.At(i) - dResultNorthArray.At(0)));
                        matrixB.At(1, i, (dResultNorthArray.At(i) - dResultNorthArray.At(0)));
                        matrixC.At(i, 2, (dResultEastArray.At(i) - dResultEastArray.At(0)));
                        matrixB.At(2, i, (dResultEastArray.At(i) - dResultEastArray.At(0)));
                        heightsGiven.At(i, heightsAreUsed.At(i) - fromElevation.At(i));
                    }
                    // Solves the normal equations b = (CᵀC)⁻¹Cᵀh for the constant, the north slope
                    // and the east slope. CᵀC is singular when all the points lie on one line, so
                    // such a set has no unique plane.
                    MathNet.Numerics.LinearAlgebra.Matrix<double> BCinvB = (matrixB * matrixC).Inverse();

                    MathNet.Numerics.LinearAlgebra.Matrix<double> BCinvBbyHeights1 = BCinvB * matrixB;
                    MathNet.Numerics.LinearAlgebra.Vector<double> b = BCinvBbyHeights1 * heightsGiven;

                    vert_OriginNorth = dResultNorthArray.At(0);// NB not average as vertical only
                    vert_OriginEast = dResultEastArray.At(0);
                    // constAdj is the height offset at the first transformed point; the slopes are
                    // the change in offset per unit of north and per unit of east from there.
                    constAdj = b.At(0);
                    slopeNorth = b.At(1);
                    slopeEast = b.At(2);
                    // Vg is fitted minus given offset for each point, so a positive value means
                    // the plane lies above that point's offset.
                    MathNet.Numerics.LinearAlgebra.Vector<double> Vg = matrixC * b - heightsGiven;

                    // Set residuals directly, SetResiduals relies on ResultArray to use correct order
                    for (int i = 0; i < cpCount; i++)
                        residuals.At(i, 2, Vg.At(i));


                    #endregion

                    break;
            }
            #endregion


            // Set other parameters
            if (retVal.SetResiduals(ControlRange.VerticalConstOnly, residuals, false, maxResidual))
            {
                // These are copied only when the vertical SetResiduals call returns true;
                // otherwise the properties stay as the new result object had them, though
                // residuals and Converged are already set.
                retVal.HorOriginNorth = ave_north;
                retVal.HorOriginEast = ave_east;
                retVal.Rotation = rotAbtOrigin;
                retVal.TransNorth = transNorth;
                retVal.TransEast = transEast;
                retVal.Scale = sf;

                retVal.VertOriginNorth = vert_OriginNorth;
                retVal.VertOriginEast = vert_OriginEast;
                retVal.ConstantAdjustment = constAdj;
                retVal.SlopeNorth = slopeNorth;
                retVal.SlopeEast = slopeEast;
            }

            return retVal;
        }

        /// <summary>
        /// Derives a 2D similarity from two pairs. Because the vectors are (east, north, 0), disp_e
        /// holds the north difference and disp_n the east difference at the first pair. Shifting
        /// the second source point by that difference makes the first InverseOnGrid call give the
        /// source azimuth and distance from point 1 to point 2; the second call gives the target
        /// ones. Example: a source leg due north, 10 long, and a target leg due east, 10 long, give
        /// rotation π/2 and scale 1.
        /// </summary>
        private bool PlaneFromTwo(Vector<double> ToPoint1, Vector<double> FromPoint1,
    Vector<double> ToPoint2, Vector<double> FromPoint2,
    out double pdOriginNorthing, out double pdOriginEasting,
    out double pdRotAbtOrigin, out double pdTransNorth, out double pdTransEast, out double pdSF)
        {

            // pdRotAbtOrigin is measured clockwise from north
            // First calculate the displacement between the two systems at the first point.

            double disp_e = ToPoint1.At(1) - FromPoint1.At(1);
            double disp_n =	ToPoint1.At(0) - FromPoint1.At(0);



            // Now Add this vector onto the end of FromPoint2
            double rotAz1, rotAz2, dXYdist, northD, eastD;
            double rotAz3, rotAz4, dXYdist2;
            dXYdist = dXYdist2 = 0.0;
            // The out slots after rotAz2 are the back horizontal and back vertical azimuths; they
            // land in northD and eastD and are not used.
            InverseOnGrid(ToPoint1.At(1), ToPoint1.At(0), 0.0, FromPoint2.At(1) + disp_e, FromPoint2.At(0) + disp_n, 0.0,
                out rotAz1, out rotAz2, out northD, out eastD, out dXYdist);


            // Now that we have two points in both systems we can calculate plane
            InverseOnGrid(ToPoint1.At(1), ToPoint1.At(0), 0.0,
                ToPoint2.At(1), ToPoint2.At(0), 0.0, out rotAz3, out rotAz4, out northD, out eastD, out dXYdist2);

            // Check no divide by zero
            if (Math.Abs(dXYdist2) > double.Epsilon &&
                Math.Abs(dXYdist) > double.Epsilon)
            {
                // The origin is the first source point, and the translation is the shift that
                // carries it onto the first target point.
                pdOriginNorthing = FromPoint1.At(1);
                pdOriginEasting = FromPoint1.At(0);
                pdRotAbtOrigin = rotAz3 - rotAz1;
                pdRotAbtOrigin = MathTool.ModPositive(pdRotAbtOrigin, (Math.PI * 2.0));
                pdTransNorth = disp_e;
                pdTransEast = disp_n;

                // Scale is target distance over source distance, for example 100.02 / 100.00 =
                // 1.0002.
                pdSF = dXYdist2 / dXYdist;
                return true;
            }
            // When either pair's two points coincide, every output is zero and false is returned,
            // which makes Calibrate return null.
            pdOriginNorthing = 0.0;
            pdOriginEasting = 0.0;
            pdRotAbtOrigin = 0.0;
            pdRotAbtOrigin = 0.0;
            pdTransNorth = 0.0;
            pdTransEast = 0.0;
            pdSF = 0.0;
            return false;

        }
        /// <summary>
        /// Adds height to the horizontal inverse. The vertical azimuth is the angle from straight
        /// up (π/2 for a level line), and Distance is the slope distance. PlaneFromTwo passes zero
        /// heights, so the distances it gets are purely horizontal.
        /// </summary>
        private void InverseOnGrid(double Northing1, double Easting1, double Elevation1, double Northing2, double Easting2, double Elevation2,
    out double ForwardHorizAzimuth, out double ForwardVertAzimuth, out double BackHorizAzimuth, out double BackVertAzimuth,
    out double Distance)
        {
            double horizDistance = 0;

            // Calculate ForwardHorizAzimuth, BackHorizAzimuth & HorizDistance
            InverseOnGrid(Northing1, Easting1, Northing2, Easting2,
                out ForwardHorizAzimuth, out BackHorizAzimuth, out horizDistance);

            // Calculate height difference
            double vertDist = Elevation2 - Elevation1;

            // Calculate ForwardVertAzimuth & BackVertAzimuth
            if (Math.Abs(vertDist) < double.Epsilon)
            {
                ForwardVertAzimuth = Math.PI / 2;
            }
            else
            {
                // Putting the horizontal distance first in Atan2 measures the angle down from
                // vertical: 10 horizontal over 10 up gives π/4.
                ForwardVertAzimuth = Math.Atan2(horizDistance, vertDist);
                if (ForwardVertAzimuth < 0)
                    ForwardVertAzimuth += Math.PI * 2;
            }

            // Calculate distance
            Distance = Math.Sqrt(horizDistance * horizDistance + vertDist * vertDist);

            // Calculate back vertical azimuth
            BackVertAzimuth = MathTool.ModPositive(ForwardVertAzimuth + Math.PI, Math.PI * 2.0);
        }



        /// <summary>
        /// Azimuth is Atan2(east difference, north difference), so it runs clockwise from north. A
        /// step of 1 north and 1 east gives π/4, and the back azimuth is that value plus π, 5π/4;
        /// both are passed through MathTool.ModPositive against 2π.
        /// </summary>
        private void InverseOnGrid(double Northing1, double Easting1, double Northing2, double Easting2,
        out double ForwardHorizAzimuth, out double BackHorizAzimuth, out double Distance)
        {
            double dNorthDiff = Northing2 - Northing1;
            double dEastDiff = Easting2 - Easting1;

            ForwardHorizAzimuth = MathTool.ModPositive(Math.Atan2(dEastDiff, dNorthDiff), (Math.PI * 2.0));
            BackHorizAzimuth = MathTool.ModPositive((ForwardHorizAzimuth + Math.PI), (Math.PI * 2.0));
            Distance = Math.Sqrt(dNorthDiff * dNorthDiff + dEastDiff * dEastDiff);
        }
        /// <summary>
        /// Fits a plane through two height offsets. The offset at the first point becomes the
        /// constant, and the change to the second point is spread along the line between them.
        /// Because the cosine and sine of the azimuth equal dN/d and dE/d, slopeN·dN + slopeE·dE
        /// gives back the whole change. Example: a second point 3 north and 4 east (distance 5)
        /// with an offset change of 0.5 gives slopes of 0.06 north and 0.08 east. Arrays are read
        /// as east, north, elevation.
        /// </summary>
        private bool HeightFromTwo(double[] FromPoint1, double[] ToPoint1,
            double[] FromPoint2, double[] ToPoint2,
            out double pdVertOriginN, out double pdVertOriginE,
            out double pdConstAdj, out double pdSlopeN, out double pdSlopeE)
        {
            double fromtoheightdiff = ToPoint1[2] - FromPoint1[2];
            double heightdifference = (ToPoint2[2] - FromPoint2[2]) - fromtoheightdiff;

            // Height is invariant, site_origin should be at FromPoint1
            // Plane can be defined by a heightdifference, azimuth measured clockwise from north and distance
            double rotAz1, rotAz2, dXYdist;
            InverseOnGrid(FromPoint1[1], FromPoint1[0], FromPoint2[1], FromPoint2[0],
        out rotAz1, out rotAz2, out dXYdist);
            // Coincident horizontal positions leave the slope direction undefined, so all outputs
            // are set to zero and false is returned.
            if (Math.Abs(dXYdist) < double.Epsilon)
            {
                pdVertOriginN = 0.0;
                pdVertOriginE = 0.0;
                pdConstAdj = 0.0;
                pdSlopeN = 0.0;
                pdSlopeE = 0.0;
                return false;
            }

            pdVertOriginN = FromPoint1[1];
            pdVertOriginE = FromPoint1[0];
            pdConstAdj = fromtoheightdiff;
            pdSlopeN = heightdifference * Math.Cos(rotAz1) / dXYdist;
            pdSlopeE = heightdifference * Math.Sin(rotAz1) / dXYdist;

            return true;
        }

        #region Cost distance iteration
        /// <summary>
        /// Iteratively adjusts seven parameters so that to ≈ translation + scale · R · fm for the
        /// first num_points pairs. parameters brings the starting values in and takes values back
        /// out, and residuals receives to minus model for each point and axis; both are changed in
        /// place. Returns true once the stopping test passes. If the iteration limit is reached,
        /// parameters get the last updated values and false is returned; on the null-matrix paths
        /// they are left as passed in.
        /// </summary>
        public bool Calculate7Parameters(List<Vector<double>> fm, List<Vector<double>> to, Int16 num_points,
                byte constrain,
                Vector<double> constraint, Vector<double> parameters,
                Matrix<double> residuals, double max_error,
                Int16 max_iterations, Criteria criteria)
        {
            Matrix<double> A, B;
            Matrix<double> r;
            int i, j, k, l, n;
            int iters = 0;

            Vector<double> c;
            Vector<double> v, fm_, to_, lever;
            // sol is the working copy of the parameters; dRdBlob holds one row of the Jacobian,
            // the derivatives of one output axis with respect to all seven parameters.
            double[] sol = new double[7];
            double[] dRdBlob = new double[7];
            c = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(7);
            v = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(3);
            lever = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(3);
            fm_ = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(3);
            to_ = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(3);
            MathNet.Numerics.LinearAlgebra.Vector<double> tr = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.Dense(7);
            A = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(7, 7);
            B = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(7, 7);
            r = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(3, 3);
            double mResidual;
            // Starting at MaxValue means the Plane_difference test cannot pass on the first pass.
            double prev_mResidual = double.MaxValue;

            // Fill sol with initial estimate, GC_transformation and rotation

            sol[0] = parameters.At(0);
            sol[1] = parameters.At(1);
            sol[2] = parameters.At(2);
            sol[3] = parameters.At(3);
            sol[4] = parameters.At(4);
            sol[5] = parameters.At(5);
            sol[6] = parameters.At(6);


            // Convergence loop
            do
            {
                // Reset matrices
                A.Clear();
                // The normal matrix A and the right-hand side c are rebuilt from zero on each pass
                // at the current sol.
                c.Clear();

                // Rotation matrix built from sol[3] about x, sol[4] about y and sol[5] about z.
                // With sol[3] and sol[4] at zero it reduces to a turn in the east-north plane,
                // with cos, sin in the first row and −sin, cos in the second.
                r.At(0, 0, Math.Cos(sol[4]) * Math.Cos(sol[5]));
                r.At(0, 1, Math.Sin(sol[3]) * Math.Sin(sol[4]) * Math.Cos(sol[5]) + Math.Cos(sol[3]) * Math.Sin(sol[5]));
                r.At(0, 2, -Math.Cos(sol[3]) * Math.Sin(sol[4]) * Math.Cos(sol[5]) + Math.Sin(sol[3]) * Math.Sin(sol[5]));
                r.At(1, 0, -Math.Cos(sol[4]) * Math.Sin(sol[5]));
                r.At(1, 1, -Math.Sin(sol[3]) * Math.Sin(sol[4]) * Math.Sin(sol[5]) + Math.Cos(sol[3]) * Math.Cos(sol[5]));
                r.At(1, 2, Math.Cos(sol[3]) * Math.Sin(sol[4]) * Math.Sin(sol[5]) + Math.Sin(sol[3]) * Math.Cos(sol[5]));
                r.At(2, 0, Math.Sin(sol[4]));
                r.At(2, 1, -Math.Sin(sol[3]) * Math.Cos(sol[4]));
                r.At(2, 2, Math.Cos(sol[3]) * Math.Cos(sol[4]));

                // mResidual tracks the largest 3D residual length over all points at the current
                // sol.
                mResidual = double.MinValue;

                // Translation slots 0 to 2 form the lever, which is added after rotation and
                // scaling.
                for (j = 0; j < 3; j++)
                    lever.At(j, sol[j]);


                // For each point
                for (n = 0; n < num_points; n++)
                {
                    fm_.At(0, fm[n].At(0));
                    fm_.At(1, fm[n].At(1));
                    fm_.At(2, fm[n].At(2));

                    to_.At(0, to[n].At(0));
                    to_.At(1, to[n].At(1));
                    to_.At(2, to[n].At(2));

                    tr = r * fm_;

                    tr = tr * sol[6];

                    // v is observed minus modelled position, that is, to − (lever + scale · R ·
                    // fm).
                    v = lever + tr;
                    v = to_ - v;

                    // Tucker Chapter Three, keep the residuals for this point
                    residuals.At(n, 0, v.At(0));
                    residuals.At(n, 1, v.At(1));
                    residuals.At(n, 2, v.At(2));

                    // Tucker 2.4 also measures the convergence, but we might as well
                    // keep the maximum residual as required

                    double value = Math.Sqrt(Math.Pow(v.At(0), 2.0) +
                                              Math.Pow(v.At(1), 2.0) +
                                              Math.Pow(v.At(2), 2.0));

                    if (value > mResidual)
                        mResidual = value;

                    // Create the derivative term for X, Y and Z and put it into the normals
                    for (i = 0; i < 3; i++)
                    {
                        // set up the partial derivatives dRdBlob


                        double cr = Math.Cos(sol[3]);
                        // These sines and cosines depend only on sol, so they are the same for
                        // every point and axis within a pass.
                        double cp = Math.Cos(sol[4]);
                        double cy = Math.Cos(sol[5]);
                        double sr = Math.Sin(sol[3]);
                        double sp = Math.Sin(sol[4]);
                        double sy = Math.Sin(sol[5]);

                        for (k = 0; k < 7; k++)
                        {
                            dRdBlob[k] = 0.0;
                        }
                        // A translation moves only its own axis, so its derivative is one in slot
                        // i and zero in the other translation slots.
                        dRdBlob[i] = 1.0;

                        // Slots 3 to 5 hold the derivatives of row i of scale · R · fm with
                        // respect to each angle; slot 6, the scale derivative, is row i of R
                        // dotted with fm.
                        switch (i)
                        {
                            case 0: //X

                                dRdBlob[3] = ((-sr * sy + cr * sp * cy) * fm_.At(1) +
                                (cr * sy + sr * sp * cy) * fm_.At(2)) * sol[6];

                                dRdBlob[4] = (-sp * cy * fm_.At(0) + sr * cp * cy * fm_.At(1) +
                                         -cr * cp * cy * fm_.At(2)) * sol[6];

                                dRdBlob[5] = (-cp * sy * fm_.At(0) + (cr * cy - sr * sp * sy) * fm_.At(1) +
                                (sr * cy + cr * sp * sy) * fm_.At(2)) * sol[6];

                                dRdBlob[6] = (cp * cy * fm_.At(0) + (cr * sy + sr * sp * cy) * fm_.At(1) +
                                     (sr * sy - cr * sp * cy) * fm_.At(2));
                                break;
                            case 1://Y
                                dRdBlob[3] = ((-sr * cy - cr * sp * sy) * fm_.At(1) +
                                           (cr * cy - sr * sp * sy) * fm_.At(2)) * sol[6];

                                dRdBlob[4] = (sp * sy * fm_.At(0) + -
                                    sr * cp * sy * fm_.At(1) + cr * cp * sy * fm_.At(2)) * sol[6];

                                dRdBlob[5] = (-cp * cy * fm_.At(0) + (-cr * sy - sr * sp * cy) * fm_.At(1) +
                                                        (-sr * sy + cr * sp * cy) * fm_.At(2)) * sol[6];

                                dRdBlob[6] = -cp * sy * fm_.At(0) + (cr * cy - sr * sp * sy) * fm_.At(1) +
                                                        (sr * cy + cr * sp * sy) * fm_.At(2);
                                break;
                            case 2:
                                dRdBlob[3] = (-cr * cp * fm_.At(1) + -sr * cp * fm_.At(2)) * sol[6];
                                dRdBlob[4] = (cp * fm_.At(0) + sr * sp * fm_.At(1) + -cr * sp * fm_.At(2)) * sol[6];
                                // Row 2 of R does not depend on the z angle, so its derivative
                                // here is zero.
                                dRdBlob[5] = 0.0;
                                dRdBlob[6] = sp * fm_.At(0) + -sr * cp * fm_.At(1) + cr * cp * fm_.At(2);
                                break;
                        }


                        // Adds Jᵀv into c and JᵀJ into A; only entries with k ≥ l are added, so A
                        // is filled as its upper triangle.
                        for (l = 0; l < 7; l++)
                        {
                            c.At(l, c.At(l) + (dRdBlob[l] * v.At(i)));

                            for (k = l; k < 7; k++)
                            {
                                A.At(l, k, A.At(l, k) + (dRdBlob[l] * dRdBlob[k]));
                            }
                        }
                    }
                }

                // Now evaluate termination criteria
                if ((criteria == Criteria.Plane_difference && Math.Abs(mResidual - prev_mResidual) < max_error) ||
                    (criteria == Criteria.ABSOLUTE_ERROR && Math.Abs(mResidual) < max_error))
                {
                    // The stopping test uses the residuals of the current sol, before any update,
                    // so the values written back are exactly those whose maximum residual passed.
                    // Plane_difference stops when the maximum residual changes by less than
                    // max_error between passes; ABSOLUTE_ERROR stops when it falls below
                    // max_error.
                    for (j = 0; j < 7; j++)
                    {
                        parameters.At(j, sol[j]);
                    }
                    return true;
                }

                prev_mResidual = mResidual;

                // Now apply constraints
                if (constrain != 0)
                {
                    // X constrain
                    if (((constrain & (CalibratorConst.CLC7PRM_CONSTRAIN_DX)) != 0))
                    {
                        // Each constraint works as a penalty: adding BIG_NUMBER (1e70) to the
                        // diagonal, and BIG_NUMBER times the gap to c, drives the update for that
                        // slot towards constraint minus current value. With Calibrate's mask the
                        // held slots start at their constraint of zero, so the gap and the step
                        // stay near zero.
                        A.At(0, 0, A.At(0, 0) + (CalibratorConst.BIG_NUMBER));
                        c.At(0, c.At(0) + ((constraint.At(0) - sol[0]) * CalibratorConst.BIG_NUMBER));
                    }
                    // Y constrain
                    if (((constrain & (CalibratorConst.CLC7PRM_CONSTRAIN_DY)) != 0))
                    {
                        A.At(1, 1, A.At(1, 1) + (CalibratorConst.BIG_NUMBER));
                        c.At(1, c.At(1) + ((constraint.At(1) - sol[1]) * CalibratorConst.BIG_NUMBER));
                    }
                    // Z constrain
                    if (((constrain & (CalibratorConst.CLC7PRM_CONSTRAIN_DZ)) != 0))
                    {
                        A.At(2, 2, A.At(2, 2) + (CalibratorConst.BIG_NUMBER));
                        c.At(2, c.At(2) + ((constraint.At(2) - sol[2]) * CalibratorConst.BIG_NUMBER));
                    }
                    // RX constrain
                    if (((constrain & (CalibratorConst.CLC7PRM_CONSTRAIN_RX)) != 0))
                    {
                        A.At(3, 3, A.At(3, 3) + CalibratorConst.BIG_NUMBER);
                        c.At(3, c.At(3) + ((constraint.At(3) - sol[3]) * CalibratorConst.BIG_NUMBER));
                    }
                    // RY constrain
                    if (((constrain & (CalibratorConst.CLC7PRM_CONSTRAIN_RY)) != 0))
                    {
                        A.At(4, 4, A.At(4, 4) + CalibratorConst.BIG_NUMBER);
                        c.At(4, c.At(4) + ((constraint.At(4) - sol[4]) * CalibratorConst.BIG_NUMBER));
                    }
                    // RZ constrain
                    if (((constrain & (CalibratorConst.CLC7PRM_CONSTRAIN_RZ)) != 0))
                    {
                        A.At(5, 5, A.At(5, 5) + (CalibratorConst.BIG_NUMBER));
                        c.At(5, c.At(5) + ((constraint.At(5) - sol[5]) * CalibratorConst.BIG_NUMBER));
                    }
                    // SF constrain
                    if (((constrain & (CalibratorConst.CLC7PRM_CONSTRAIN_SF)) != 0))
                    {
                        A.At(6, 6, A.At(6, 6) + (CalibratorConst.BIG_NUMBER));
                        c.At(6, c.At(6) + ((constraint.At(6) - sol[6]) * CalibratorConst.BIG_NUMBER));
                    }
                }
                Matrix<double> Tamp = A.LowerTriangle();
                if (Tamp != null)
                {
                    B = Tamp.Inverse();
                    if (B == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                // Sol now equals Delta flt.
                tr = B * c;

                // Adds the correction tr = B · c to every slot, then counts the pass.
                for (k = 0; k < 7; k++)
                {
                    sol[k] += tr.At(k);
                }
                iters++;

            } while (iters != max_iterations);

            // No convergence, keep the current parameters and return false

            for (j = 0; j < 7; j++)
            {
                // Reached after max_iterations updates without the test passing. The last updated
                // values are written back and false is returned, while the residual matrix still
                // holds the values from the pass before the final update.
                parameters.At(j, sol[j]);
            }

            return false;
        }
        #endregion
    }
}
