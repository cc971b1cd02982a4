/*
 * Turns optical and GNSS readings into stored survey points. TransPositionPoco and its copying
 * variant shift grid coordinates by a single-point offset and convert them to global latitude,
 * longitude and height. MeasureWithFace runs one- or two-face measurement: it keeps the first-face
 * result in the caller's ref slot until the second face arrives, then averages both through
 * AverageOpticalPoint. GetFinalPoint picks foresight or backsight reduction. Foresight reduction
 * applies prism, curvature, refraction and height corrections and computes coordinates; backsight
 * reduction applies only the first three. The remaining methods find the nearest point by plan
 * distance and fill a point's record-name links from the receiver, instrument and
 * reference-station records.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Methods
{
    public static class AtomPositionMethods
    {
        /// <summary>
        /// Works in place: the offset is subtracted from the point's own North, East and Elevation
        /// before conversion. The caller's object therefore keeps the shifted grid values, and
        /// calling it twice on one point subtracts the offset twice.
        /// </summary>
        public static void TransPositionPoco(PointPoco position, ICrs crs, SinglePointOffset singlePointOffset)
        {
            position.North = position.North - singlePointOffset.northOffset;
            position.East = position.East - singlePointOffset.eastOffset;
            position.Elevation = position.Elevation - singlePointOffset.elevationOffset;
            // The transform returns latitude, longitude and height in that order, which is why
            // indices 0, 1 and 2 are read below.
            double[] llh = Utils.PlateauService.coordSysService.Transform(crs, new double[] { position.North, position.East, position.Elevation }, CoordinateTypes.Grid, CoordinateTypes.ReferenceGlobalLLH);

            position.Latitude = llh[0];
            position.Longitude = llh[1];
            position.Height = llh[2];
        }

        /// <summary>
        /// Copy-then-convert variant of TransPositionPoco, so the reading itself is left untouched.
        /// Only latitude, longitude, height and the three grid values are carried over; every other
        /// field of the reading, such as its name, angles or timestamps, stays at its default on
        /// the result.
        /// </summary>
        public static PointPoco TransPositionPocoEx(PointPoco reading, ICrs crs, SinglePointOffset singlePointOffset)
        {
            PointPoco position = new PointPoco()
            {
                Latitude = double.NaN,
                Longitude = double.NaN,
                Height = double.NaN
            };

            // Without a coordinate system nothing can be converted. The caller gets a point whose
            // latitude, longitude and height are NaN, testable with double.IsNaN, and whose grid
            // values are defaults.
            if (crs == null)
                return position;

            position.Latitude = reading.Latitude;
            position.Longitude = reading.Longitude;
            position.Height = reading.Height;
            position.North = reading.North;
            position.East = reading.East;
            position.Elevation = reading.Elevation;

            TransPositionPoco(position, crs, singlePointOffset);

            return position;
        }

        /// <summary>
        /// 角度测量，根据盘位来判断是否需要测量两次
        /// </summary>
        /// <param name="actionAfterMeasure">需要传PointPoco,角度测量不携带边长信息</param>
        public static void MeasureWithFace(this Context context, PointPoco position, MeasurementType measurementType, Action actionMeasure,
            Action<PointPoco> actionAfterMeasure, FaceOrderSurvey faceOrder, FaceType faceType, Action actionChangeFace, ref PointPoco f1Point,
            double prismconst, double targetHeight, OpticalStation opticalStation, bool isBacksight = false)
        {
            // Cleared when the reading does not match the face the caller expected. The flag then
            // switches the prompt below to the incorrect-position message and swaps which handler
            // turns the instrument.
            bool isF2PositionMatch = true;
            // If no face was expected, a mismatch ends the call with no prompt and no callback. A
            // mismatch on an expected face is downgraded to FaceNone, so it falls into the
            // first-face branch under F1F2 and into the single-face branch otherwise. faceType is
            // a by-value parameter, so the reassignment only steers this call.
            if (!AtomValidateMethods.IsPositionMatchFace(context, position, faceType))
            {
                if (faceType == FaceType.FaceNone) return;//如果接收机或全站仪位置信息不匹配，则终止测量
                faceType = FaceType.FaceNone;
                isF2PositionMatch = false;
            }

            // Example: with F1F2, an expected FaceFL that does not match comes here with
            // isF2PositionMatch false. It shows the incorrect-position message and leaves f1Point
            // unchanged, so the earlier first-face result survives for a retry.
            if (faceOrder == FaceOrderSurvey.F1F2 && faceType == FaceType.FaceNone)//盘左测量
            {
                int message = Resource.String.StakeoutIncorrectPosition;
                int confirm = Resource.String.FaceAdditionalObservations;

                // Only a matching reading is reduced and stored in f1Point. The caller must pass
                // the same storage back on the second-face call, because the averaging branch
                // reads it from there.
                if (isF2PositionMatch)
                {
                    message = Resource.String.FaceAdditionalObservations;
                    confirm = Resource.String.StakeoutThePointCl;
                    f1Point = GetFinalPoint(measurementType, isBacksight, position, prismconst, targetHeight, opticalStation);
                }

                // On confirmation, a matching first face turns the instrument before actionMeasure
                // starts the next observation; after a mismatch the observation is repeated
                // without turning. The other handler turns the instrument only in the mismatch
                // case.
                BasePopupMethods.AlertConfirm(context, confirm, message, () =>
                {
                    if (isF2PositionMatch)
                    {
                        actionChangeFace();
                    }
                    actionMeasure();
                    return true;
                }, null, 0, (o, e) =>
                {
                    if (!isF2PositionMatch)
                    {
                        actionChangeFace();
                    }
                }, true, Resource.String.MainGPSNotMeasure);
            }
            else if (faceOrder == FaceOrderSurvey.F1F2 && faceType == FaceType.FaceFL)//盘右测量完成
            {
                //求盘左盘右的平均值
                PointPoco F2Point = AverageOpticalPoint(f1Point,
                    GetFinalPoint(measurementType, isBacksight, position, prismconst, targetHeight, opticalStation), opticalStation, isBacksight);
                // The two-face mean is labelled FaceFR. actionChangeFace runs before
                // actionAfterMeasure, so the callback sees the instrument already turned.
                F2Point.FaceType = FaceType.FaceFR;

                //回退到F1位置
                actionChangeFace();
                //执行后续动作
                actionAfterMeasure(F2Point);
            }
            else
            {
                // Catches every case not handled above, including any order other than F1F2. No
                // prompt is shown, and the reduced point goes straight to actionAfterMeasure.
                PointPoco finalPoint = GetFinalPoint(measurementType, isBacksight, position, prismconst, targetHeight, opticalStation);
                // For angle-only measurement GetFinalPoint returns the input object itself, so
                // this also sets FaceType on the caller's position.
                finalPoint.FaceType = FaceType.FaceNone;
                actionAfterMeasure(finalPoint);
            }
        }

        /// <summary>
        /// For both sight kinds, angle-only readings come back as the very object passed in. Only
        /// distance readings go through the corrections.
        /// </summary>
        public static PointPoco GetFinalPoint(MeasurementType measurementType, bool isBacksight, PointPoco point, double prismconst, double targetHeight, OpticalStation opticalStation)
        {
            if (isBacksight)
            {
                return GetBacksight(measurementType, point, prismconst, targetHeight, opticalStation);
            }

            return GetForesight(measurementType, point, prismconst, targetHeight, opticalStation);
        }

        /// <summary>
        /// 光学两个盘位平均值
        /// </summary>
        private static PointPoco AverageOpticalPoint(PointPoco pointF1, PointPoco pointF2, OpticalStation opticalStation, bool isBacksight)
        {
            // Inputs are already reduced by GetFinalPoint, so no prism, curvature or refraction
            // correction is repeated here. Instrument and target heights, scale factor and
            // timestamps are all taken from the first-face point.
            PointPoco measuredPoint = new PointPoco();
            measuredPoint.HA = Utils.PlateauService.opticalAlgorithService.CalcHAByF1F2(pointF1.HA, pointF2.HA);
            measuredPoint.VA = Utils.PlateauService.opticalAlgorithService.CalcVAByF1F2(pointF1.VA, pointF2.VA);
            measuredPoint.SD = Utils.PlateauService.opticalAlgorithService.CalcSDByF1F2(pointF1.SD, pointF2.SD);
            // HD and VD come from the averaged SD and VA before any height correction. The Final
            // values below repeat this after correcting for instrument and target height.
            measuredPoint.HD = Utils.PlateauService.opticalAlgorithService.CalcHorizontalDistance(measuredPoint.SD, measuredPoint.VA);
            measuredPoint.VD = Utils.PlateauService.opticalAlgorithService.CalcVerticalDistance(measuredPoint.SD, measuredPoint.VA);

            // Both height corrections take the averaged, uncorrected VA and SD as input, so
            // neither depends on the other's result.
            var finalVA = Utils.PlateauService.opticalAlgorithService.CalcVaByInstrumentAndTargetHeight(measuredPoint.VA,
                measuredPoint.SD, pointF1.InstrumentHeight, pointF1.TargetHeight);
            var finalSD = Utils.PlateauService.opticalAlgorithService.CalcSDByInstrumentAndTargetHeight(measuredPoint.VA,
                measuredPoint.SD, pointF1.InstrumentHeight, pointF1.TargetHeight);
            double hd = Utils.PlateauService.opticalAlgorithService.CalcHorizontalDistance(finalSD, finalVA);
            double vd = Utils.PlateauService.opticalAlgorithService.CalcVerticalDistance(finalSD, finalVA);

            measuredPoint.VAFinal = finalVA;
            measuredPoint.SDFinal = finalSD;
            measuredPoint.HDFinal = hd;
            measuredPoint.VDFinal = vd;

            measuredPoint.InstrumentHeight = pointF1.InstrumentHeight;
            measuredPoint.TargetHeight = pointF1.TargetHeight;
            measuredPoint.CombineScaleFactor = pointF1.CombineScaleFactor;

            // Foresight azimuth is derived from the backsight azimuth and the measured backsight
            // HA; a backsight (its point known) gets no coordinates, as GetBacksight.
            double foresightAzimuth = isBacksight ? 0 : Utils.PlateauService.opticalAlgorithService.CalcForesightAzimuthByBacksight(measuredPoint.HA, opticalStation.BacksightAzimuth,
                 opticalStation.Backsight.BacksightPointMeasured.HA);
            // For a backsight, temp is measuredPoint itself, so the three assignments below copy
            // its coordinates onto themselves and they keep the defaults of a new PointPoco.
            var temp = isBacksight ? measuredPoint : Utils.PlateauService.opticalAlgorithService.CalcNee(opticalStation.station, hd * opticalStation.CombineScaleFactor, vd, foresightAzimuth);
            measuredPoint.North = temp.North;
            measuredPoint.East = temp.East;
            measuredPoint.Elevation = temp.Elevation;
            measuredPoint.UpdateTime = pointF1.UpdateTime;
            measuredPoint.TimeStampStart = pointF1.TimeStampStart;
            measuredPoint.TimeStampEnd = pointF1.TimeStampEnd;

            return measuredPoint;
        }

        private static PointPoco GetForesight(MeasurementType measurementType, PointPoco point, double prismconst, double targetHeight, OpticalStation opticalStation)
        {
            // Without a distance there is nothing to reduce. The raw reading is returned
            // unchanged, as the same object, and gets no coordinates.
            if (measurementType == MeasurementType.MeasurementAngle)
            {
                return point;
            }

            // Requires opticalStation.Backsight.BacksightPointMeasured to be set. The azimuth
            // combines the backsight azimuth, the backsight's measured HA and this reading's HA.
            double foresightAzimuth = Utils.PlateauService.opticalAlgorithService.CalcForesightAzimuthByBacksight(point.HA, opticalStation.BacksightAzimuth,
                 opticalStation.Backsight.BacksightPointMeasured.HA);

            // Both corrections read the original VA and SD, so the order of these two calls does
            // not matter.
            var revisedVA = Utils.PlateauService.opticalAlgorithService.CalcVAByPrismCurvatureAndRefraction(point.VA, point.SD, prismconst, opticalStation.StationCorrections);
            var revisedSD = Utils.PlateauService.opticalAlgorithService.CalcSDByPrismCurvatureAndRefraction(point.VA, point.SD, prismconst, opticalStation.StationCorrections);

            // The height corrections work on the prism-corrected values. The target height comes
            // from the argument and the instrument height from the station.
            var finalVa = Utils.PlateauService.opticalAlgorithService.CalcVaByInstrumentAndTargetHeight(revisedVA, revisedSD, opticalStation.InstrumentHeight, targetHeight);
            var finalSD = Utils.PlateauService.opticalAlgorithService.CalcSDByInstrumentAndTargetHeight(revisedVA, revisedSD, opticalStation.InstrumentHeight, targetHeight);

            var hd = Utils.PlateauService.opticalAlgorithService.CalcHorizontalDistance(finalSD, finalVa);
            var vd = Utils.PlateauService.opticalAlgorithService.CalcVerticalDistance(finalSD, finalVa);

            // Only the distance passed to CalcNee is scaled; HDFinal below keeps the unscaled hd.
            // Example: hd 100.0 with a scale factor of 0.9996 places the point 99.96 from the
            // station.
            var Nee = Utils.PlateauService.opticalAlgorithService.CalcNee(opticalStation.station, hd * opticalStation.CombineScaleFactor, vd, foresightAzimuth);

            Nee.HA = point.HA;
            Nee.VA = revisedVA;
            Nee.SD = revisedSD;
            // HD and VD are recomputed from the prism-corrected values without height correction,
            // so the point carries both the uncorrected geometry and the height-corrected Final
            // geometry.
            Nee.HD = Utils.PlateauService.opticalAlgorithService.CalcHorizontalDistance(revisedSD, revisedVA);
            Nee.VD = Utils.PlateauService.opticalAlgorithService.CalcVerticalDistance(revisedSD, revisedVA);
            Nee.VAFinal = finalVa;
            Nee.SDFinal = finalSD;
            Nee.HDFinal = hd;
            Nee.VDFinal = vd;
            Nee.InstrumentHeight = opticalStation.InstrumentHeight;
            Nee.TargetHeight = targetHeight;
            Nee.CombineScaleFactor = opticalStation.CombineScaleFactor;
            Nee.UpdateTime = point.UpdateTime;
            Nee.TimeStampStart = point.TimeStampStart;
            Nee.TimeStampEnd = point.TimeStampEnd;

            return Nee;
        }


        private static PointPoco GetBacksight(MeasurementType measurementType, PointPoco point, double prismconst, double targetHeight, OpticalStation opticalStation)
        {
            //没有测量距离，对于backsight而言测量完成
            if (measurementType == MeasurementType.MeasurementAngle)
            {
                return point;
            }

            // Only the prism, curvature and refraction corrections are applied. No coordinates are
            // computed, and the Final fields keep their defaults.
            PointPoco Nee = new PointPoco();

            var revisedVA = Utils.PlateauService.opticalAlgorithService.CalcVAByPrismCurvatureAndRefraction(point.VA, point.SD, prismconst, opticalStation.StationCorrections);
            var revisedSD = Utils.PlateauService.opticalAlgorithService.CalcSDByPrismCurvatureAndRefraction(point.VA, point.SD, prismconst, opticalStation.StationCorrections);
            Nee.HA = point.HA;
            Nee.VA = revisedVA;
            Nee.SD = revisedSD;
            Nee.HD = Utils.PlateauService.opticalAlgorithService.CalcHorizontalDistance(revisedSD, revisedVA);
            Nee.VD = Utils.PlateauService.opticalAlgorithService.CalcVerticalDistance(revisedSD, revisedVA);
            Nee.InstrumentHeight = opticalStation.InstrumentHeight;
            Nee.TargetHeight = targetHeight;
            Nee.CombineScaleFactor = opticalStation.CombineScaleFactor;
            Nee.UpdateTime = point.UpdateTime;
            Nee.TimeStampStart = point.TimeStampStart;
            Nee.TimeStampEnd = point.TimeStampEnd;
            return Nee;
        }

        public static int GetNearestPoint(List<PointPoco> points, PointPoco currentPoint)
        {
            // Linear scan over plan distance only, using North and East and ignoring elevation.
            // Entries sharing the current point's Name are skipped. Ties keep the earlier index
            // because the test is strictly less than. An empty list, or a list whose entries are
            // all skipped, also yields 0. Example: current at N0 E0, A at N3 E4 (5.0) and B at N6
            // E8 (10.0) gives A's index.
            double nearestDistance = double.MaxValue;
            int nearestIndex = 0;
            for (int j = 0; j < points.Count; j++)
            {
                if (points[j].Name == currentPoint.Name)
                    continue;
                var distance = Math.Sqrt(Math.Pow(currentPoint.North - points[j].North, 2) + Math.Pow(currentPoint.East - points[j].East, 2));
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestIndex = j;
                }
            }

            return nearestIndex;
        }

        /// <summary>
        /// 配置GPS测量的link信息
        /// </summary>
        public static bool ConfigGpsPositionLinkNames(Context context, PointPoco point, AntennaPoco antennaPoco)
        {
            // Returns false in two cases: a reference station is needed but none is set, after
            // alerting the user; or something throws, in which case the exception is logged and
            // names assigned before the failure stay set.
            try
            {
                // Only solution types that need a reference station get the base links. Other
                // solutions go straight to the receiver and antenna links.
                if (ServiceMethod.hasReferenceStation(ServiceMethod.GetSolutionType(point.SolutionType)))
                {
                    if (Utils.PlateauService.receiverService.ReferenceStation == null)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.NoReferenceStation);
                        return false;
                    }
                    point.ReferenceStationRecordName = ServiceMethod.GetReferenceStationRecordName(Utils.PlateauService.receiverService.ReferenceStation);
                    // The base antenna name uses an empty serial number, the station's antenna ID
                    // in invariant form and its antenna height.
                    point.BaseAntennaRecordName = ServiceMethod.GetAntennaRecordName(string.Empty, Utils.PlateauService.receiverService.ReferenceStation.AntennaID.ToInvariantString(),
                        Utils.PlateauService.receiverService.ReferenceStation.AntennaHeight);
                }

                point.ReceiverRecordName = GetReceiverRecordName(Utils.PlateauService.instrumentService.UsedDevice);
                if (Utils.PlateauService.instrumentService.InstrumentProperties != null)
                {
                    // Skipped when no instrument properties are known, which leaves
                    // AntennaRecordName as it was. The height argument is the negated antenna
                    // height offset.
                    point.AntennaRecordName = ServiceMethod.GetAntennaRecordName(Utils.PlateauService.instrumentService.InstrumentProperties.SerialNumber, AtomAntennaMethods.GetAntennaId(antennaPoco.antenna).ToString(CultureInfo.InvariantCulture),
                        -Utils.PlateauService.antennaService.GetAntennaHeightOffset(antennaPoco));
                }

                return true;
            }
            catch (Exception exception)
            {
                Log.Logger("ConfigGpsPositionLinkNames").Error(exception.ToString());
                return false;
            }
        }

        private static string GetReceiverRecordName(DevicePoco device)
        {
            if (device == null)
            {
                return string.Empty;
            }
            // Matches receiver records by device Name and uses the first match's serial number. An
            // empty string means there was no device or no matching record.
            var receivers = (from receiver in Utils.PlateauService.dataEnvironmentService.ListReceiverRecords() where receiver.Name == device.Name select receiver);
            if (receivers != null && receivers.Count() > 0)
            {
                return receivers.ElementAt(0).ReceiverSerialNumber;
            }
            return string.Empty;
        }

        public static void ConfigTotalStationPositionLinkNames(this PointPoco point, OpticalStation stationSetup, OpticalTarget target, bool hasStation = true)
        {
            // Exceptions are only logged, and names assigned before the failure remain.
            // stationSetup is read only when hasStation is true, and target only when instrument
            // properties are available.
            try
            {
                point.TotalStationRecordName = GetTotalStationRecordName(Utils.PlateauService.instrumentService.UsedDevice);
                if (hasStation)
                {
                    point.StationRecordName =
                        ServiceMethod.GetStationRecordName(stationSetup.station.Name, stationSetup.BacksightAzimuth);
                }

                if (Utils.PlateauService.instrumentService.InstrumentProperties != null)
                {
                    point.TargetRecordName = ServiceMethod.GetTargetRecordName(Utils.PlateauService.instrumentService.InstrumentProperties.SerialNumber,
                        target.PrismConstant, target.TargetHight);
                }
            }
            catch (Exception exception)
            {
                Log.Logger("ConfigTotalStationPositionLinkNames").Error(exception.ToString());
            }
        }

        public static string GetTotalStationRecordName(this DevicePoco device)
        {
            if (device == null)
            {
                return string.Empty;
            }
            // Same first-match lookup as GetReceiverRecordName, but over total station records and
            // returning SerialNumber.
            var totalstations = (from totalstation in Utils.PlateauService.dataEnvironmentService.ListTotalStationRecords() where totalstation.Name == device.Name select totalstation);
            if (totalstations != null && totalstations.Count() > 0)
            {
                return totalstations.ElementAt(0).SerialNumber;
            }
            return string.Empty;
        }
    }
}
