/*
 * Thin layer over OpticalManager that turns the application's PointPoco, StationCorrections and
 * list types into the plain numbers and out parameters the library routines take, then packs the
 * results back. Most methods forward a single call. A few chain calls: one feeds a
 * prism-constant-corrected slope distance into later corrections, and others turn a face-2 reading
 * to face 1 before combining faces. The traverse methods fit together through their inputs and
 * outputs: corrected interiors feed CalcTraverseAzimuths, those azimuths and horizontal distances
 * feed CalcTraverseDeltaCoordinate, and the deltas feed the closure-error and coordinate methods.
 * Nothing is kept between calls.
 */
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Algorithms.Optical;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;
using System.Composition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Algorithms;

namespace App.Services.Services
{
    /// <summary>
    /// Stateless wrapper over the Brimeto OpticalManager routines; it is exported as a shared
    /// service, so one instance serves every importer.
    /// </summary>
    [Shared]
    [Export(typeof(IOpticalAlgorithmService))]
    public class OpticalAlgorithmService : ServiceBase, IOpticalAlgorithmService
    {
        // Get face based on vertical angle.
        public FaceType GetFace(double verticalAngle)
        {
            return OpticalManager.GetFace(verticalAngle);
        }

        /// <summary>
        /// Pressure is passed on unconverted here, whereas CalcSDByPrismCurvatureAndRefraction
        /// converts StationCorrections.Pressure with PascalToMillibar first, so callers must pass
        /// the unit the library expects.
        /// </summary>
        public double CalcPpm(double pressure, double temperature, double carrierWaveLength, double refractiveIndex)
        {
            return OpticalManager.CalcPpm(pressure, temperature, carrierWaveLength, refractiveIndex);
        }

        /// <summary>
        /// The slope distance is first corrected by the prism constant, and the vertical-angle
        /// correction for curvature and refraction uses that corrected distance rather than sd0;
        /// the station's UseCurvature, UseRefraction and Refraction values pass through unchanged.
        /// </summary>
        public double CalcVAByPrismCurvatureAndRefraction(double va0, double sd0, double prismconst, StationCorrections stationCorrections)
        {
            double d = OpticalManager.CalcSlopDistanceCorrectionByPrismConstant(sd0, prismconst);
            return OpticalManager.CalcVaCorrectionByCurvatureAndRefraction(va0, d, stationCorrections.UseCurvature, stationCorrections.UseRefraction, stationCorrections.Refraction);
        }

        public double CalcVaByInstrumentAndTargetHeight(double va1, double sd2, double instrumentHeight, double targetHeight)
        {
            return OpticalManager.CalcVaCorrectionByInstrumentAndTargetHeight(va1, sd2, instrumentHeight, targetHeight);
        }

        /// <summary>
        /// The returned value is the prism-constant-corrected distance after the ppm correction,
        /// which uses the station's pressure (converted from pascals to millibars), temperature,
        /// carrier wavelength and ReflectiveIndex.
        /// </summary>
        public double CalcSDByPrismCurvatureAndRefraction(double va0, double sd0, double prismconst, StationCorrections stationCorrections)
        {
            double d = OpticalManager.CalcSlopDistanceCorrectionByPrismConstant(sd0, prismconst);
            OpticalManager.CalcVaCorrectionByCurvatureAndRefraction(va0, d, stationCorrections.UseCurvature, stationCorrections.UseRefraction, stationCorrections.Refraction);
            return OpticalManager.CalcSlopDistanceCorrectionByPpm(d, UnitMethods.PascalToMillibar(stationCorrections.Pressure), stationCorrections.Temperature, stationCorrections.CarrierWaveLength, stationCorrections.ReflectiveIndex);
        }

        /// <summary>
        /// The vertical angle is first corrected for instrument and target height, and the
        /// slope-distance correction then receives the raw sd2 and va1 together with that corrected
        /// angle.
        /// </summary>
        public double CalcSDByInstrumentAndTargetHeight(double va1, double sd2, double instrumentHeight, double targetHeight)
        {
            double num = OpticalManager.CalcVaCorrectionByInstrumentAndTargetHeight(va1, sd2, instrumentHeight, targetHeight);
            return OpticalManager.CalcSlopDistanceCorrectionByInstrumentAndTargetHeight(sd2, va1, num);
        }

        public double CalcVAMultipleRounds(List<double> vas)
        {
            return OpticalManager.CalcVAMultipleRounds(vas);
        }

