/*
 * Turns GNSS readings from the position manager into PointPoco results, and keeps three survey
 * settings records as serialized strings in the configuration manager. Both GetPoint overloads
 * send readings through GetPosition. GetPosition picks grid or LLH handling, transforms raw RTX
 * coordinates through the given ICrs when it can, runs the optional trans callback, copies quality
 * and covariance fields, and adds an ECEF baseline to a reference station. The synchronous
 * overload returns the latest reading and caches the last returned point in a field shared by all
 * callers. The asynchronous overload waits for a multi-epoch reading and answers through a
 * callback. Each settings getter falls back to a create method when its key is missing.
 */
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using System;
using System.Composition;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Misc;

namespace App.Services.Services
{
    [Export(typeof(IAtomSurveyService))]
    [Shared]
    public class SurveyService : ServiceBase, IAtomSurveyService
    {
        /// <summary>
        /// These managers are supplied by the composition container: positionManager gives the GNSS
        /// readings and configManager holds the serialized settings strings.
        /// </summary>
        private IPositionManager positionManager;
        private IDataManager dataManager;
        private IGnssInstrumentManager instrumentManager;
        private IConfigureManager configManager;


        /// <summary>
        /// Holds the isControl argument of the most recent asynchronous GetPoint call.
        /// </summary>
        private bool isControl = false;

        [ImportingConstructor]
        public SurveyService(IPositionManager positionManager, IDataManager dataManager, IGnssInstrumentManager instrumentManager, IConfigureManager configManager)
        {
            this.positionManager = positionManager;
            this.dataManager = dataManager;
            this.instrumentManager = instrumentManager;
            this.configManager = configManager;
        }

        /// <summary>
        /// Cache for the synchronous GetPoint. It starts as an empty PointPoco rather than null, so
        /// the first reading is compared against that empty point. Because the service is a shared
        /// export, the cache is shared by every caller of that overload.
        /// </summary>
        private PointPoco lastPosition = new PointPoco();
        /// <summary>
        /// Returns null only when the position manager has no reading. Otherwise it builds a point
        /// from the latest reading on every call, but stores and returns that point only when
        /// IsPositionChanged sees a difference from the cached one. An unchanged reading returns
        /// the cached instance, so repeated calls can hand back the same object. The comparison is
        /// between the raw reading and the cached point's output fields.
        /// </summary>
        public PointPoco GetPoint(double antennaHeight, double antennaRealHeight, ReferenceStation referenceStation, bool isGrid = false, ICrs crs = null, SinglePointOffset singlePointOffset = null, Action<PointPoco, ICrs, SinglePointOffset> trans = null)
        {
            var pos = this.positionManager.GetLatestPosition();

            if (pos != null)
            {
                // This point is built before the comparison and is thrown away when nothing
                // changed; isControl is always false on this path.
                var newPos = GetPosition(pos, false, antennaHeight, antennaRealHeight, referenceStation, isGrid, crs, singlePointOffset, trans);

                if (lastPosition != null && IsPositionChanged(pos, lastPosition))
                {
                    lastPosition = newPos;
                    return lastPosition;
                }
                else
                {
                    return lastPosition; // keep last one, repeat last one first, and keep true status also;
                }
            }
            return null;
        }

        /// <summary>
        /// As IxMilia (float) vale transform to (double) value compare with last value are diferent,
        /// Add this method to compare them;
        /// </summary>
        /// <param name="pos0"></param>
        /// <param name="pos1"></param>
        /// <returns></returns>
        private bool IsPositionChanged(IGnssPositionReading pos0, PointPoco pos1)
        {
            // CompareTo is used instead of == because NaN.CompareTo(NaN) is 0, so NaN fields
            // compare as equal here. Any one of the six fields differing returns true, e.g.
            // identical coordinates with PDOP 1.2 against a cached 1.3. The NaN check below still
            // reports a reading whose vertical precision, horizontal precision and PDOP are all
            // NaN as changed, so an invalid fix is passed on each time instead of being held back
            // as a repeat.
            if (pos0.Longitude.CompareTo(pos1.Longitude) != 0 || pos0.Latitude.CompareTo(pos1.Latitude) != 0 || pos0.Height.CompareTo(pos1.Height) != 0
                || pos0.VPrecision.CompareTo(pos1.VPrecision) != 0 || pos0.HPrecision.CompareTo(pos1.HPrecision) != 0 || pos0.PDOP.CompareTo(pos1.PDOP) != 0)
            {
                return true;
            }

            // invalid postion need transfer to app;
            if (double.IsNaN(pos0.VPrecision) && double.IsNaN(pos0.HPrecision) && double.IsNaN(pos0.PDOP))
                return true;

            // keep last one, repeat last one first, and keep true status also;
            return false;
        }

