// Stand-in: the SDK's licence-record interfaces that the TMM licence service's Parcelables
// (006_TMM) carry between processes. Interfaces only; no licence is made or granted here.
using System.Collections.Generic;

namespace Brimeto.Ssi
{
    /// <summary>A licence group as the licence service reports it.</summary>
    public interface ILicenseGroup
    {
        IList<ILicenseV2Message> Messages { get; }

        string Issued { get; }

        string Expires { get; }

        string AppID { get; }

        string UserID { get; }

        bool HasExpired { get; }

        int DaysUntilExpired { get; }

        int DaysSinceLastFetched { get; }

        IList<ILicenseInfo> GetLicenses();
    }

    /// <summary>One licence of a group.</summary>
    public interface ILicenseInfo
    {
        string Source { get; }

        bool HasExpired { get; }

        string UTCExpiryDateTime { get; }

        ILicenseFeatureInfo GetLicenseFeature(string name);
    }

    /// <summary>One feature of a licence: a name and its data as JSON text.</summary>
    public interface ILicenseFeatureInfo
    {
        string Name { get; }

        string Data { get; }

        string GetDataField(string fieldName);

        IList<IDictionary<string, string>> GetDataItems();
    }

    /// <summary>A status message of a licence group.</summary>
    public interface ILicenseV2Message
    {
        string Id { get; }

        string Source { get; }

        int Status { get; }

        string Detail { get; }

        string Error { get; }
    }
}
