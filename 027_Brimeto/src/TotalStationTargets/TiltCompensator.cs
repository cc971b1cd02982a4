/*
 * Wraps the instrument's tilt compensator proxy so it can be switched on and off and queried, but
 * only while the owning sensor is connected. The constructor and every member check the sensor's
 * ConnectionState first and throw NotConnectedException otherwise, so no call reaches the proxy
 * after a disconnect. EnableCompensator and DisableCompensator share one lock, so each connection
 * check and its setEnabled call run as a pair without the other switching call slipping in
 * between.
 */
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon.Interfaces.Tilt;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.Tilt;

namespace TotalStationTargets
{
  internal class TiltCompensator : Brimeto.Ssi.DriverCommon.Interfaces.Tilt.SsiTiltCompensatorBase
  {
    /// <summary>
    /// base sensor
    /// </summary>
    private readonly InterfaceProvidingSensor sensor;
    /// <summary>
    /// The tilt wrapper
    /// </summary>
    private readonly Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISsiTiltCompensatorProxy compensatorProxy;
    /// <summary>
    /// Guards the check-then-set sequence in EnableCompensator and DisableCompensator; the
    /// IsCompensatorEnabled getter does not take it.
    /// </summary>
    private readonly object syncRoot = new object();

    public TiltCompensator(InterfaceProvidingSensor proxySensor, Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy interfaceProxy)
    {
      this.sensor = proxySensor;
      // The connection is checked before the compensator proxy is fetched, so a disconnected
      // sensor makes construction fail and no proxy is obtained.
      if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
        throw new Brimeto.Ssi.NotConnectedException();
      this.compensatorProxy = Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISsiTiltCompensatorProxy.getSsiTiltCompensator(interfaceProxy);
    }

    /// <summary>
    /// Gets if the compensator is enabled or disabled
    /// </summary>
    public override bool IsCompensatorEnabled
    {
      get
      {
        if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
          throw new Brimeto.Ssi.NotConnectedException();
        return this.compensatorProxy.getEnabled();
      }
    }

    /// <summary>
    /// Enables the compensator
    /// </summary>
    public override void EnableCompensator()
    {
      lock (this.syncRoot)
      {
        if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
          throw new Brimeto.Ssi.NotConnectedException();
        this.compensatorProxy.setEnabled(true);
      }
    }

    /// <summary>
    /// Disables the compensator
    /// </summary>
    public override void DisableCompensator()
    {
      lock (this.syncRoot)
      {
        if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
          throw new Brimeto.Ssi.NotConnectedException();
        this.compensatorProxy.setEnabled(false);
      }
    }
  }
}
