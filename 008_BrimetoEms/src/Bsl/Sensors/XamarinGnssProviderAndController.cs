/*
 * Turns batches of sensor positioning observations into GnssPositionReading values, and starts RTX
 * correction surveys or stops positioning on the sensor. The event handler reads each observation
 * kind only when the container reports it and keeps a default otherwise. It then stores the
 * reading in LatestValue, sets the provider status to Connected and publishes the reading.
 * Stopping runs Stop → StopPosition → StopPositionHandler, using the positionStarted flag and the
 * positionStopping flag, which is guarded by lockStoppingPosition, so only one stop is in flight.
 * StartRtx parses its string arguments into enums, builds link and correction parameters and wraps
 * the sensor's Begin/End survey start in a task.
 */
namespace Brimeto.Ems.Bsl.Sensors
{
    using System;
    using System.Threading.Tasks;
    using Bsi.Communication;
    using Bsi.Sensors;
    using Cross;
    using Cross.Handler;
    using Definition;
    using Ssi;
    using Ssi.Components.Core.Formats;
    using Ssi.Interfaces.Gnss.Positioning;
    using Ssi.Interfaces.Gnss.Rtk;
    using Units;
    using LinkParameterType = Ssi.Interfaces.Gnss.Rtk.LinkParameterType;
    using CorrectionDataSourceType = Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType;
    using TectonicPlate = Ssi.Interfaces.Gnss.Positioning.TectonicPlate;
    
    /// <summary>
    /// This class exposes the functionality for an iCorSensor controller for Xamarin Android platform.
    /// </summary>
    internal partial class XamarinGnssProviderAndController : DisposableObject, IGnssPositionProvider
    {
        #region Events