        public double TransformHAF2ToHAF1(double ha)
        {
            return OpticalManager.TransformHAF2ToHAF1(ha);
        }

        /// <summary>
        /// haF2 must be a raw face-2 reading: it is turned to face 1 here before the two are
        /// combined, so passing an already transformed value would transform it twice.
        /// </summary>
        public double CalcHAByF1F2(double haF1, double haF2)
        {
            return OpticalManager.CalcHAByF1F2(haF1, this.TransformHAF2ToHAF1(haF2));
        }

        /// <summary>
        /// Every face-2 reading is transformed to face 1 before both lists reach the library, each
        /// kept in its given order.
        /// </summary>
        public double CalcHAF1F2MultipleRounds(List<double> hasF1, List<double> hasF2)
        {
            return OpticalManager.CalcHAF1F2MultipleRounds(hasF1, hasF2.Select(x => { return OpticalManager.TransformHAF2ToHAF1(x); }).ToList());
        }

        public double CalcForesightAzimuthByBacksight(double ha, double azimuthBs, double haBs)
        {
            return OpticalManager.CalcForesightAzimuthByBacksight(ha, azimuthBs, haBs);
        }

        public double CalcForesightHAByBacksight(double azimuthFs, double azimuthBs, double haBs)
        {
            return OpticalManager.CalcForesightHAByBacksight(azimuthFs, azimuthBs, haBs);
        }

        /// <summary>
        /// Unlike the angle versions, slope distances get no face transform, so both readings go
        /// through as given.
        /// </summary>
        public double CalcSDByF1F2(double sdF1, double sdF2)
        {
            return OpticalManager.CalcSDByF1F2(sdF1, sdF2);
        }

        public double TransformVAF2ToVAF1(double va)
        {
            return OpticalManager.TransformVAF2ToVAF1(va);
        }

        /// <summary>
        /// As with CalcHAByF1F2, vaF2 must be a raw face-2 reading because it is transformed here.
        /// </summary>
        public double CalcVAByF1F2(double vaF1, double vaF2)
        {
            return OpticalManager.CalcVAByF1F2(vaF1, this.TransformVAF2ToVAF1(vaF2));
        }

        public double CalcHorizontalDistance(double sd, double va)
        {
            return OpticalManager.CalcHorizontalDistance(sd, va);
        }

        public double CalcVerticalDistance(double sd, double va)
        {
            return OpticalManager.CalcVerticalDistance(sd, va);
        }

        /// <summary>
        /// The station's north, east and elevation, with the distances and azimuth, go to the
        /// library, and only its three out values are copied into a new PointPoco.
        /// </summary>
        public PointPoco CalcNee(PointPoco station, double hd, double vd, double azimuth)
        {
            double north, east, elevation;
            OpticalManager.CalcNee(station.North, station.East, station.Elevation, hd, vd, azimuth, out north, out east, out elevation);
            return new PointPoco
            {
                North = north,
                East = east,
                Elevation = elevation
            };
        }

        /// <summary>
        /// Note the argument order, face 2 first; neither reading is transformed between faces
        /// here, unlike CalcHAByF1F2.
        /// </summary>
        public double Calc2C(double haF2, double haF1)
        {
            return OpticalManager.Calc2C(haF2, haF1);
        }

        public double Calc2CDiscrepancy(List<double> twoCs)
        {
            return OpticalManager.Calc2CDiscrepancy(twoCs);
        }

        public List<double> CalcAngleOffsetBetweenRounds(double ha, List<double> haAngles)
        {
            return OpticalManager.CalcAngleOffsetBetweenRounds(ha, haAngles);
        }

        public double CalcVerticalAngleIndexError(double vaF1, double vaF2)
        {
            return OpticalManager.CalcVerticalAngleIndexError(vaF1, vaF2);
        }

        public double CalcSlopDistanceOffsetInRound(double sdF1, double sdF2)
        {
            return OpticalManager.CalcSlopDistanceOffsetInRound(sdF1, sdF2);
        }

        public List<double> CalcSlopDistanceOffsetBetweenRounds(double slopDistance, List<double> slopDistances)
        {
            return OpticalManager.CalcSlopDistanceOffsetBetweenRounds(slopDistance, slopDistances);
        }

        public double CalcStd(List<double> values)
        {
            return OpticalManager.CalcStd(values);
        }

