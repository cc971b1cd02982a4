using System;

namespace Brimeto.Ssi.Driver.XNPCommon
{
    internal abstract partial class SensorBase<TSallnicusInstrument, TCapabilityId>
    {
        /// <summary>
        /// Lets the sensor take up the restarted link again; a sensor that cannot is disconnected,
        /// and an error on the way is reported as a sensor error.
        /// </summary>
        private void HandleLinkReestablished()
        {
            try
            {
                if (!OnLinkReestablished())
                    ConnectionState = Ssi.Connection.ConnectionState.Disconnected;
            }
            catch (SsiException ssiException)
            {
                FireSensorError(ssiException);
            }
            catch (Exception e)
            {
                FireSensorError(new SsiException("Error while taking up the restarted link.", 0, e));
            }
        }
    }
}