        /// <summary>
        /// Handed to MeasureCriteria by the asynchronous GetPoint; it returns true for every
        /// reading.
        /// </summary>
        [Obsolete("No functionality, returns true")]
        private bool IsFixedPoint(Brimeto.Ems.Definition.IGnssPositionReading point)
        {
            return true;
        }

        /// <summary>
        /// Starts a multi-epoch measurement and returns without waiting. The point arrives later
        /// through callback from a task continuation, which may run on another thread. Cancellation
        /// through ct ends with no callback. A null result or a faulted task yields a new PointPoco
        /// with Status GetReadingTimedOut and no coordinates set.
        /// </summary>
        public void GetPoint(double antennaHeight, double antennaRealHeight, ReferenceStation referenceStation, int epochs, Action<PointPoco> callback, CancellationToken ct, bool isGrid = false, ICrs crs = null, SinglePointOffset singlePointOffset = null, Action<PointPoco, ICrs, SinglePointOffset> trans = null, bool isControl = true)
        {
            this.isControl = isControl;
            // The fourth argument is always one more than epochs, so epochs 5 gives (5,
            // IsFixedPoint, 0.6, 6, Median).
            MeasureCriteria tMeasureCriteria =
              new MeasureCriteria(epochs, IsFixedPoint, 0.6,
                                  epochs + 1, MeasureCalcMethods.Median);

            Task<IGnssPositionReading> getPositionTask = positionManager.GetPositionAsync(tMeasureCriteria, ct);

            getPositionTask.ContinueWith(t =>
            {
                // Result is read only after RanToCompletion, because reading Result on a faulted
                // task would rethrow its exception inside the continuation.
                if ((t.IsCompleted) && (t.Status == TaskStatus.RanToCompletion))
                {
                    if (t.Result != null)
                    {
                        var point = GetPosition(t.Result, isControl, antennaHeight, antennaRealHeight, referenceStation, isGrid, crs, singlePointOffset, trans);
                        callback(point);
                    }
                    else
                    {
                        // A completed task with a null reading gets the same timeout status as a
                        // failure.
                        callback(new PointPoco { Status = ReturnCode.GetReadingTimedOut });
                    }
                }
                else
                {
                    // for orther read gps failed 
                    if (!t.IsCompleted || t.Status != TaskStatus.Canceled)
                    {
                        // A continuation runs only after the task has finished, so the condition
                        // reduces to Status not being Canceled. This branch therefore reports
                        // faulted tasks and stays silent for canceled ones.
                        callback(new PointPoco { Status = ReturnCode.GetReadingTimedOut });
                    }
                }
            });
        }

