/*
 * Read-only lists of what a GNSS receiver supports: satellite, link and correction formats, rates,
 * motion states, disconnect modes and log session types as strings, and radio channels as
 * RadioChannel objects.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using System.Collections.Generic;

namespace Brimeto.Ems.Bsi.Sensors
{
    /// <summary>
    /// IGnssInstrumentCapability
    /// </summary>
    [Code(Developers.Jianlin)]
    public interface IGnssInstrumentCapability
    {
        IReadOnlyList<String> SupportSatelliteType { get; }

        IReadOnlyList<String> SupportLinkType { get; }

        IReadOnlyList<String> SupportVRSCorrectionDataFormat { get; }

        IReadOnlyList<String> SupportRadioCorrectionDataFormat { get; }

        /// <summary>
        /// This is the only list typed as objects rather than strings.
        /// </summary>
        IReadOnlyList<RadioChannel> SupportRadioChannelList { get; }

        IReadOnlyList<String> SupportPositionRate { get; }

        IReadOnlyList<String> SupportPositionMotionState { get; }

        /// <summary>
        /// Disconnect in IGnssInstrumentController also takes its mode as a string, defaulting to
        /// "KeepRunning".
        /// </summary>
        IReadOnlyList<String> SupportDisconnectMode { get; }

        IReadOnlyList<String> SupportSurveyLogSessionType { get; }
    }
}
