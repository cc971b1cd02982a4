// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.StatusLight:
// the status light feature base and a light's configuration. Written from the callers in this
// repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.StatusLight;

namespace Brimeto.Ssi.DriverCommon.Interfaces.StatusLight
{
    public abstract class SsiStatusLightBase : ISsiStatusLight
    {
        private static readonly InterfaceType<ISsiStatusLight> StatusLightInterfaceType = new InterfaceType<ISsiStatusLight>("StatusLight");

        public InterfaceType InterfaceType
        {
            get { return StatusLightInterfaceType; }
        }

        public bool IsSupported(StatusLightType type)
        {
            return ListSupportedStatusLightTypes().Contains(type);
        }

        public abstract IEnumerable<StatusLightType> ListSupportedStatusLightTypes();

        public abstract IStatusLightConfiguration CreateStatusLightConfiguration(StatusLightType type);

        public abstract IEnumerable<IStatusLightConfiguration> GetStatusLightConfiguration();

        public abstract void SetStatusLightConfiguration(IEnumerable<IStatusLightConfiguration> statusLightConfiguration);

        public IAsyncResult BeginGetStatusLightConfiguration(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(GetStatusLightConfiguration, callback, state);
        }

        public IEnumerable<IStatusLightConfiguration> EndGetStatusLightConfiguration(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<IEnumerable<IStatusLightConfiguration>>(asyncResult);
        }

        public IAsyncResult BeginSetStatusLightConfiguration(IEnumerable<IStatusLightConfiguration> statusLightConfiguration, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(SetStatusLightConfiguration, statusLightConfiguration, callback, state);
        }

        public void EndSetStatusLightConfiguration(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
    }

    public class StatusLightConfiguration : IStatusLightConfiguration
    {
        public StatusLightConfiguration(StatusLightType lightType, int brightness, StatusLightState lightState, IEnumerable<StatusLightState> supportedLightStates)
        {
            LightType = lightType;
            Brightness = brightness;
            LightState = lightState;
            SupportedLightStates = supportedLightStates.ToList();
        }

        public StatusLightType LightType { get; private set; }

        public int Brightness { get; set; }

        public StatusLightState LightState { get; set; }

        public IEnumerable<StatusLightState> SupportedLightStates { get; private set; }
    }
}
