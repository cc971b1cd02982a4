/*
 * Service-info provider for the camera sensor that adds nothing to SsiServiceInfoBase beyond
 * keeping the sensor passed to its constructor.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.ServiceInfo;
using Brimeto.Ssi.Interfaces.ServiceInfo;

namespace CameraDriver
{
    internal class SensorServiceInfos : SsiServiceInfoBase
    {
        public SensorServiceInfos(CameraSensor sensor)
        {
            _sensor = sensor;
        }

        private readonly CameraSensor _sensor;
    }
}