        /// <summary>
        /// Only North and East are used, so elevation differences do not affect the distance or
        /// azimuth.
        /// </summary>
        public void CalcDistanceAndAzimuth(PointPoco point0, PointPoco point1, out double distance, out double azimuth)
        {
            OpticalManager.Traverse.CalcDistanceAndAzimuth(point0.North, point0.East, point1.North, point1.East, out distance, out azimuth);
        }

        /// <summary>
        /// Runs the same two-point routine as CalcDistanceAndAzimuth and keeps only the distance;
        /// CalcAzimuthByTwoPoints keeps only the azimuth.
        /// </summary>
        public double CalcDistanceByTwoPoints(PointPoco point0, PointPoco point1)
        {
            double distance, azimuth;
            OpticalManager.Traverse.CalcDistanceAndAzimuth(point0.North, point0.East, point1.North, point1.East, out distance, out azimuth);
            return distance;
        }

        public double CalcAzimuthByTwoPoints(PointPoco point0, PointPoco point1)
        {
            double distance, azimuth;
            OpticalManager.Traverse.CalcDistanceAndAzimuth(point0.North, point0.East, point1.North, point1.East, out distance, out azimuth);
            return azimuth;
        }

        public double CalcLeftInteriorByTwoAzimuth(double azimuth0, double azimuth1)
        {
            return OpticalManager.Traverse.CalcLeftInteriorByTwoAzimuth(azimuth0, azimuth1);
        }

        public double CalcRightInteriorByTwoAzimuth(double azimuth0, double azimuth1)
        {
            return OpticalManager.Traverse.CalcRightInteriorByTwoAzimuth(azimuth0, azimuth1);
        }

        public double CalcTraverseAngleClosureErrorTolerance(double coefficient, double number)
        {
            return OpticalManager.Traverse.CalcAngleClosureErrorTolerance(coefficient, number);
        }