        /// <summary>
        /// Handles the <see cref="E:NewPositioningObservation" /> for a positioning observation event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        void ssiPosition_NewPositioningObservations(object sender, PositioningObservationEventArgs e)
        {
            // Every local below starts with a default that is published unchanged when its
            // observation kind is missing from this batch, so a missing value and a real zero look
            // the same to subscribers.
            IObservationContainer obs = e.GetObservations();
            string solutionType = "";
            // Without a GpsTime observation the reading is stamped with the current UTC clock,
            // that is, the time the batch arrived rather than a receiver time.
            DateTime gpsTime = DateTime.UtcNow;
            string rtkErrorStatus = "";
            // Age starts as NaN rather than 0, so "no correction age reported" can be told apart
            // from a correction that is zero milliseconds old.
            double age = double.NaN;
            double rms = 0D;
            double hnoise = 0;
            double vnoise = 0;
            double lat = 0;
            double lon = 0;
            double height = 0;
            double hdop = 0;
            double vdop = 0;
            double pdop = 0;
            double gdop = 0;
            double tdop = 0;
            int epoch = 0;
            ReferenceFrame referenceFrame = ReferenceFrame.None;
            double refSystemEpoch = 0;
            TectonicPlate tectonicPlate = TectonicPlate.None;
            int numOfSatInUse = 0;
            RTXPositionType rtxPositionType = RTXPositionType.Unknown;
            double varUnit = 0;
            double covXX = 0;
            double covXY = 0;
            double covXZ = 0;
            double covYY = 0;
            double covYZ = 0;
            double covZZ = 0;

            // Latitude and longitude are kept as delivered and converted with Radian.ToDegree when
            // the reading is built, so they are treated as radians; height is passed through
            // unchanged.
            if (obs.HasObservation<ICoordinateObservation>(ObservationType.Coordinate))
            {
                ICoordinateObservation cOobs = obs.GetObservation<ICoordinateObservation>(ObservationType.Coordinate);
                lat = cOobs.Coordinates.Latitude;
                lon = cOobs.Coordinates.Longitude;
                height = cOobs.Coordinates.Height;
            }

            if (obs.HasObservation<ICorrectionAgeObservation>(ObservationType.CorrectionAge))
            {
                // Stored as a millisecond count, for example a TimeSpan of 1.5 seconds becomes
                // 1500.0.
                age = obs.GetObservation<ICorrectionAgeObservation>(ObservationType.CorrectionAge).Age.TotalMilliseconds;
            }

            if (obs.HasObservation<IEpochObservation>(ObservationType.Epoch))
            {
                epoch = obs.GetObservation<IEpochObservation>(ObservationType.Epoch).Epoch;
            }

            // When both this block and the extended one below are present, the extended block runs
            // later and its HDOP, VDOP and PDOP win; GDOP and TDOP stay 0 unless the extended
            // observation exists.
            if (obs.HasObservation<IDilutionOfPrecisionObservation>(ObservationType.DilutionOfPrecision))
            {
                IDilutionOfPrecisionObservation voobs = obs.GetObservation<IDilutionOfPrecisionObservation>(ObservationType.DilutionOfPrecision);
                hdop = voobs.HDOP;
                vdop = voobs.VDOP;
                pdop = voobs.PDOP;
            }
            if (obs.HasObservation<IExtendedDilutionOfPrecisionObservation>(ObservationType.ExtendedDilutionOfPrecision))
            {
                IExtendedDilutionOfPrecisionObservation voobs = obs.GetObservation<IExtendedDilutionOfPrecisionObservation>(ObservationType.ExtendedDilutionOfPrecision);
                hdop = voobs.HDOP;
                vdop = voobs.VDOP;
                pdop = voobs.PDOP;
                gdop = voobs.GDOP;
                tdop = voobs.TDOP;
            }

            if (obs.HasObservation<IGpsTimeObservation>(ObservationType.GpsTime))
            {
                gpsTime = obs.GetObservation<IGpsTimeObservation>(ObservationType.GpsTime).GpsTime;
            }

            if (obs.HasObservation<ISolutionTypeObservation>(ObservationType.SolutionType))
            {
                // The solution type enum is published as its name text, and stays an empty string
                // when absent.
                solutionType = obs.GetObservation<ISolutionTypeObservation>(ObservationType.SolutionType).SolutionType.ToString();
            }

            if (obs.HasObservation<IRmsObservation>(ObservationType.Rms))
            {
                rms = obs.GetObservation<IRmsObservation>(ObservationType.Rms).Rms;
            }

            if (obs.HasObservation<IPrecisionObservation>(ObservationType.Precision))
            {
                IPrecisionObservation pobs = obs.GetObservation<IPrecisionObservation>(ObservationType.Precision);

                // The precision goes through the StandardDeviations formatter and is parsed back
                // with double.Parse in the current culture, so hnoise holds exactly the number
                // that formatter prints.
                hnoise = double.Parse(Units.StandardDeviations.Format(pobs.HorizontalPrecision));

                vnoise = double.Parse(Units.StandardDeviations.Format(pobs.VerticalPrecision));
            }

            if (obs.HasObservation<IRtkStatusObservation>(ObservationType.RtkStatus))
            {
                // Like the solution type, the RTK error status is carried as the enum's name and
                // stays empty when absent.
                rtkErrorStatus = obs.GetObservation<IRtkStatusObservation>(ObservationType.RtkStatus).RTKErrorStatus.ToString();
            }

            if (obs.HasObservation<ISatellitesObservation>(ObservationType.Satellites))
            {
                numOfSatInUse = obs.GetObservation<ISatellitesObservation>(ObservationType.Satellites).NumberOfSatellites;
            }

            if (obs.HasObservation<IReferenceSourceObservation>(ObservationType.ReferenceSource))
            {
                IReferenceSourceObservation rsObs = obs.GetObservation<IReferenceSourceObservation>(ObservationType.ReferenceSource);
                var refLat = rsObs.Coordinates.Latitude;
                var refLon = rsObs.Coordinates.Longitude;
                var refHeight = rsObs.Coordinates.Height;
                var refEpoch = rsObs.Epoch;
                var refFrame = rsObs.ReferenceFrame;
            }

            // Epoch, frame and plate stay 0, ReferenceFrame.None and TectonicPlate.None when this
            // observation is missing, and those defaults are published as the strings "None".
            if (obs.HasObservation<IReferenceSystemObservation>(ObservationType.ReferenceSystem))
            {
                IReferenceSystemObservation rsObs = obs.GetObservation<IReferenceSystemObservation>(ObservationType.ReferenceSystem);
                refSystemEpoch = rsObs.Epoch;
                referenceFrame = rsObs.ReferenceFrame;
                tectonicPlate = rsObs.TectonicPlate;
            }

            if (obs.HasObservation<IRTXPositionTypeObservation>(ObservationType.RTXPositioningType))
            {
                IRTXPositionTypeObservation rpObs = obs.GetObservation<IRTXPositionTypeObservation>(ObservationType.RTXPositioningType);
                rtxPositionType = rpObs.RtxPositionType;
            }

            if (obs.HasObservation<IRTXVelocityObservation>(ObservationType.RTXVelocity))
            {
                IRTXVelocityObservation rvObs = obs.GetObservation<IRTXVelocityObservation>(ObservationType.RTXVelocity);
                var x = rvObs.X;
                var y = rvObs.Y;
                var z = rvObs.Z;
            }

            // The six values are the upper triangle (xx, xy, xz, yy, yz, zz) of a symmetric 3×3
            // variance–covariance matrix, along with the unit variance that goes with it.
            if (obs.HasObservation<IVCVObservation>(ObservationType.VCV))
            {
                IVCVObservation vObs = obs.GetObservation<IVCVObservation>(ObservationType.VCV);
                varUnit = vObs.UnitVariance;
                covXX = vObs.VCVxx;
                covXY = vObs.VCVxy;
                covXZ = vObs.VCVxz;
                covYY = vObs.VCVyy;
                covYZ = vObs.VCVyz;
                covZZ = vObs.VCVzz;
            }

            if (obs.HasObservation<IGeoidUndulationObservation>(ObservationType.GeoidUndulation))
            {
                var dev = obs.GetObservation<IGeoidUndulationObservation>(ObservationType.GeoidUndulation).Deviation;
            }
            if (obs.HasObservation<IGroundCoordinateObservation>(ObservationType.GroundCoordinate))
            {
                IGroundCoordinateObservation gObs = obs.GetObservation<IGroundCoordinateObservation>(ObservationType.GroundCoordinate);
                var Lat = gObs.Coordinates.Latitude;
                var Long = gObs.Coordinates.Longitude;
                var Height = gObs.Coordinates.Height;
            }
            if (obs.HasObservation<IGroundPrecisionObservation>(ObservationType.GroundPrecision))
            {
                IGroundPrecisionObservation gObs = obs.GetObservation<IGroundPrecisionObservation>(ObservationType.GroundPrecision);

                var horPre = double.Parse(Units.StandardDeviations.Format(gObs.HorizontalPrecision));
                var vertPre = double.Parse(Units.StandardDeviations.Format(gObs.VerticalPrecision));
            }
            if (obs.HasObservation<IMagneticDisturbanceObservation>(ObservationType.MagneticDisturbance))
            {
                IMagneticDisturbanceObservation mObs = obs.GetObservation<IMagneticDisturbanceObservation>(ObservationType.MagneticDisturbance);
                var magDirDis = mObs.MagneticDirectionDisturbance;
                var magStrDis = mObs.MagneticStrengthDisturbance;
            }
            if (obs.HasObservation<IPositionSigmaObservation>(ObservationType.PositionSigma))
            {
                IPositionSigmaObservation pSObs = obs.GetObservation<IPositionSigmaObservation>(ObservationType.PositionSigma);
                var covariance = pSObs.CovarianceNE;
                var orientation = pSObs.Orientation;
                var semiMaxAxis = pSObs.SemiMajorAxis;
                var semiMinAxis = pSObs.SemiMinorAxis;
                var sigEast = pSObs.SigmaEast;
                var sigHeight = pSObs.SigmaHeight;
                var sigNorth = pSObs.SigmaNorth;
            }
            if (obs.HasObservation<IRatioAtInitializationObservation>(ObservationType.RatioAtInitialization))
            {
                var ratio = obs.GetObservation<IRatioAtInitializationObservation>(ObservationType.RatioAtInitialization).Ratio;
            }
            if (obs.HasObservation<IRtkProgressObservation>(ObservationType.RtkProgress))
            {
                var progStatus = obs.GetObservation<IRtkProgressObservation>(ObservationType.RtkProgress).RTKProgressStatus;
            }
            if (obs.HasObservation<ITiltObservation>(ObservationType.Tilt))
            {
                ITiltObservation tObs = obs.GetObservation<ITiltObservation>(ObservationType.Tilt);
                var pitch = tObs.Pitch;
                var roll = tObs.Roll;
                var yaw = tObs.Yaw;
            }
            if (obs.HasObservation<ITiltPrecisionObservation>(ObservationType.TiltPrecision))
            {
                ITiltPrecisionObservation tPObs = obs.GetObservation<ITiltPrecisionObservation>(ObservationType.TiltPrecision);

                double pitchPrecision = double.Parse(Units.StandardDeviations.Format(tPObs.PitchPrecision));
                double rollPrecision = double.Parse(Units.StandardDeviations.Format(tPObs.RollPrecision));
                double yawPrecision = double.Parse(Units.StandardDeviations.Format(tPObs.YawPrecision));
            }
            if (obs.HasObservation<IVelocityObservation>(ObservationType.Velocity))
            {
                IVelocityObservation vObs = obs.GetObservation<IVelocityObservation>(ObservationType.Velocity);
                var heading = vObs.Heading;
                var horVelocity = vObs.Horizontal;
                var vertVelocity = vObs.Vertical;
            }

            // gpsTime is passed for both time arguments of GnssPositionReading. The reading is
            // always built, even from an empty container, in which case it carries the defaults
            // and the arrival time.
            LatestValue = new GnssPositionReading(gpsTime, gpsTime, true)
            {
                Latitude = Radian.ToDegree(lat),
                Longitude = Radian.ToDegree(lon),
                Height = height,
                RMS = rms,
                HPrecision = hnoise,
                VPrecision = vnoise,
                HDOP = hdop,
                VDOP = vdop,
                PDOP = pdop,
                GDOP = gdop,
                TDOP = tdop,
                SolutionType = solutionType,
                AgeOfCorrection = age,
                Epoch = epoch,
                RtkStatus = rtkErrorStatus,
                NumOfSatsInUse = numOfSatInUse,
                ReferenceSystemEpoch = refSystemEpoch,
                RreferenceSystemTectonicPlate = tectonicPlate.ToString(),
                ReferenceSystemReferenceFrame = referenceFrame.ToString(),
                RtxPositionType = rtxPositionType.ToString(),
                UnitVariance = varUnit,
                VCVxx = covXX,
                VCVxy = covXY,
                VCVxz = covXZ,
                VCVyy = covYY,
                VCVyz = covYZ,
                VCVzz = covZZ
            };

            // The status is set to Connected on every batch and before publishing, so subscribers
            // reacting to the reading already see the provider as connected.
            ChangePositionStatus(PositionProviderStatus.Connected);
            OnPositionChanged.Publish(LatestValue);
        }

