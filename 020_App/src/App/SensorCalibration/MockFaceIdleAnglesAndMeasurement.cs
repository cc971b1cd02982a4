/*
 * Adapts a MockSensor and its Simulator to the Ssi face, idle-angle and measurement base classes,
 * so calibration code can drive a simulated instrument. Each adapter holds the sensor passed to
 * its constructor and calls its ThrowSensorErrors before most operations, then reads or changes
 * simulator state. MockSensorMeasurement runs Measure as a series of validation stages separated
 * by WaitTimeOut calls, and CancelMeasure, called while Measure runs, sets a flag that is checked
 * after each stage. MeasurementState moves from Measuring, optionally to Canceling, and back to
 * Ready when Measure ends.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockTotalStation;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;


namespace App.SensorCalibration
{
    /// <summary>
    /// Reports which face the simulator is on and switches it; both faces are listed as supported.
    /// </summary>
    internal class MockSensorFace : SsiFaceBase
    {
        private readonly MockSensor sensor;

        public MockSensorFace(MockSensor sensor)
        {
            this.sensor = sensor;
        }
        public override IEnumerable<InstrumentFace> ListSupportedInstrumentFaces()
        {
            yield return InstrumentFace.FaceOne;
            yield return InstrumentFace.FaceTwo;
        }
        public override InstrumentFace GetFace()
        {
            sensor.ThrowSensorErrors(true);
            // Any state other than face one is reported as FaceTwo.
            if (sensor.Simulator.IsInstrumentOnFace1())
            {
                return InstrumentFace.FaceOne;
            }
            return InstrumentFace.FaceTwo;
        }
        public override void ChangeFace()
        {
            sensor.ThrowSensorErrors();
            sensor.Simulator.ChangeFace();
        }
    }

    /// <summary>
    /// Serves idle angles from the simulator, either as a single read or as a stream of change
    /// events.
    /// </summary>
    class IdleAnglesAdapter : SynchronizedSsiIdleAnglesBase
    {
        private readonly MockSensor Sensor;

        public IdleAnglesAdapter(MockSensor sensor)
        {
            Sensor = sensor;
        }

        protected override SphericalAngles GetIdleAnglesSynchronized()
        {
            Sensor.ThrowSensorErrors();
            MockSimulatorBase.WaitTimeOut(500);
            return Sensor.Simulator.IdleAngles;
        }

        /// <summary>
        /// Streaming forwards each simulator IdleAnglesChanged event to the base class's
        /// OnIdleAnglesChanged handler until StopStreaming removes it.
        /// </summary>
        protected override void StartStreamingIdleAnglesSynchronized()
        {
            Sensor.ThrowSensorErrors();
            Sensor.Simulator.IdleAnglesChanged += OnIdleAnglesChanged;
        }

        protected override void StopStreamingIdleAnglesSynchronized()
        {
            // Unlike the start path, no ThrowSensorErrors call is made before unsubscribing.
            Sensor.Simulator.IdleAnglesChanged -= OnIdleAnglesChanged;
        }
    }

    internal class MockSensorMeasurement : SsiMeasurementBase
    {
        private readonly MockSensor mockSensor;
        /// <summary>
        /// Set by CancelMeasure and cleared at the start of each Measure, so a cancel issued before
        /// Measure begins has no effect.
        /// </summary>
        private bool CancelFlag = false;

        public MockSensorMeasurement(MockSensor sensor)
        {
            mockSensor = sensor;
        }
        public override IEnumerable<MeasurementType> ListSupportedMeasurementTypes()
        {
            yield return MeasurementType.AngleAndDistance;
            yield return MeasurementType.AngleAndDistanceOnTarget;
        }
        /// <summary>
        /// No parameter types are supported, so this yields nothing; as an iterator, the
        /// ArgumentException is raised only when the result is enumerated.
        /// </summary>
        public override IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes(MeasurementType measurementType)
        {
            if (measurementType != MeasurementType.AngleAndDistance
                && measurementType != MeasurementType.AngleAndDistanceOnTarget)
                throw new System.ArgumentException("Unsupported measurement type.", nameof(measurementType));

            yield break;
        }
        public override IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType measurementParameterType)
        {
            throw new System.ArgumentException("Unsupported measurement parameter type.", nameof(measurementParameterType));
        }
        /// <summary>
        /// Settings are checked in stages: supported type, then no parameters, then a target when
        /// measuring on target. Each stage is followed by a WaitTimeOut(100) and a cancel check.
        /// </summary>
        public override IObservationContainer Measure(MeasurementSettings measurementSettings)
        {
            if (measurementSettings == null)
            {
                throw new System.ArgumentNullException("Measurement settings");
            }

            // Called before the try, so if it throws, MeasurementState is not changed.
            mockSensor.ThrowSensorErrors();
            try
            {
                CancelFlag = false;
                MeasurementState = MeasurementState.Measuring;

                if (!IsSupported(measurementSettings.MeasurementType))
                {
                    throw new System.ArgumentException("Unknown measurement type found.", "Measurement settings");
                }

                MockSimulatorBase.WaitTimeOut(100);
                if (CancelFlag)
                {
                    throw new OperationCanceledException("Measurement Canceled");
                }

                var supportedMeasurementParameterTypes = ListSupportedMeasurementParameterTypes(measurementSettings.MeasurementType);
                // The parameter list is always empty, so any parameter makes this true; with no
                // parameters, Any never enumerates it. For example, settings with one parameter of
                // any type fail with ArgumentException after the second wait.
                bool containsParametersNotSupported = measurementSettings.MeasurementParameters.Any(p => !supportedMeasurementParameterTypes.Contains(p.Type));

                MockSimulatorBase.WaitTimeOut(100);
                if (CancelFlag)
                {
                    throw new OperationCanceledException("Measurement Canceled");
                }

                if (containsParametersNotSupported)
                {
                    throw new System.ArgumentException(
                        "Measurement settings contain parameters which are not in the list of supported types.",
                        nameof(measurementSettings));
                }

                MockSimulatorBase.WaitTimeOut(100);
                if (CancelFlag)
                {
                    throw new OperationCanceledException("Measurement Canceled");
                }

                // For AngleAndDistanceOnTarget with no target set, NoTargetConfiguredException is
                // thrown.
                var targets = ((SensorBase)mockSensor).GetInterface<ISsiTargets>(InterfaceTypeTotalStation.Target);

                if (measurementSettings.MeasurementType == MeasurementType.AngleAndDistanceOnTarget)
                {
                    if (targets.GetTarget() == null)
                    {
                        throw new NoTargetConfiguredException("The desired measurement type requires a target.");
                    }
                }

                MockSimulatorBase.WaitTimeOut(100);
                if (CancelFlag)
                {
                    throw new OperationCanceledException("Measurement Canceled");
                }

                var observations = mockSensor.Simulator.Measure(measurementSettings);

                // Checked again so that a cancel arriving while the simulator measures discards
                // its observations.
                if (CancelFlag)
                {
                    throw new OperationCanceledException("Measurement Canceled");
                }
                return observations;
            }
            finally
            {
                // Runs on success, cancel and every thrown exception, so Canceling or Measuring
                // never outlasts the call.
                MeasurementState = MeasurementState.Ready;
            }
        }

        public override void CancelMeasure()
        {
            mockSensor.ThrowSensorErrors(true);
            // Cancel only acts while a measurement is in progress; otherwise it does nothing.
            if (MeasurementState == MeasurementState.Measuring)
            {
                MeasurementState = MeasurementState.Canceling;
                CancelFlag = true;
            }
        }
    }

}