        /// <summary>
        /// Adjusts interiors in place: angleClosureError is scaled by 3600 to seconds, a
        /// whole-second correction is added to every interior, and the leftover seconds go one each
        /// to the angles ranked by the shortest sides, where points[i] gives the side used to rank
        /// interiors[i].
        /// </summary>
        public void CorrectTraverseInteriors(List<double> interiors, double angleClosureError, List<Tuple<PointPoco, PointPoco>> points)
        {
            double closureError = angleClosureError * 3600.0;
            // The int cast truncates toward zero, so the per-angle correction is a whole number of
            // seconds; a library result of -4.5 becomes -4.
            double correctionSec = (int)Brimeto.Ems.Algorithms.Optical.OpticalManager.Traverse.CalcAngleClosureErrorCorrection(closureError, interiors.Count);
            double correction = correctionSec / 3600.0;

            for (int i = 0; i < interiors.Count; i++)
            {
                interiors[i] += correction;
            }
            try
            {
                // Leftover seconds are the closure error's magnitude modulo the angle count,
                // rounded half up: 18 seconds with 4 interiors gives 18 % 4 = 2, plus 0.5 is 2.5,
                // truncated to 2 angles; 18.6 gives 2.6 + 0.5 = 3.1, so 3.
                int addition = (int)(Math.Abs(closureError) % interiors.Count + 0.5);
                List<TraverseAngleClosureErrSort> list = new List<TraverseAngleClosureErrSort>();
                for (int i = 0; i < points.Count;i++ )
                {
                    // Each entry keeps its index i, so after sorting by side length the extra
                    // seconds still land on the interior with the same index as the pair in
                    // points.
                    double side = CalcDistanceByTwoPoints(points[i].Item1, points[i].Item2);
                    list.Add(new TraverseAngleClosureErrSort
                    {
                        index = i,
                        side = side
                    });
                }
                // Ascending order puts the shortest sides first, so only those get the extra
                // second; List.Sort is not stable, so sides of equal length may be picked in
                // either order.
                list.Sort((x, y) => { return x.side.CompareTo(y.side); });
                for (int i = 0; i < addition; i++)
                {
                    // The leftover second, like the base correction, goes against the closure error.
                    if(closureError < 0)
                    {
                        interiors[list[i].index] += 1.0 / 3600.0;
                    }
                    else
                    {
                        interiors[list[i].index] -= 1.0 / 3600.0;
                    }
                }
            }
            catch(Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Each azimuth comes from the previous one and the next interior, so an early error
        /// carries into every later value; the result has one azimuth per interior, excludes
        /// azimuthFirst, and is empty for an empty list.
        /// </summary>
        public List<double> CalcTraverseAzimuths(bool left, double azimuthFirst, List<double> interiors)
        {
            List<double> azs = new List<double>();
            double az = azimuthFirst;
            for (int i = 0; i < interiors.Count;i++ )
            {
                az = OpticalManager.Traverse.CalcAzimuth(left, az, interiors[i]);
                azs.Add(az);
            }
            return azs;
        }

        /// <summary>
        /// hds sets the loop count, so azimuths needs at least as many entries, indexed the same
        /// way; Item1 holds the north deltas and Item2 the east deltas, in leg order.
        /// </summary>
        public Tuple<List<double>, List<double>> CalcTraverseDeltaCoordinate(List<double> hds, List<double> azimuths)
        {
            List<double> ns = new List<double>();
            List<double> es = new List<double>();
            for (int i = 0; i < hds.Count; i++)
            {
                double nDistance, eDistance;
                OpticalManager.Traverse.CalcLineDeltaByDistanceAndAzimuthDelta(hds[i], azimuths[i], out nDistance, out eDistance);
                ns.Add(nDistance);
                es.Add(eDistance);
            }
            return new Tuple<List<double>, List<double>>(ns, es);
        }

        public double CalcTraverseDistanceRelativeClosureError(List<double> distances, double fd)
        {
            return OpticalManager.Traverse.CalcTraverseDistanceRelativeClosureError(distances, fd);
        }
        
        /// <summary>
        /// The library's azimuth is turned into radians through Radian before Math.Cos and
        /// Math.Sin; north takes the cosine and east the sine, so the angle runs from north toward
        /// east: hd 100 at angle 0 gives North = station.North + 100 with East unchanged.
        /// </summary>
        public PointPoco CalcTraversePoint(PointPoco station, double hd, double azimuth, bool left, double interior)
        {
            double angle = ((Radian)OpticalManager.OpenTraverse.CalcAzimuth(azimuth, left, interior)).Value;
            return new PointPoco
            {
                North = hd * Math.Cos(angle) + station.North,
                East = hd * Math.Sin(angle) + station.East,
            };
        }

        public double CalcClosureTraverseAngleClosureError(List<double> interiors)
        {
            return OpticalManager.ClosureTraverse.CalcAngleClosureError(interiors);
        }

        public double CalcClosureTravreseDistanceClosureError(List<double> deltaNorth, List<double> deltaEast)
        {
            return OpticalManager.ClosureTraverse.CalcTravreseDistanceClosureError(deltaNorth, deltaEast);
        }

        /// <summary>
        /// Returns distances.Count + 1 points: startPoint itself, not a copy, then one new point
        /// per leg carrying only North and East. Each step adds that leg's deltas plus a correction
        /// proportional to the leg's distance, so corrections build up along the chain; a 200 m leg
        /// with a north factor of -0.0001 moves that step north by -0.02.
        /// </summary>
        public List<PointPoco> CalcClosureTraverseCoordinates(PointPoco startPoint, List<double> deltaNorth, List<double> deltaEast, List<double> distances)
        {
            double fnDistanceCorrection = OpticalManager.ClosureTraverse.CalcTraverseDistanceCorrectionNorth(deltaNorth, distances);
            double feDistanceCorrection = OpticalManager.ClosureTraverse.CalcTraverseDistanceCorrectionEast(deltaEast, distances);
            List<PointPoco> pts = new List<PointPoco>();
            pts.Add(startPoint);
            PointPoco pt = startPoint;
            for (int i = 0; i < distances.Count; i++)
            {
                PointPoco pt1 = new PointPoco
                {
                    North = pt.North + deltaNorth[i] + distances[i] * fnDistanceCorrection,
                    East = pt.East + deltaEast[i] + distances[i] * feDistanceCorrection
                };
                pts.Add(pt1);
                pt = pt1;
            }
            return pts;
        }

        public double CalcConnectingTraverseAngleClosureError(List<double> interiors, bool left, double azimuthStart, double azimuthEnd)
        {
            return OpticalManager.ConnectingTraverse.CalcAngleClosureError(interiors, left, azimuthStart, azimuthEnd);
        }

        public double CalcConnectingTravreseDistanceClosureError(List<double> deltaNorth, List<double> deltaEast, double northStart, double northEnd, double eastStart, double eastEnd)
        {
            return OpticalManager.ConnectingTraverse.CalcTravreseDistanceClosureError(deltaNorth, deltaEast, northStart, northEnd, eastStart, eastEnd);
        }

        /// <summary>
        /// Built like CalcClosureTraverseCoordinates, except that the north and east correction
        /// factors also take the known start and end coordinates as inputs.
        /// </summary>
        public List<PointPoco> CalcConnectingTraverseCoordinates(PointPoco startPoint, List<double> deltaNorth, List<double> deltaEast, List<double> distances, double northStart, double northEnd, double eastStart, double eastEnd)
        {
            double fnDistanceCorrection = OpticalManager.ConnectingTraverse.CalcTraverseDistanceCorrectionNorth(deltaNorth, distances, northStart, northEnd);
            double feDistanceCorrection = OpticalManager.ConnectingTraverse.CalcTraverseDistanceCorrectionEast(deltaEast, distances, eastStart, eastEnd);
            List<PointPoco> pts = new List<PointPoco>();
            pts.Add(startPoint);
            PointPoco pt = startPoint;
            for (int i = 0; i < distances.Count; i++)
            {
                PointPoco pt1 = new PointPoco
                {
                    North = pt.North + deltaNorth[i] + distances[i] * fnDistanceCorrection,
                    East = pt.East + deltaEast[i] + distances[i] * feDistanceCorrection
                };
                pts.Add(pt1);
                pt = pt1;
            }
            return pts;
        }

        /// <summary>
        /// Each PointPoco is mapped field by field into a library OpticalPoint in list order, and
        /// the library's result is returned as it is.
        /// </summary>
        public OpticalManager.OpticalPoint CalcOccupiedPointByResection(List<PointPoco> points)
        {
            return OpticalManager.CalcOccupiedPointByResection(
                points.Select(x => { return new OpticalManager.OpticalPoint
                {
                    north = x.North,
                    east = x.East,
                    elevation = x.Elevation,
                    ha = x.HA,
                    va = x.VA,
                    sd = x.SD,
                    hd = x.HD,
                    vd = x.VD,
                    instrumentHeight = x.InstrumentHeight,
                    targetHeight = x.TargetHeight
                }; }).ToList());
        }

        public void CalcPointByDistanceOffset(PointPoco station, PointPoco refPoint, double leftRight, double backwordForward, double downUp, out double north, out double east, out double elevation)
        {
            OpticalManager.CalcPointByDistanceOffset(station.North, station.East, station.Elevation,
                refPoint.North, refPoint.East, refPoint.Elevation, leftRight, backwordForward, downUp,
                out north, out east, out elevation);
        }

        /// <summary>
        /// Only the reference point's coordinates and the two sightings are used; no station
        /// position enters this calculation.
        /// </summary>
        public void CalcPointByVerticalAngleOffset(PointPoco refPoint, double sdFirst, double vaFirst, double vaSecond,
            out double north, out double east, out double elevation)
        {
            OpticalManager.CalcPointByVerticalAngleOffset(refPoint.North, refPoint.East, refPoint.Elevation,
                sdFirst, vaFirst, vaSecond, out north, out east, out elevation);
        }

        /// <summary>
        /// The station's own elevation is not passed; elevationFirst takes its place beside the
        /// station's North and East.
        /// </summary>
        public void CalcPointByHorizontalAngleOffset(PointPoco station, double elevationFirst, double vaFirst, double sdFirst, double haSecond,
            double azimuthBs, double haBs, double combineScaleFactor, 
            out double north, out double east, out double elevation)
        {
            OpticalManager.CalcPointByHorizontalAngleOffset(station.North, station.East, elevationFirst, vaFirst, sdFirst, haSecond,
                azimuthBs, haBs, combineScaleFactor, out north, out east, out elevation);
        }

        public void CalcPointByAngleOffset(PointPoco station, double sdFirst, double vaFirst,
            double haSecond, double vaSecond, double azimuthBs, double haBs, double combineScaleFactor,
            out double north, out double east, out double elevation)
        {
            OpticalManager.CalcPointByAngleOffset(station.North, station.East, station.Elevation, sdFirst, vaFirst, haSecond, vaSecond,
                azimuthBs, haBs, combineScaleFactor, out north, out east, out elevation);
        }
    }
}
