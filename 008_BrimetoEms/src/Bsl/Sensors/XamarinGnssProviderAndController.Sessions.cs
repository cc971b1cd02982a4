using System.Collections.Generic;
using System.Linq;

using Brimeto.Ssi.Core;

namespace Brimeto.Ems.Bsl.Sensors
{
    /// <summary>
    /// A logging session stored on the receiver, by the id DeleteSession matches names against.
    /// </summary>
    internal class SessionConfig
    {
        public string SessionId { get; set; }
    }

    /// <summary>The kind of receiver model, by the features it offers.</summary>
    internal enum SupportModel
    {
        None,
        // A receiver that keeps logging sessions of its own.
        GNSS
    }

    /// <summary>
    /// The sessions stored on the receiver, which .6's GetSessionList hands out.
    /// </summary>
    partial class XamarinGnssProviderAndController
    {
        private SupportModel IsSupportModel =>
            sensor != null && sensor.GetInterface<ISsiLocalLogging>() != null ? SupportModel.GNSS : SupportModel.None;

        private IList<SessionConfig> InternalGetSessionList()
        {
            return sensor.GetInterface<ISsiLocalLogging>().StoredSessionsInfo
                .Select(session => new SessionConfig { SessionId = session.uniqueSessionId })
                .ToList();
        }
    }
}
