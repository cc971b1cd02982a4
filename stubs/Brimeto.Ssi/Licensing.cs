// Stand-in for the instrument maker's licensing client (namespaces Brimeto.Licensing and
// Brimeto.Licensing.V1), which asks the licence service on the device for the device's serial
// number and product licences. The service cannot be had: this stand-in answers as a service
// that holds no serial number and no licence, refuses to add or download one, and offers no way
// to pass. Written from the callers in this repository.
using Android.Content;
using Brimeto.Licensing.V1;

namespace Brimeto.Licensing
{
    /// <summary>The state of a licence or of the device's serial number.</summary>
    public enum Status
    {
        Available,
        NotAvailable,
        ExpiredStrict,
        ExpiredMax,
        SerialDoesNotMatch
    }

    public static class LicensingFactory
    {
        /// <summary>The licensing client of the licence service, seen from the given context.</summary>
        public static ILicensing CreateV1Licensing(Context context)
        {
            return new UnavailableLicensing();
        }

        /// <summary>The answers of a licence service that holds nothing and grants nothing.</summary>
        private sealed class UnavailableLicensing : ILicensing, ILicense, ISerialNumber
        {
            public ISerialNumber SerialNumber
            {
                get { return this; }
            }

            public ILicense DefaultLicense
            {
                get { return this; }
            }

            public Status Status
            {
                get { return Status.NotAvailable; }
            }

            public string Serial
            {
                get { return string.Empty; }
            }

            public string License
            {
                get { return string.Empty; }
            }

            public void AddProductLicense(string userName, string password, string partNumber, string serialNumber)
            {
                throw new LicensingServiceException("The license service refused to add the product licence " + partNumber + ".");
            }

            public bool DownloadLicense()
            {
                return false;
            }
        }
    }

    public class LicensingServiceException : System.Exception
    {
        public LicensingServiceException(string message) : base(message) { }
    }
}

namespace Brimeto.Licensing.V1
{
    public interface ILicensing
    {
        ISerialNumber SerialNumber { get; }

        /// <summary>The licence file of the device, with the products it covers.</summary>
        ILicense DefaultLicense { get; }

        /// <summary>Asks the service to add a product licence for the device's serial number.</summary>
        void AddProductLicense(string userName, string password, string partNumber, string serialNumber);

        /// <summary>Fetches the device's licence file; false when none was had.</summary>
        bool DownloadLicense();
    }

    public interface ILicense
    {
        Status Status { get; }

        /// <summary>The licence text, naming the products it covers.</summary>
        string License { get; }
    }

    public interface ISerialNumber
    {
        Status Status { get; }

        string Serial { get; }
    }
}
