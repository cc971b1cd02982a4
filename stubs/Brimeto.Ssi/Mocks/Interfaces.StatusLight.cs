// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.StatusLight: the
// instrument's status lights and their configurations. Written from the callers in this repository.
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.StatusLight
{
    public enum StatusLightType
    {
        MeasurementStateStatus,
        ConnectionStatus,
        RedLaser,
        Laser,
        Red,
        Green,
        Blue,
        White
    }

    public enum StatusLightState
    {
        None,
        Off,
        On,
        Blinking,
        Red,
        Green,
        Blue
    }

    /// <summary>One status light: its kind, brightness in percent and state.</summary>
    public interface IStatusLightConfiguration
    {
        StatusLightType LightType { get; }

        int Brightness { get; set; }

        StatusLightState LightState { get; set; }

        IEnumerable<StatusLightState> SupportedLightStates { get; }
    }

    public interface ISsiStatusLight : ISsiInterface
    {
        IEnumerable<StatusLightType> ListSupportedStatusLightTypes();

        IStatusLightConfiguration CreateStatusLightConfiguration(StatusLightType type);

        IEnumerable<IStatusLightConfiguration> GetStatusLightConfiguration();
        IAsyncResult BeginGetStatusLightConfiguration(AsyncCallback callback, object state);
        IEnumerable<IStatusLightConfiguration> EndGetStatusLightConfiguration(IAsyncResult asyncResult);

        void SetStatusLightConfiguration(IEnumerable<IStatusLightConfiguration> statusLightConfiguration);
        IAsyncResult BeginSetStatusLightConfiguration(IEnumerable<IStatusLightConfiguration> statusLightConfiguration, AsyncCallback callback, object state);
        void EndSetStatusLightConfiguration(IAsyncResult asyncResult);
    }
}
