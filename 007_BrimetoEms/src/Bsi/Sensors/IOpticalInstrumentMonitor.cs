namespace Brimeto.Ems.Bsi.Sensors
{
    using System;
    using Cross;
    using Definition;

    /// <summary>
    /// Events raised by an optical instrument. Handlers run with the payload types declared here;
    /// most payloads are untyped objects.
    /// </summary>
    [Cross.Code(Developers.Jianlin)]
    public interface IOpticalInstrumentMonitor : IDisposable
    {
        /// <summary>
        /// The OnPowerStatusChanged event.
        /// </summary>
        event Action<PowerStatus> OnPowerStatusChanged;

        /// <summary>
        /// The OnTargetChanged event.
        /// </summary>
        event Action<object> OnTargetChanged;

        /// <summary>
        /// The OnInstrumentStatusChanged event.
        /// </summary>
        event Action<InstrumentStatus> OnInstrumentStatusChanged;

        /// <summary>
        /// The OnIdleAnglesChanged event.
        /// </summary>
        event Action<object> OnIdleAnglesChanged;

        /// <summary>
        /// The OnStreamingStateChanged event.
        /// </summary>
        event Action<object> OnStreamingStateChanged; // IdleAnglesStreamingState event external

        /// <summary>
        /// The OnTileChanged event.
        /// </summary>
        event Action<object> OnTileChanged;

        /// <summary>
        /// The OnTileStateChanged event.
        /// </summary>
        event Action<object> OnTileStateChanged;

        /// <summary>
        /// The OnNewTrackingObservations event. Receive a IMovingTarget instance
        /// </summary>
        event Action<object> OnNewTrackingObservations;
    }
}