        #endregion

        DateTimeOffset GetDateTimeFromPosition(DateTime time)
        {
            // SpecifyKind relabels the value as UTC without shifting it. A Local 10:00 becomes
            // 10:00 UTC with offset zero, so the input must already hold UTC clock time.
            return new DateTimeOffset(DateTime.SpecifyKind(time, DateTimeKind.Utc));
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            // The task from StopPosition is not awaited, so Stop returns as soon as the stop
            // request has been issued, and its ReturnCode is not seen by the caller.
            StopPosition();
        }

        Task<ReturnCode> StopPosition()
        {
            // When positioning was never marked as started, the sensor is not contacted and
            // ExecutionError is returned.
            if (positionStarted)
            {
                return StopPositionHandler();
            }
            return Task.FromResult(ReturnCode.ExecutionError);
        }

        Task<ReturnCode> StopPositionHandler()
        {
            if (!this.IsReady)
            {
                return Task.FromResult(ReturnCode.InvalidParameter);
            }
            try
            {
                // StoppingPosition claims the stop atomically. A second call arriving while a stop
                // is in flight gets PositionStopping instead of issuing another stop to the
                // sensor.
                if (StoppingPosition())
                {
                    return Task.FromResult(ReturnCode.PositionStopping);
                }

                var tcs = new TaskCompletionSource<ReturnCode>();
                var positioning = sensor.GetInterface<ISsiPositioning>();
                // The handler is detached before the stop request, so no further readings are
                // published once stopping begins. It stays detached even if the stop later fails.
                positioning.NewPositioningObservations -= ssiPosition_NewPositioningObservations;
                // FromAsync adapts the Begin/End pair into a Task. An exception from
                // EndStopPositioning leaves that task Faulted, which the continuation maps to
                // ExecutionError.
                Task.Factory.FromAsync(positioning.BeginStopPositioning, positioning.EndStopPositioning, null)
                    .ContinueWith(t =>
                    {
                        // IsCompleted is also true for faulted and cancelled tasks, so the Status
                        // check decides success. On failure only positionStopping is cleared,
                        // which leaves positionStarted true so a later Stop can try again.
                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            positionStarted = false;
                            positionStopping = false;
                            tcs.TrySetResult(ReturnCode.Success);
                        }
                        else
                        {
                            positionStopping = false;
                            tcs.TrySetResult(ReturnCode.ExecutionError);
                        }
                    });
                // This task completes only when the continuation runs after the sensor finishes,
                // not when the request is sent.
                return tcs.Task;
            }
            catch (Exception ex)
            {
                // Clearing the flag here matters: exceptions thrown synchronously by GetInterface
                // or BeginStopPositioning land in this block, and without the reset every later
                // stop would be refused with PositionStopping.
                positionStopping = false;
                Cross.Log.Logger<XamarinGnssProviderAndController>(this).Error("StopPosition: {0}", ex.Message);
                return Task.FromResult(ReturnCode.InvalidParameter);
            }
        }

