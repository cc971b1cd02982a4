/*
 * Takes angle or angle-and-distance measurements from the instrument for the sensor it wraps, and
 * lets a running measurement be cancelled. Measure validates the settings, checks connection and
 * busy state, and reads the idle angles. For angle-and-distance it asks the instrument to measure
 * at those angles, then turns the result code and measurement info into observations or
 * exceptions. MeasurementState is shared with CancelMeasure, which acts only while the state is
 * InProgress. Every exception raised inside the try is routed through the sensor's
 * LogAndThrowException, and the finally block marks the measurement Completed and releases the
 * instrument busy flag.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Extensions;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiMeasurement : SsiMeasurementBase
    {
        private readonly XSeriesSensorImpl _sensor;

        public SsiMeasurement(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        public override IEnumerable<MeasurementType> ListSupportedMeasurementTypes()
        {
            yield return MeasurementType.MeasureAngle;
            yield return MeasurementType.MeasureAngleAndDistance;
        }

        /// <summary>
        /// Neither supported measurement type has any parameter types. Because the method is an
        /// iterator, the type check runs when enumeration starts, so a bad type throws on the first
        /// MoveNext rather than at the call.
        /// </summary>
        public override IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes(MeasurementType measurementType)
        {
            if (measurementType != MeasurementType.MeasureAngle && measurementType != MeasurementType.MeasureAngleAndDistance)
            {
                throw new System.ArgumentException("Unsupported measurement type.", "measurementType");
            }

            yield break;
        }

        public override IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType measurementParameterType)
        {
            throw new System.ArgumentException("Unsupported measurement parameter type.", "measurementParameterType");
        }

        public override IObservationContainer Measure(MeasurementSettings measurementSettings)
        {
            if (measurementSettings == null)
            {
                throw new System.ArgumentNullException("measurementSettings");
            }
            if (!IsSupported(measurementSettings.MeasurementType))
            {
                throw new System.ArgumentException("Unknown measurement type found.", "measurementSettings");
            }

            _sensor.CheckConnection();
            // Passing true here is paired with ReleaseInstrumentBusy in the finally block. A
            // failure in these two checks happens before the try, so no release runs.
            _sensor.CheckSensorBusy(true);
            try
            {
                MeasurementState = MeasurementState.InProgress;

                var result = new List<IObservation>();

                double hzAngle;
                double vzAngle;
                bool onFace2;
                _sensor.Instrument.GetIdleAngles(out hzAngle, out vzAngle, out onFace2);
                var currentAngles = new SphericalAngles(hzAngle, vzAngle);

                // Angle-only measurements are built from these idle angles, and angle-and-distance
                // uses them as the measuring direction, so empty angles stop both paths.
                if (currentAngles.IsEmpty)
                {
                    _sensor.LogAndThrowException(ILogger.GetMethodName(), new SensorException("Failed to read idle angles."));
                }

                if (measurementSettings.MeasurementType == MeasurementType.MeasureAngle)
                {
                    result.Add(new AngleObservation(currentAngles));
                }
                else
                {
                    var res = _sensor.Instrument.Measure(currentAngles.HorizontalAngle, currentAngles.VerticalAngle, out var measurementInfo);
                    // Result code mapping: 0 is handled as success, 3 as cancellation, 1001 as a
                    // sensor failure, 1002 as a timeout, and any other code is reported with its
                    // number in the message.
                    switch (res)
                    {
                        case 3:
                            throw new Brimeto.Ssi.OperationCanceledException("Measure angle and distance was canceled.");
                        case 1001:
                            throw new Brimeto.Ssi.SensorException("Measure angle and distance failed.");
                        case 1002:
                            throw new Brimeto.Ssi.OperationTimeoutException("A timeout occurred while measuring angle and distance.");
                        default:
                            throw new Brimeto.Ssi.SensorException($"Error: {res} occurs.");
                        case 0:
                            // A zero code without measurement info falls back to the instrument's
                            // last error exception when one is returned.
                            if(measurementInfo == null) {
                                Brimeto.Ssi.SsiException ex = _sensor.Instrument.GetLastErrorException();
                                if(ex != null) {
                                    throw ex;
                                }
                                throw new Brimeto.Ssi.SensorException("Failed to measure angles and distance.");
                            }
                            // NaN, zero, negative, or any value no larger than double.Epsilon all
                            // count as no target.
                            if (double.IsNaN(measurementInfo.Distance) || (measurementInfo.Distance <= double.Epsilon))
                            {
                                throw new NoTargetException("No distance could be retrieved");
                            }
                            result.Add(new AngleObservation(measurementInfo.HA, measurementInfo.VA));
                            result.Add(new DistanceObservation(measurementInfo.Distance));
                            if (measurementInfo.Leveling != null && measurementInfo.Leveling.LevelingStatus != LevelingStatus.none)
                            {
                                result.Add(new TiltObservation(measurementInfo.Leveling.Trunnion, measurementInfo.Leveling.Sighting));
                                // When leveling reports a status other than ok, the angle,
                                // distance and tilt already collected are still handed back inside
                                // the InvalidMeasurementException.
                                if (measurementInfo.Leveling.LevelingStatus != LevelingStatus.ok)
                                {
                                    throw new InvalidMeasurementException(new ObservationContainer(result), true, false, false, false);
                                }
                            }
                            break;
                    }
                }
                return new ObservationContainer(result);
            }
            catch (Exception e)
            {
                // Exceptions thrown by the switch above, including the cancellation and no-target
                // cases, also pass through here.
                _sensor.LogAndThrowException(ILogger.GetMethodName(), e);
            }
            finally
            {
                MeasurementState = MeasurementState.Completed;
                _sensor.ReleaseInstrumentBusy();
            }

            // Reached only if LogAndThrowException returns without throwing; the caller then gets
            // an empty container.
            return new ObservationContainer(new List<IObservation>());
        }

        public override void CancelMeasure()
        {
            _sensor.CheckConnection();

            // Outside an in-progress measurement this does nothing after the connection check.
            // Otherwise the cancel goes to the instrument, and if Measure then gets result code 3
            // it throws OperationCanceledException.
            if (MeasurementState == MeasurementState.InProgress)
            {
                MeasurementState = MeasurementState.Cancelling;
                _sensor.Instrument.CancelMeasurement();
            }
        }
    }
}
