using System;
using System.Collections.Generic;
using Android.App;
using Brimeto.Licensing;
using Brimeto.Licensing.V1;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverManagement;
using Xunit;

namespace Tests
{
    public class DriverManagerTests
    {
        // A driver shaped like the repository's drivers: marked [SensorDriver] with its description,
        // created privately with the application's licence. No mock driver assembly builds against
        // the SDK stand-in yet, so this one stands in for them.
        class TestDriverInformation : IDriverInformation
        {
            public Guid UniqueId { get { return new Guid("5A0C2E61-4F0B-4C1B-9E55-0D2A6B7C3E11"); } }
            public string DisplayName { get { return "Test driver"; } }
            public string Version { get { return "1.0"; } }
            public string Copyright { get { return string.Empty; } }
            public string LicenseName { get { return "TestDriverLicence"; } }
        }

        [SensorDriver(typeof(TestDriverInformation))]
        class TestDriver : IDriver
        {
            public static int Created;

            private TestDriver(IApplicationLicense license)
            {
                License = license;
                Created++;
            }

            public IApplicationLicense License { get; private set; }

            public ISensor CreateSensor() { throw new NotSupportedException(); }

            public void RemoveSensor(ISensor sensor) { }
        }

        // As 008's StartDriver does: build the manager, register the driver assembly, then subscribe.
        static DriverManager StartDriver(LicensingMode mode, List<IDriver> drivers, List<LicenseExceptionEventArgs> refusals)
        {
            var driverManager = new DriverManager(mode, IsvDetails.Developer, Application.Context);
            driverManager.RegisterDriverAssembly(typeof(TestDriver).Assembly);
            driverManager.LicenseException += (o, e) => refusals.Add(e);
            driverManager.NewDriver += (object sender, NewDriverEventArgs args) => drivers.Add(args.Driver);
            return driverManager;
        }

        [Fact]
        public void AdminPcLicensingIsRefusedByTheLicenceServiceAndLoadsNoDriver()
        {
            var drivers = new List<IDriver>();
            var refusals = new List<LicenseExceptionEventArgs>();
            int created = TestDriver.Created;

            StartDriver(LicensingMode.AdminPc, drivers, refusals);

            Assert.Empty(drivers);
            Assert.Equal(created, TestDriver.Created);
            var refusal = Assert.Single(refusals);
            Assert.Equal("TestDriverLicence", refusal.DriverInformation.LicenseName);
            Assert.Contains("license service", refusal.Exception.Message);
        }

        [Fact]
        public void WithoutLicensingTheDriverIsCreatedWithALicenceAndHandedToLateSubscribers()
        {
            var drivers = new List<IDriver>();
            var refusals = new List<LicenseExceptionEventArgs>();

            StartDriver(LicensingMode.None, drivers, refusals);

            Assert.Empty(refusals);
            var driver = Assert.IsType<TestDriver>(Assert.Single(drivers));
            Assert.NotNull(driver.License);
        }

        [Fact]
        public void TheLicenceServiceHoldsNoTpsdkLicenceAndGrantsNone()
        {
            // 002's RequestDownloadTpsdkLicense and HasTpSdkLicense ask these in turn.
            ILicensing licensing = LicensingFactory.CreateV1Licensing(Application.Context);

            Assert.NotEqual(Status.Available, licensing.SerialNumber.Status);
            Assert.Throws<LicensingServiceException>(() => licensing.AddProductLicense("user", "password", "part", licensing.SerialNumber.Serial));
            Assert.False(licensing.DownloadLicense());
            Assert.NotEqual(Status.Available, licensing.DefaultLicense.Status);
        }
    }
}