        /// <summary>
        /// Returns true when a stop is already in progress. Otherwise it sets positionStopping and
        /// returns false, making the caller the owner of this stop. The lock turns the check and
        /// the set into one step between threads.
        /// </summary>
        bool StoppingPosition()
        {
            lock (lockStoppingPosition)
            {
                if (positionStopping)
                {
                    return true;
                }
                positionStopping = true;
                return false;
            }
        }

        /// <summary>
        /// Starts the RTX position.
        /// </summary>
        /// <param name="linkParamTypeStr">Type of the link param.</param>
        /// <param name="corrDataSourceTypeStr">Type of the corr data source.</param>
        /// <param name="referenceFrame">The reference frame.</param>
        /// <param name="referenceFrameEpoch">The reference frame epoch.</param>
        /// <param name="tectonicPlate">The tectonic plate.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="apn">The apn.</param>
        /// <param name="pin">The pin.</param>
        /// <param name="user">The user.</param>
        /// <param name="pwd">The PWD.</param>
        public Task<ReturnCode> StartRtx(string linkParamTypeStr, string corrDataSourceTypeStr, string referenceFrame, string referenceFrameEpoch, string tectonicPlate,
            string stream = "", string apn = "", string pin = "", string user = "", string pwd = "")
        {
            try
            {
                // The same readiness check as the stop path: nothing is sent to the sensor and
                // InvalidParameter is returned.
                if (!IsReady)
                {
                    return Task.FromResult(ReturnCode.InvalidParameter);
                }
                var ssiRtkSurvey = sensor.GetInterface<ISsiRtkSurvey>();
                LinkParameterType linkType;
                // Enum.TryParse is case-sensitive here, and it also accepts numeric text, so "1"
                // parses even when no member has that value.
                if (!Enum.TryParse(linkParamTypeStr, out linkType))
                {
                    return Task.FromResult(ReturnCode.InvalidParameter);
                }
                CorrectionDataSourceType dataSourceType;
                if (!Enum.TryParse(corrDataSourceTypeStr, out dataSourceType))
                {
                    return Task.FromResult(ReturnCode.InvalidParameter);
                }
                // apn, pin, user and pwd are only forwarded. A null result, for instance for a
                // link type that has no parameters, is reported as InvalidParameter.
                var linkParam = GetLinkParameter(ssiRtkSurvey, linkType, apn, pin, user, pwd);
                if (linkParam == null)
                {
                    return Task.FromResult(ReturnCode.InvalidParameter);
                }
                // Reference frame, epoch and plate are passed as raw strings, and position aiding
                // is always sent as an empty string.
                var corrParam = GetCorrectionDataSource(ssiRtkSurvey, dataSourceType, referenceFrame: referenceFrame,
                    referenceFrameEpoch: referenceFrameEpoch, tectonicPlate: tectonicPlate, stream: stream, posAiding: "");
                if (corrParam == null)
                {
                    return Task.FromResult(ReturnCode.InvalidParameter);
                }

                // The survey is started with an empty RTK feature list, so no extra features are
                // requested.
                var settings = new SurveySettings(linkParam, corrParam, new System.Collections.Generic.List<IRtkFeature>());
                var tcs = new TaskCompletionSource<ReturnCode>();
                // This FromAsync overload passes settings as the single argument to
                // BeginStartSurvey. The returned task completes after EndStartSurvey.
                Task.Factory.FromAsync(ssiRtkSurvey.BeginStartSurvey, ssiRtkSurvey.EndStartSurvey, settings, null)
                    .ContinueWith(t =>
                    {
                        // Unlike the stop path, no flags are changed here; StartRtx itself does
                        // not set positionStarted or subscribe to observations.
                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.TrySetResult(ReturnCode.Success);
                        }
                        else
                        {
                            tcs.TrySetResult(ReturnCode.ExecutionError);
                        }
                    });
                return tcs.Task;
            }
            catch (Exception)
            {
                // Any synchronous failure, including from building the parameters, becomes
                // ExecutionError without logging. The stop path returns InvalidParameter in this
                // case instead.
                return Task.FromResult(ReturnCode.ExecutionError);
            }
        }
    }    
}
