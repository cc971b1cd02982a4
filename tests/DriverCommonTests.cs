using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Vce.Geometry;
using Xunit;

namespace Tests
{
    public class DriverCommonTests
    {
        // The licence the driver manager hands a driver when no licence server is asked.
        class NoLicense : IApplicationLicense
        {
            public bool IsTotalStationAdvancedAllowed()
            {
                return false;
            }
        }

        // Loads the X-Series driver as the SDK's driver manager does: the class marked
        // [SensorDriver] names its description; the driver is built through its non-public
        // constructor with the application's licence and asked for a sensor. No instrument is
        // reached: the sensor is not connected.
        [Fact]
        public void XSeriesDriverLoadsAndItsSensorRefusesFeaturesUntilConnected()
        {
            var assembly = Assembly.Load("Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Android");
            var driverType = assembly.GetTypes().Single(t => t.GetCustomAttribute<SensorDriverAttribute>() != null);
            var information = (IDriverInformation)Activator.CreateInstance(
                driverType.GetCustomAttribute<SensorDriverAttribute>().DriverInformationType, nonPublic: true);
            Assert.Equal(new Guid("CCB8D6D3-841D-43D7-AC07-6E68E6353DEA"), information.UniqueId);

            var driver = (DriverBase)Activator.CreateInstance(driverType, BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new NoLicense() }, null);
            Assert.Equal("BrimetoXSeries", driver.LicenseName);

            using (var sensor = (SensorBase)driver.CreateSensor())
            {
                Assert.Equal(new[] { ConnectionType.UsbTcpConnection, ConnectionType.WifiServerConnection }, sensor.ListSupportedConnectionTypes());
                Assert.Contains(ConnectionParameterType.DiagnosticSettings, sensor.ListSupportedConnectionParameterTypes(ConnectionType.WifiServerConnection));
                Assert.Empty(sensor.ListSupportedInterfaceTypes());
                Assert.Throws<NotConnectedException>(() => sensor.GetInterface<ISsiIdleAngles>());
                Assert.Throws<ArgumentNullException>(() => sensor.Connect(null));
            }
        }

        // The folder a scan goes to is one folder name: characters not allowed in names are
        // listed in the error, too long a name is refused, and a refused name keeps the old one.
        [Fact]
        public void XSeriesScanFolderNameIsCheckedBeforeItIsKept()
        {
            var type = Assembly.Load("Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Android")
                .GetType("Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation.ManagementInternalStorage", true);
            var storage = (IManagementInternalStorage)Activator.CreateInstance(type, nonPublic: true);

            storage.InstrumentFileFolder = "Site 4";
            var invalid = Assert.ThrowsAny<ArgumentException>(() => storage.InstrumentFileFolder = "a:b?c/d");
            Assert.Equal("InvalidCharacterException", invalid.GetType().Name);
            Assert.EndsWith(": :, ?, /, ", invalid.Message);
            Assert.ThrowsAny<ArgumentException>(() => storage.InstrumentFileFolder = new string('x', 256));
            Assert.Equal("Site 4", storage.InstrumentFileFolder);
            storage.InstrumentFileFolder = new string('x', 255);
        }

        class Scanner : SsiScannerBase
        {
            public Scanner() : base(null) { }
            public void Set(ScanState state) { ScanningState = state; }
            public void Complete() { FireScanComplete(); }
            public override void StartScan(IScanParameter scanParameter) { }
            public override void StopScan() { }
            public override void SuspendScan() { }
            public override void ResumeScan() { }
            public override IScanParameter CreateScanParameter() { return null; }
        }

        // Progress while starting means data flows (Streaming); a scan ends as Stopped only when
        // it was being stopped, else Idle; data arriving after the end is dropped.
        [Fact]
        public void ScannerStateFollowsProgressAndEndsByHowTheScanStopped()
        {
            var scanner = new Scanner();
            var states = new List<ScanState>();
            int progress = 0, data = 0;
            scanner.ScanStateChanged += (s, e) => states.Add(scanner.ScanningState);
            scanner.ScanProgress += (s, e) => progress++;
            scanner.ScanData += (s, e) => data++;

            scanner.Set(ScanState.Starting);
            scanner.FireScanStatusUpdateEvent(null, 0.0);
            scanner.FireScanStatusUpdateEvent(new ScanEstimate(TimeSpan.FromSeconds(90), 1000), 0.125);
            scanner.Set(ScanState.Stopping);
            scanner.Complete();
            scanner.Set(ScanState.Running);
            scanner.Complete();
            scanner.FireScanDataEvent(new Brimeto.Ssi.Interfaces.Utilities.Point.I3DPoint[0], Brimeto.Ssi.Interfaces.Scanner.Points.PointFormatType.Xyz009);

            Assert.Equal(new[] { ScanState.Starting, ScanState.Streaming, ScanState.Stopping, ScanState.Stopped, ScanState.Running, ScanState.Idle }, states);
            Assert.Equal(2, progress);
            Assert.Equal(0, data);
        }

        // The camera model maps object angles to image angles through the lens (f-theta
        // projection, radial distortion, decentering); EntranceAngle inverts ExitAngle.
        [Fact]
        public void LensEntranceAngleInvertsExitAngle()
        {
            var lens = new OpticLens(OpticLens.LensType.FTheta, new[] { 0.0, 0.0, 0.0, 0.05, 0.0, -0.01 },
                new BiVector3D(1e-4, -2e-4, 0.0), 1.0);
            var objectAngle = new BiVector3D(0.1, 0.05, 0.0);

            var imageAngle = lens.ExitAngle(objectAngle);
            var back = lens.EntranceAngle(imageAngle);

            Assert.NotEqual(objectAngle.X, imageAngle.X, 6);
            Assert.Equal(objectAngle.X, back.X, 7);
            Assert.Equal(objectAngle.Y, back.Y, 7);
            var ideal = new OpticLens(OpticLens.LensType.FTheta, new double[4], BiVector3D.Zero, 1.0).ExitAngle(objectAngle);
            Assert.Equal(Math.Atan(objectAngle.Magnitude), ideal.Magnitude, 12);
        }
    }
}
