/*
 * Declares the eight license-service calls that ITMMServiceStub dispatches on the service side and
 * its Proxy forwards over Binder. Extending IInterface adds AsBinder, which lets callers reach the
 * underlying binder.
 */
using Android.OS;

namespace Brimeto.TMM
{
    public interface ITMMService : IInterface
    {
        string GetDeviceIdentifier();
        LicenseGroupParcelable GetLicenseGroup(string appId, string tid);
        string GetEncryptedLicense(string appId, string tid);
        string GetLastModified(string appId, string tid);
        LicenseFeatureInfoParcelable GetLicenseFeature(string appId, string tid, string licenseInfoSource, string featureName);
        string GetUserName(string appId, string tid);
        bool DownloadLicense(string appId, string tid);
        bool IsAppKnown(string appId, string tid, string packageName, string fingerprint);
    }
}