        /// <summary>
        /// Maps one reading to a PointPoco in three steps. First come the coordinates: the grid
        /// branch when isGrid is set and a non-default singlePointOffset is given, the LLH branch
        /// otherwise. Next, quality, timing and covariance fields are copied straight from the
        /// reading. Last, for solution types with a reference station, the ECEF baseline to that
        /// station is added.
        /// </summary>
        private PointPoco GetPosition(IGnssPositionReading position, bool isControl, double antennaHeight, double antennaRealHeight, ReferenceStation referenceStation, bool isGrid = false, ICrs crs = null, SinglePointOffset singlePointOffset = null, Action<PointPoco, ICrs, SinglePointOffset> trans = null)
        {
            var pos = new PointPoco();

            if (isGrid && singlePointOffset != null && !singlePointOffset.IsDefaultValue())
            {
                pos.CoordinateType = CoordinateType.Grid;

                bool rtxNotTransformed = false;
                if (MiscMethods.IsRawRtx(position.ReferenceSystemReferenceFrame))
                {
                    // A raw RTX reading with no crs, or with a crs that cannot transform RTX,
                    // keeps its coordinates only in the RTX fields. Every geographic and grid
                    // coordinate becomes NaN, and the flag skips both the transform and the trans
                    // callback below.
                    if (crs == null || (crs != null && !crs.CanTransformRtx))
                    {
                        pos.LatitudeRTX = position.Latitude;
                        pos.LongitudeRTX = position.Longitude;
                        pos.HeightRTX = position.Height;
                        pos.Latitude = double.NaN;
                        pos.Longitude = double.NaN;
                        pos.Height = double.NaN;
                        pos.North = double.NaN;
                        pos.East = double.NaN;
                        pos.Elevation = double.NaN;
                        rtxNotTransformed = true;
                    }
                }

                if (!rtxNotTransformed)
                {
                    // Scratch point that carries the global coordinates into the trans callback
                    // and back out again.
                    PointPoco newpos = new PointPoco();
                    //offset to wgs84;

                    double epochFromTemp = position.ReferenceSystemEpoch;

                    // pre transform and inv;
                    double epochToTemp = 0;
                    double[] t = new double[3];

                    // The epochs are passed by ref to the forward transform. The inverse below
                    // swaps them, so it runs from whatever value the forward call left in
                    // epochToTemp back to the reading's own epoch.
                    double epochFrom = position.ReferenceSystemEpoch;
                    double epochTo = 0;
                    double[] t2 = new double[3];

                    // Reaching this block with a raw RTX reading means crs was non-null and
                    // CanTransformRtx was true, so crs can be dereferenced. For other readings the
                    // IsRawRtx test short-circuits before crs is touched.
                    if (MiscMethods.IsRawRtx(position.ReferenceSystemReferenceFrame) && crs.CanTransformRtx)
                    {
                        // A height for which IsDefaultValue is true is passed to the transform as
                        // 0.0.
                        crs.Transform(position.ReferenceSystemReferenceFrame.GetCoordinateTypeByReferenceFrame(), ref epochFromTemp, position.Latitude, position.Longitude, position.Height.IsDefaultValue() ? 0.0 : position.Height, CoordinateTypes.ReferenceGlobalLLH, ref epochToTemp, out t[0], out t[1], out t[2]);
                        newpos.Latitude = t[0];
                        newpos.Longitude = t[1];
                        newpos.Height = t[2];
                    }
                    else // rtk or dgps or autonomou or wasss
                    {
                        newpos.Latitude = position.Latitude;
                        newpos.Longitude = position.Longitude;
                        newpos.Height = position.Height;
                    }

                    // The Original fields hold the global coordinates from before trans runs, so
                    // they keep those values whatever the callback changes.
                    pos.LatitudeOriginal = newpos.Latitude;
                    pos.LongitudeOriginal = newpos.Longitude;
                    pos.HeightOriginal = newpos.Height;

                    // Grid values are copied in before trans runs, so the callback sees both
                    // geographic and grid values and may replace either. When trans is null they
                    // pass through unchanged.
                    newpos.North = position.North;
                    newpos.East = position.East;
                    newpos.Elevation = position.Elevation;
                    //inv to wgs84 to dataManger or showing;
                    trans?.Invoke(newpos, crs, singlePointOffset);

                    // get wgs84 lla;

                    if (MiscMethods.IsRawRtx(position.ReferenceSystemReferenceFrame) && crs.CanTransformRtx)
                    {
                        // The RTX fields receive the callback's result converted back to the
                        // reading's reference frame, with the two epochs of the forward call
                        // swapped.
                        epochFrom = epochToTemp;
                        epochTo = epochFromTemp;
                        crs.Transform(Brimeto.Ems.Lsi.CoordinateTypes.ReferenceGlobalLLH, ref epochFrom, newpos.Latitude, newpos.Longitude, newpos.Height.IsDefaultValue() ? 0.0 : newpos.Height, position.ReferenceSystemReferenceFrame.GetCoordinateTypeByReferenceFrame(), ref epochTo, out t2[0], out t2[1], out t2[2]);
                        pos.LatitudeRTX = t2[0];
                        pos.LongitudeRTX = t2[1];
                        pos.HeightRTX = t2[2];
                    }

                    // The final coordinates are whatever the callback left in the scratch point.
                    pos.Latitude = newpos.Latitude;
                    pos.Longitude = newpos.Longitude;
                    pos.Height = newpos.Height;

                    pos.North = newpos.North;
                    pos.East = newpos.East;
                    pos.Elevation = newpos.Elevation;
                }
            }
            else
            {
                pos.CoordinateType = CoordinateType.LLH;

                // In the LLH branch a raw RTX reading always keeps its untransformed coordinates
                // in the RTX fields. The geographic fields get transformed values when crs can
                // transform RTX, and NaN otherwise.
                if (MiscMethods.IsRawRtx(position.ReferenceSystemReferenceFrame))
                {
                    pos.LatitudeRTX = position.Latitude;
                    pos.LongitudeRTX = position.Longitude;
                    pos.HeightRTX = position.Height;
                    if (crs != null && crs.CanTransformRtx)
                    {
                        double EpochFrom = position.ReferenceSystemEpoch;
                        double EpochTo = 0;
                        double[] t = new double[3];
                        crs.Transform(Brimeto.Ems.Misc.MiscMethods.GetCoordinateTypeByReferenceFrame(position.ReferenceSystemReferenceFrame), ref EpochFrom, position.Latitude, position.Longitude, position.Height.IsDefaultValue() ? 0.0 : position.Height, CoordinateTypes.ReferenceGlobalLLH, ref EpochTo, out t[0], out t[1], out t[2]);
                        pos.Latitude = t[0];
                        pos.Longitude = t[1];
                        pos.Height = t[2];
                    }
                    else
                    {
                        pos.Latitude = double.NaN;
                        pos.Longitude = double.NaN;
                        pos.Height = double.NaN;
                        pos.North = double.NaN;
                        pos.East = double.NaN;
                        pos.Elevation = double.NaN;
                    }
                }
                else // rtk or dgps or autonomou or wasss
                {
                    pos.Latitude = position.Latitude;
                    pos.Longitude = position.Longitude;
                    pos.Height = position.Height;

                }

                // Here the Original fields equal the final geographic values, NaN included for an
                // untransformed RTX reading.
                pos.LatitudeOriginal = pos.Latitude;
                pos.LongitudeOriginal = pos.Longitude;
                pos.HeightOriginal = pos.Height;

                pos.North = position.North;
                pos.East = position.East;
                pos.Elevation = position.Elevation;
            }

            pos.RMS = position.RMS;
            pos.HPrecision = position.HPrecision;
            pos.VPrecision = position.VPrecision;
            pos.SolutionType = position.SolutionType;
            pos.PDOP = position.PDOP;
            pos.HDOP = position.HDOP;
            pos.VDOP = position.VDOP;

            // The correction age is divided by 1000, e.g. 2500 becomes 2.5.
            pos.CorrectionAge = position.AgeOfCorrection / 1000.0;

            pos.AntennaHeight = antennaHeight;

            // UpdateTime takes the start timestamp of the reading, not its end.
            pos.UpdateTime = position.TimeStampStart;
            pos.TimeStampStart = position.TimeStampStart;
            pos.TimeStampEnd = position.TimeStampEnd;

            pos.NumberOfSatellites = position.NumOfSatsInUse;
            pos.NumberOfPositionsUsed = position.NumOfEpochs;


            pos.UnitVariance = position.UnitVariance;
            pos.VCVxx = position.VCVxx;
            pos.VCVxy = position.VCVxy;
            pos.VCVxz = position.VCVxz;
            pos.VCVyy = position.VCVyy;
            pos.VCVyz = position.VCVyz;
            pos.VCVzz = position.VCVzz;


            // Success is set even when the coordinates were left as NaN, so an untransformed RTX
            // point can be told apart only by its NaN values.
            pos.Status = ReturnCode.Success;

            pos.ReferenceSystemReferenceFrame = position.ReferenceSystemReferenceFrame;
            pos.ReferenceSystemEpoch = position.ReferenceSystemEpoch;
            pos.RtxPositionType = position.RtxPositionType;


            // The ECEF deltas need a crs, but the station name is set whenever a station is given
            // and the solution type has one. Heights include the antennas: a reading height of
            // 100.0 with antennaRealHeight 1.8 gives 101.8, and a station at 50.0 with an antenna
            // of 2.0 gives 52.0. The rover uses the reading's raw latitude and longitude, and each
            // delta is rover minus station.
            if (referenceStation != null && ServiceMethod.GetSolutionType(position.SolutionType).hasReferenceStation())
            {
                if (crs != null)
                {
                    double roverHeight = position.Height + antennaRealHeight;
                    double baseHeight = referenceStation.Height + referenceStation.AntennaHeight;
                    double x1, y1, z1;
                    crs.Transform(CoordinateTypes.ReferenceGlobalLLH, position.Latitude, position.Longitude, roverHeight, CoordinateTypes.ReferenceGlobalXYZ, out x1, out y1, out z1);
                    double x2, y2, z2;
                    crs.Transform(CoordinateTypes.ReferenceGlobalLLH, referenceStation.Latitude, referenceStation.Longtitude, baseHeight, CoordinateTypes.ReferenceGlobalXYZ, out x2, out y2, out z2);
                    pos.ECEFDeltaX = x1 - x2;
                    pos.ECEFDeltaY = y1 - y2;
                    pos.ECEFDeltaZ = z1 - z2;
                }
                // ID and Name are joined with no separator, e.g. 12 and Base give 12Base;
                // String.Concat treats a null part as empty.
                pos.ReferenceStationRecordName = String.Concat(referenceStation.ID, referenceStation.Name);
            }
            return pos;
        }

