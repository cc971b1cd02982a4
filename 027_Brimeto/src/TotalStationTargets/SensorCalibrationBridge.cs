/*
 * Turns calibration containers reported by the proxy interface into total-station calibration
 * objects, and maps proxy calibration type codes to total-station calibration types. Both
 * overrides switch on the same seven proxy types, and anything else falls through to
 * SsiCalibration, which was given the same sensor and interface proxy. Each container is first
 * downcast with the static get accessor of the matching proxy interface, then wrapped together
 * with the stored sensor. Adding a total-station calibration type means adding a case to both
 * switches.
 */
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace TotalStationTargets
{
    internal class SensorCalibrationBridge : SsiCalibration
    {
        /// <summary>
        /// Passed to every wrapper that MapCalibration builds.
        /// </summary>
        private readonly ProxySensor _proxySensor;

        public SensorCalibrationBridge(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
            : base(proxySensor, interfaceProxy)
        {
            _proxySensor = proxySensor;
        }

        /// <summary>
        /// The downcast accessor must match the case label, since each wrapper is constructed from
        /// its own proxy interface type.
        /// </summary>
        protected override CalibrationContainer MapCalibration(ICalibrationContainerProxy calibrationContainerProxy)
        {
            switch (calibrationContainerProxy.getType())
            {
                // The automatic autolock calibration gets AutolockAutomaticCalibrationAdapter, not
                // AutolockCalibrationAdapter; the two autolock types must not share an adapter.
                case CalibrationTypeProxy.CT_AutolockAutomaticCalibration:
                    return new AutolockAutomaticCalibrationAdapter(_proxySensor,
                        IAutolockAutomaticCalibrationProxy.getAutolockAutomaticCalibration(calibrationContainerProxy));
                case CalibrationTypeProxy.CT_AutolockCalibration:
                    return new AutolockCalibrationAdapter(_proxySensor,
                        IAutolockCalibrationProxy.getAutolockCalibration(calibrationContainerProxy));
                case CalibrationTypeProxy.CT_CollimationErrorCalibration:
                    return new CollimationErrorCalibrationBridge(_proxySensor,
                        ICollimationErrorCalibrationProxy.getCollimationErrorCalibration(calibrationContainerProxy));
                case CalibrationTypeProxy.CT_TrunnionAxisErrorCalibration:
                    return new TrunnionAxisErrorCalibrationBridge(_proxySensor,
                        ITrunnionAxisErrorCalibrationProxy.getTrunnionAxisErrorCalibration(calibrationContainerProxy));
                // The combined collimation-and-trunnion type gets CollimationCalibration, not
                // either of the single-error bridges above.
                case CalibrationTypeProxy.CT_CollimationAndTrunnionAxisErrorCalibration:
                    return new CollimationCalibration(_proxySensor,
                        ICollimationAndTrunnionAxisErrorCalibrationProxy.getCollimationAndTrunnionAxisErrorCalibration(
                            calibrationContainerProxy));
                case CalibrationTypeProxy.CT_TiltCompensatorCalibration:
                    return new CompensatorCalibrationBridge(_proxySensor,
                        ITiltCompensatorCalibrationProxy.getTiltCompensatorCalibration(calibrationContainerProxy));
                // The green high power laser type gets its own bridge, built from the container
                // through the matching accessor.
                case CalibrationTypeProxy.CT_GreenHighPowerLaserCalibration:
                    return new GreenHighPowerLaserCalibrationBridge(_proxySensor,
                        IGreenHighPowerLaserCalibrationProxy.getGreenHighPowerLaserCalibration(
                            calibrationContainerProxy));

                // Containers of any type not listed here are left to the base mapping unchanged.
                default:
                    return base.MapCalibration(calibrationContainerProxy);
            }
        }

        /// <summary>
        /// Maps the same seven types as MapCalibration. For example, CT_TiltCompensatorCalibration
        /// yields CalibrationTypeTotalStation.Compensator, so the target names cannot be derived
        /// from the proxy names.
        /// </summary>
        protected override CalibrationType MapCalibrationType(CalibrationTypeProxy calibrationTypeProxy)
        {
            switch (calibrationTypeProxy)
            {
                case CalibrationTypeProxy.CT_AutolockAutomaticCalibration:
                    return CalibrationTypeTotalStation.AutolockAutomatic;
                case CalibrationTypeProxy.CT_AutolockCalibration:
                    return CalibrationTypeTotalStation.Autolock;
                case CalibrationTypeProxy.CT_CollimationErrorCalibration:
                    return CalibrationTypeTotalStation.CollimationError;
                case CalibrationTypeProxy.CT_TrunnionAxisErrorCalibration:
                    return CalibrationTypeTotalStation.TrunnionAxisError;
                case CalibrationTypeProxy.CT_CollimationAndTrunnionAxisErrorCalibration:
                    return CalibrationTypeTotalStation.CollimationAndTrunnionAxisError;
                case CalibrationTypeProxy.CT_TiltCompensatorCalibration:
                    return CalibrationTypeTotalStation.Compensator;
                case CalibrationTypeProxy.CT_GreenHighPowerLaserCalibration:
                    return CalibrationTypeTotalStation.GreenHighPowerLaser;

                // Proxy types outside the seven total-station ones are resolved by the base class.
                default:
                    return base.MapCalibrationType(calibrationTypeProxy);
            }
        }
    }
}
