using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace TotalStationTargets
{
  #line default
  /// <summary>
  /// Provides functionality to control the track light of a total station.
  /// </summary>
  internal class TrackLightBridge : SsiTrackLightBase
  {
    /// <summary>
    /// This reference is kept so that every call can recheck the connection state. The native proxy
    /// does not do that check itself.
    /// </summary>
    private readonly InterfaceProvidingSensor _proxySensor;
    private readonly ISsiTrackLightProxy _trackLightProxy;
    #line default
    /// <summary>
    /// Creates an instance of this class.
    /// </summary>
    /// <param name="proxySensor">TS proxy object.</param>
    /// <param name="interfaceProxy">The native TS proxy object providing this service.</param>
    public TrackLightBridge(InterfaceProvidingSensor proxySensor, ISsiInterfaceProxy interfaceProxy)
    {
      _proxySensor = proxySensor;
      // The connection is checked before the native track light is fetched, so no bridge is built
      // over a closed connection.
      if (_proxySensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.Open)
      {
        throw new NotConnectedException();
      }
      this._trackLightProxy = ISsiTrackLightProxy.getSsiTrackLight(interfaceProxy);
    }
    #line default
    /// <summary>
    /// Lists all track light states the total station supports.
    /// </summary>
    /// <returns>IEnumerable of TrackLightState all states the track light supports.</returns>
    /// <exception cref="NotConnectedException">The device is not connected.</exception>
    public override IEnumerable<TrackLightState> ListSupportedTrackLightStates()
    {
      // The connection is rechecked on each call because it may have closed after construction.
      if (_proxySensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.Open)
      {
        throw new NotConnectedException();
      }
      // This query is deferred. The native list is read, and each entry mapped, only when the
      // caller enumerates, not at the connection check above. A native state with no mapping then
      // fails during enumeration.
      return from supportedTrackLight in this._trackLightProxy.listSupportedTrackLightStates()
      select TrackLightStateTable.Map.MapValueToKey(supportedTrackLight);
    }
    #line default
    /// <summary>
    /// Gets the current track light state.
    /// </summary>
    /// <returns>TrackLightState the active track light state.</returns>
    /// <exception cref="NotConnectedException">The device is not connected.</exception>
    /// <exception cref="UnknownValueException">The driver returns an unknown state or driver not provides a mapping.</exception>
    public override TrackLightState GetTrackLightState()
    {
      if (_proxySensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.Open)
      {
        throw new NotConnectedException();
      }
      return TrackLightStateTable.Map.MapValueToKey(this._trackLightProxy.getTrackLightState());
    }
    #line default
    /// <summary>
    /// Sets a track light value
    /// </summary>
    /// <param name="state">TrackLightState specifies the state that shall be switched on.</param>
    /// <exception cref="NotConnectedException">The device is not connected.</exception>
    /// <exception cref="ArgumentException">The given track light state is not supported.</exception>
    /// <exception cref="UnknownValueException">The driver returns an unknown state or driver not provides a mapping.</exception>
    public override void SetTrackLightState(TrackLightState state)
    {
      if (_proxySensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.Open)
      {
        throw new NotConnectedException();
      }
      // Unmapped framework states fail here, before the device is queried.
      TrackLightStateProxy proxyState = TrackLightStateTable.Map.MapKeyToValue(state);
      // This maps the state a second time, giving the same value as proxyState. The device is
      // asked before setting, so unsupported states raise ArgumentException instead of reaching
      // the driver.
      if (!this._trackLightProxy.isTrackLightStateSupported(TrackLightStateTable.Map.MapKeyToValue(state)))
      {
        throw new System.ArgumentException("Given tracklight state is not supported", "state");
      }
      this._trackLightProxy.setTrackLightState(proxyState);
    }
    #region Internal Classes
    /// <summary>Maps between framework and Driver Proxy enums for TrackLightState.</summary>
    private class TrackLightStateTable : MappingTable<TrackLightStateTable, TrackLightState, TrackLightStateProxy>
    {
      /// <summary>Adds the key value pair to the Dictionaries.</summary>
      protected override void Fill()
      {
        // Only On and Off are mapped. Any other value passed in either direction fails the lookup.
        Add(TrackLightState.On, TrackLightStateProxy.TLS_On);
        Add(TrackLightState.Off, TrackLightStateProxy.TLS_Off);
      }
    }
    #endregion
  }
}