        #region MeasureRounds

        /// <summary>
        /// A missing key is seeded with defaults through CreateMeasureRoundsSettings. An exception
        /// while reading, deserializing or creating is logged and yields null.
        /// </summary>
        public MeasureRoundsSettings GetMeasureRoundsSettings()
        {
            try
            {
                string value;
                var ret = configManager.TryGetValue(ConfigTags.MeasureRoundsSettings, out value);
                if (!ret.IsSuccess())
                {
                    return CreateMeasureRoundsSettings();
                }
                return ServiceMethod.DeserialContent<MeasureRoundsSettings>(value);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }

        }

        /// <summary>
        /// Returns false both when Update reports failure and when serialization or the update
        /// throws; the exception is logged.
        /// </summary>
        public bool SetMeasureRoundsSettings(MeasureRoundsSettings settings)
        {
            try
            {
                string value = ServiceMethod.SerialContent<MeasureRoundsSettings>(settings);
                var ret = configManager.Update(ConfigTags.MeasureRoundsSettings, value);
                return ret.IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds defaults, adds them under the key and reads the key back to confirm the write. If
        /// the read-back fails, the key is removed so the next Get tries again. A failed Add or
        /// read-back returns null. On success the in-memory defaults are returned, not a
        /// deserialized copy.
        /// </summary>
        private MeasureRoundsSettings CreateMeasureRoundsSettings()
        {
            var initSetting = new MeasureRoundsSettings()
            {
                FaceOrder = FaceOrderMeasureRounds.F1AllF2All,
                ObervationOrder = ObervationOrder.First123Then123,
                NumberOfRounds = 1,
                BacksightIncluded = false,
            };

            initSetting.Twoc = 0.0055555556;  // 20 " => degree;
            initSetting.TwoCDiscrepancy = 13.0 / 3600;  // 13 " => degree;
            initSetting.AngleOffsetBetweenRounds = 9.0 / 3600;  // 9 " => degree;
            initSetting.SDOffsetInRounds = 0.001;//1mm;
            initSetting.SDOffsetBetweenRounds = 0.001;//1mm;

            var content = ServiceMethod.SerialContent<MeasureRoundsSettings>(initSetting);

            var ret = configManager.Add(ConfigTags.MeasureRoundsSettings, content, false);

            if (ret.IsSuccess())
            {
                string value;
                var ret2 = configManager.TryGetValue(ConfigTags.MeasureRoundsSettings, out value);
                if (!ret2.IsSuccess())
                {
                    configManager.Remove(ConfigTags.MeasureRoundsSettings);
                    return null;
                }
                else
                    return initSetting;
            }

            return null;
        }
        #endregion MeasureRounds

        #region Traverse

        /// <summary>
        /// Same read-or-seed pattern as the measure-rounds settings, under the traverse key.
        /// </summary>
        public TraverseSettings GetTraverseSettings()
        {
            try
            {
                string value;
                var ret = configManager.TryGetValue(ConfigTags.TraverseSettings, out value);
                if (!ret.IsSuccess())
                {
                    return CreateTraverseSettings();
                }
                return ServiceMethod.DeserialContent<TraverseSettings>(value);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }

        }

        public bool SetTraverseSettings(TraverseSettings settings)
        {
            try
            {
                string value = ServiceMethod.SerialContent<TraverseSettings>(settings);
                var ret = configManager.Update(ConfigTags.TraverseSettings, value);
                return ret.IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Compared with the measure-rounds defaults, these add a left turn angle and set
        /// BacksightIncluded to true. The nested MeasRoundsSettings is written to directly, so it
        /// must exist once TraverseSettings is constructed.
        /// </summary>
        private TraverseSettings CreateTraverseSettings()
        {
            var initSetting = new TraverseSettings()
            {
                TurnAngleType = TurnAngleType.LeftAngle,
            };

            initSetting.MeasRoundsSettings.FaceOrder = FaceOrderMeasureRounds.F1AllF2All;
            initSetting.MeasRoundsSettings.ObervationOrder = ObervationOrder.First123Then123;
            initSetting.MeasRoundsSettings.NumberOfRounds = 1;
            initSetting.MeasRoundsSettings.BacksightIncluded = true;
            initSetting.MeasRoundsSettings.Twoc = 0.0055555556;  // 20 " => degree;
            initSetting.MeasRoundsSettings.TwoCDiscrepancy = 13.0 / 3600;  // 13 " => degree;
            initSetting.MeasRoundsSettings.AngleOffsetBetweenRounds = 9.0 / 3600;  // 9 " => degree;
            initSetting.MeasRoundsSettings.SDOffsetInRounds = 0.001;//1mm;
            initSetting.MeasRoundsSettings.SDOffsetBetweenRounds = 0.001;//1mm;


            var content = ServiceMethod.SerialContent<TraverseSettings>(initSetting);

            var ret = configManager.Add(ConfigTags.TraverseSettings, content, false);

            if (ret.IsSuccess())
            {
                string value;
                var ret2 = configManager.TryGetValue(ConfigTags.TraverseSettings, out value);
                if (!ret2.IsSuccess())
                {
                    configManager.Remove(ConfigTags.TraverseSettings);
                    return null;
                }
                else
                    return initSetting;
            }

            return null;
        }

        #endregion

        #region OpticalSurvey

        /// <summary>
        /// Same read-or-seed pattern, seeding face 1 only and stakeout from the station, with no
        /// numeric thresholds.
        /// </summary>
        public OpticalSurveySettings GetOpticalSurveySettings()
        {
            try
            {
                string value;
                var ret = configManager.TryGetValue(ConfigTags.OpticalSurveySettings, out value);
                if (!ret.IsSuccess())
                {
                    return CreateOpticalSurveySettings();
                }

                return ServiceMethod.DeserialContent<OpticalSurveySettings>(value);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }

        }

        public bool SetOpticalSurveySettings(OpticalSurveySettings settings)
        {
            try
            {
                string value = ServiceMethod.SerialContent<OpticalSurveySettings>(settings);
                var ret = configManager.Update(ConfigTags.OpticalSurveySettings, value);
                return ret.IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        private OpticalSurveySettings CreateOpticalSurveySettings()
        {
            var initSetting = new OpticalSurveySettings()
            {
                FaceOrder = FaceOrderSurvey.F1Only,
                StakeoutPerspective = OpticalStakeoutPerspective.FromStation
            };

            var content = ServiceMethod.SerialContent<OpticalSurveySettings>(initSetting);

            var ret = configManager.Add(ConfigTags.OpticalSurveySettings, content, false);

            if (ret.IsSuccess())
            {
                string value;
                var ret2 = configManager.TryGetValue(ConfigTags.OpticalSurveySettings, out value);
                if (!ret2.IsSuccess())
                {
                    configManager.Remove(ConfigTags.OpticalSurveySettings);
                    return null;
                }
                else
                    return initSetting;
            }

            return null;
        }

        #endregion
    }
}
