using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Bsi.Sensors
{
    /// <summary>
    /// Events pushed by the receiver. Handlers can run on a background thread, so marshal to the
    /// main thread before touching UI.
    /// </summary>
    [Code(Developers.Jianlin)]
    public interface IGnssInstrumentMonitor : IDisposable
    {
        /// <summary>
        /// This event will raise when device battery status changes.
        /// </summary>
        event Action<PowerStatus> OnPowerStatusChanged;

        /// <summary>
        /// This event will raise when device state changes.
        /// <seealso cref="InstrumentStatus"/>
        /// </summary>
        event Action<InstrumentStatus> OnInstrumentStatusChanged;

        /// <summary>
        /// This event will raise when device sends satellite status. The invoke cycle is 1HZ.
        /// <seealso cref="SatelliteDetails"/>
        /// </summary>
        event Action<IReadOnlyList<SatelliteDetails>> OnSatellitesUpdate;

        /// <summary>
        /// This event will raise when device sends CmrServiceState packet.
        /// <seealso cref="ReferenceStation"/>
        /// </summary>
        event Action<ReferenceStation> OnReferenceStationUpdate;

        /// <summary>
        /// This event will raise when it receives reference parameters packet. 
        /// <seealso cref="DatumRtcmParameters"/>
        /// </summary>
        event Action<DatumRtcmParameters> OnDatumRtcmParametersUpdate;

        /// <summary>
        /// This event will raise when it receives GRID parameters.  
        /// <seealso cref="DatumRtcmGridResiduals"/>
        /// </summary>
        event Action<DatumRtcmGridResiduals> OnDatumRtcmGridResidualsUpdate;

        event Action<GnssSurveyState> OnSurveyStateChanged;

        event Action<StaticLogInfo> OnLogInfoUpdate;

        /// <summary>
        /// Carries download progress for DownloadReceiverFile.
        /// </summary>
        event Action<int> OnDownloadFileProgress;

        event Action<RtxInitializationState> OnRtxInitializationStateChanged;

    }
}
