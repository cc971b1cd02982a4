/*
 * Collects what a GNSS instrument supports as lists of names, plus RadioChannel objects for radio
 * channels. Code in the same assembly fills the internal lists. Consumers read them through
 * IReadOnlyList properties that return those same list instances, not copies.
 */
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Bsi.Platform;

namespace Brimeto.Ems.Definition
{
  /// <summary>
  /// GNSS Instrument capabilities provided to Survey Process through ManagedComponent
  /// </summary>
  [Code(Developers.Jianlin)]
  public class GnssInstrumentCapability
  {
    /// <summary>
    /// Creating every list here means each property returns an empty list, not null, for a
    /// capability nothing has filled yet. This holds unless internal code reassigns a field.
    /// </summary>
    public GnssInstrumentCapability()
    {
      supportedSatelliteTypes = new List<string>();
      supportedLinkTypes = new List<string>();
      supportedCorrectionDataSource = new List<string>();
      supportedRadioRoverDataFormats = new List<string>();
      supportedRadioBaseDataFormats = new List<string>();
      supportedNtripRoverDataFormats = new List<string>();
      supportedDirectIPRoverDataFormats = new List<string>();
      supportedDirectIPBaseDataFormats = new List<string>();
      supportedBluetoothRoverDataFormats = new List<string>();
      supportedBluetoothBaseDataFormats = new List<string>();
      supportedRadioChannels = new List<RadioChannel>();
      supportedPositionRates = new List<string>();
      supportedPositionMotions = new List<string>();
      supportSurveyLogSessionType = new List<string>();
    }

    /// <summary>
    /// Internal, so code in this assembly can add entries. The property below exposes this same
    /// instance.
    /// </summary>
    internal List<string> supportedSatelliteTypes;

    /// <summary>
    /// Supported satellite types
    /// </summary>
    public IReadOnlyList<string> SupportedSatelliteTypes
    {
      get
      {
        // No copy is made. A caller that holds the returned list sees entries added to it later.
        return supportedSatelliteTypes;
      }
    }

    internal List<string> supportedLinkTypes;

    /// <summary>
    /// Supported link types
    /// </summary>
    public IReadOnlyList<string> SupportedLinkTypes
    {
      get
      {
        return supportedLinkTypes;
      }
    }

    /// <summary>
    /// Despite the singular name, this holds every supported correction data source.
    /// </summary>
    internal List<string> supportedCorrectionDataSource;

    /// <summary>
    /// Supported correction data source types
    /// </summary>
    public IReadOnlyList<string> SupportedCorrectionDataSource
    {
      get
      {
        return supportedCorrectionDataSource;
      }
    }

    /// <summary>
    /// The property's summary speaks of correction data types, but it returns this radio rover
    /// format list.
    /// </summary>
    internal List<string> supportedRadioRoverDataFormats;

    /// <summary>
    /// Supported correction data types
    /// </summary>
    public IReadOnlyList<string> SupportedRadioRoverDataFormats
    {
      get
      {
        return supportedRadioRoverDataFormats;
      }
    }

    internal List<string> supportedRadioBaseDataFormats;

    /// <summary>
    /// Supported base data types
    /// </summary>
    public IReadOnlyList<string> SupportedRadioBaseDataFormats
    {
      get
      {
        return supportedRadioBaseDataFormats;
      }
    }

    /// <summary>
    /// The direct IP, NTRIP and Bluetooth lists split formats by link and by rover or base role.
    /// The radio lists do the same.
    /// </summary>
    internal List<string> supportedDirectIPRoverDataFormats;

    /// <summary>
    /// Supported direct IP rover data format types.
    /// </summary>
    public IReadOnlyList<string> SupportedDirectIPRoverDataFormats
    {
      get
      {
        return supportedDirectIPRoverDataFormats;
      }
    }

    internal List<string> supportedNtripRoverDataFormats;

    /// <summary>
    /// Supported NTRIP rover data format types.
    /// </summary>
    public IReadOnlyList<string> SupportedNtripRoverDataFormats
    {
      get
      {
        return supportedNtripRoverDataFormats;
      }
    }

    internal List<string> supportedDirectIPBaseDataFormats;

    /// <summary>
    /// Supported direct IP base data format types.
    /// </summary>
    public IReadOnlyList<string> SupportedDirectIPBaseDataFormats
    {
      get
      {
        return supportedDirectIPBaseDataFormats;
      }
    }

    internal List<string> supportedBluetoothRoverDataFormats;

    /// <summary>
    /// Supported Bluetooth rover data format types.
    /// </summary>
    public IReadOnlyList<string> SupportedBluetoothRoverDataFormats
    {
      get
      {
        return supportedBluetoothRoverDataFormats;
      }
    }

    internal List<string> supportedBluetoothBaseDataFormats;

    /// <summary>
    /// Supported Bluetooth base data format types.
    /// </summary>
    public IReadOnlyList<string> SupportedBluetoothBaseDataFormats
    {
      get
      {
        return supportedBluetoothBaseDataFormats;
      }
    }

    /// <summary>
    /// Stores RadioChannel objects. Every other list in this class holds strings.
    /// </summary>
    internal List<RadioChannel> supportedRadioChannels;

    /// <summary>
    /// Supported radio channels
    /// </summary>
    public IReadOnlyList<RadioChannel> SupportedRadioChannels
    {
      get
      {
        return supportedRadioChannels;
      }
    }

    internal List<string> supportedPositionRates;

    public IReadOnlyList<string> SupportedPositionRates
    {
      get
      {
        return supportedPositionRates;
      }
    }

    /// <summary>
    /// Exposed under a different name, SupportedPositionMotionStates.
    /// </summary>
    internal List<string> supportedPositionMotions;

    public IReadOnlyList<string> SupportedPositionMotionStates
    {
      get
      {
        return supportedPositionMotions;
      }
    }

    /// <summary>
    /// Read through SupportSurveyLogSessionType. Both names use "Support", not "Supported".
    /// </summary>
    internal List<string> supportSurveyLogSessionType;

    public IReadOnlyList<string> SupportSurveyLogSessionType
    {
      get
      {
        return supportSurveyLogSessionType;
      }
    }
  }
}
