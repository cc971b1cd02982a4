/*
 * Adapts a proxy-based status light interface to SsiStatusLightBase by translating light types,
 * states and configurations between managed types and their proxy counterparts through two mapping
 * tables. The constructor and most public methods require the sensor to report Connected and throw
 * NotConnectedException otherwise. Reads map proxy configurations into StatusLightConfiguration
 * objects. Writes build fresh proxy configurations and send them in one vector.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.StatusLight;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.StatusLight;
using Connection = Brimeto.Ssi.Connection;

namespace TotalStationTargets
{
	internal class StatusLightAdapter : SsiStatusLightBase
	{
		/// <summary>
		/// Its ConnectionState gates the constructor and the connection-checked operations.
		/// </summary>
		private readonly ProxySensor _proxySensor;

		/// <summary>
		/// Obtained once in the constructor and used for every light operation afterwards.
		/// </summary>
		private readonly ISsiStatusLightProxy _statusLight;

		public StatusLightAdapter(InterfaceProvidingSensor proxySensor, ISsiInterfaceProxy interfaceProxy)
		{
			_proxySensor = proxySensor;
			// The check comes before getSsiStatusLight, so an unconnected sensor fails
			// construction without the proxy being fetched.
			if (_proxySensor.ConnectionState != Connection.ConnectionState.Connected)
			{
				throw new Brimeto.Ssi.NotConnectedException();
			}
			_statusLight = ISsiStatusLightProxy.getSsiStatusLight(interfaceProxy);
		}

		/// <summary>
		/// Reads the supported-states vector index by index, mapping each entry, then adds the
		/// mapped light type, brightness and current state; a vector of size 2 yields a two-element
		/// list in vector order.
		/// </summary>
		private IStatusLightConfiguration MapInstanceToSharpStatusLightConfiguration(IStatusLightConfigurationProxy proxy)
		{
			StatusLightStateVector statusLightStateVector = proxy.listSupportedStatusLightStates();
			List<StatusLightState> list = new List<StatusLightState>();
			int i = 0;
			while (true)
			{
				if (i < statusLightStateVector.size())
				{
					list.Add(StatusLightStateMap.Map.MapValueToKey(statusLightStateVector.getitem(i)));
					i++;
					continue;
				}
				return new StatusLightConfiguration(StatusLightTypeMap.Map.MapValueToKey(proxy.getLightType()), proxy.getBrightness(), StatusLightStateMap.Map.MapValueToKey(proxy.getLightState()), list);
			}
		}

		/// <summary>
		/// Only light type, light state and brightness are written to the new proxy; the
		/// configuration's supported-states list is not transferred.
		/// </summary>
		private IStatusLightConfigurationProxy MapSharpToStatusLightConfigurationProxy(IStatusLightConfiguration config, ISsiStatusLightProxy interfaceProxy)
		{
			IStatusLightConfigurationProxy statusLightConfigurationProxy = interfaceProxy.createStatusLightConfiguration(StatusLightTypeMap.Map.MapKeyToValue(config.LightType));
			statusLightConfigurationProxy.setLightState(StatusLightStateMap.Map.MapKeyToValue(config.LightState));
			statusLightConfigurationProxy.setBrightness(config.Brightness);
			return statusLightConfigurationProxy;
		}

		public override IStatusLightConfiguration CreateStatusLightConfiguration(StatusLightType type)
		{
			if (_proxySensor.ConnectionState != Connection.ConnectionState.Connected)
			{
				throw new Brimeto.Ssi.NotConnectedException();
			}
			// The fresh proxy is mapped back immediately, so the caller gets its defaults,
			// including supported states.
			IStatusLightConfigurationProxy proxy = _statusLight.createStatusLightConfiguration(StatusLightTypeMap.Map.MapKeyToValue(type));
			return MapInstanceToSharpStatusLightConfiguration(proxy);
		}

		public override IEnumerable<IStatusLightConfiguration> GetStatusLightConfiguration()
		{
			// The proxy call runs now, but Select is lazy, so each configuration is mapped only
			// when the result is enumerated.
			return _statusLight.getStatusLightConfiguration().Select(MapInstanceToSharpStatusLightConfiguration);
		}

		public override IEnumerable<StatusLightType> ListSupportedStatusLightTypes()
		{
			if (_proxySensor.ConnectionState != Connection.ConnectionState.Connected)
			{
				throw new Brimeto.Ssi.NotConnectedException();
			}
			return _statusLight.listSupportedStatusLightTypes().Select((StatusLightTypeProxy supportedStatusLightType) => StatusLightTypeMap.Map.MapValueToKey(supportedStatusLightType));
		}

		public override void SetStatusLightConfiguration(IEnumerable<IStatusLightConfiguration> statusLightConfiguration)
		{
			if (_proxySensor.ConnectionState != Connection.ConnectionState.Connected)
			{
				throw new Brimeto.Ssi.NotConnectedException();
			}
			// Select is lazy, so each proxy configuration is created through _statusLight during
			// the foreach below, before the whole vector is sent in a single call.
			IEnumerable<IStatusLightConfigurationProxy> source = statusLightConfiguration.Select((IStatusLightConfiguration configuration) => MapSharpToStatusLightConfigurationProxy(configuration, _statusLight));
			StatusLightConfigurationVector statusLightConfigurationVector = new StatusLightConfigurationVector();
			foreach (IStatusLightConfigurationProxy item in source)
			{
				statusLightConfigurationVector.Add(item);
			}
			_statusLight.setStatusLightConfiguration(statusLightConfigurationVector);
		}

		/// <summary>
		/// Fill registers four type pairs, which MapKeyToValue and MapValueToKey translate in
		/// either direction.
		/// </summary>
		private class StatusLightTypeMap : MappingTable<StatusLightTypeMap, StatusLightType, StatusLightTypeProxy>
		{
			protected override void Fill()
			{
				Add(StatusLightType.Green, StatusLightTypeProxy.GreenLED);
				Add(StatusLightType.Red, StatusLightTypeProxy.RedLED);
				Add(StatusLightType.Blue, StatusLightTypeProxy.BlueLED);
				Add(StatusLightType.White, StatusLightTypeProxy.WhiteLED);
			}
		}

		private class StatusLightStateMap : MappingTable<StatusLightStateMap, StatusLightState, StatusLightStateProxy>
		{
		}
	}
}
