/*
 * Exposes the device's target-ID scan through the public scanning base class. The constructor
 * resolves the scanning proxy without checking the connection. Each ScanTargetId call instead
 * checks that the sensor is connected, throws NotConnectedException if it is not, and otherwise
 * returns the integer the proxy reports.
 */
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;

namespace TotalStationTargets
{
    internal class TargetIdScanner : SsiTargetIdScanningBase
    {
        private readonly ProxySensor _proxySensor;
        private readonly ISsiTargetIdScanningProxy _targetIdScanning;

        public TargetIdScanner(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            _proxySensor = proxySensor;
            _targetIdScanning = ISsiTargetIdScanningProxy.getTargetIdScanning(interfaceProxy);
        }

        public override int ScanTargetId()
        {
            // Check
            if (_proxySensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }
            return _targetIdScanning.scanTargetId();
        }
    }
}
