using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverManagement;
using Xunit;

namespace Tests
{
    public class DriverLoadTests
    {
        // The Android internal GPS driver, loaded as the app loads drivers: registered with the SDK's
        // driver manager without licensing, then asked for a sensor that is connected with the
        // application context. The sensor fetches the location service on the main loop, so the test
        // runs the loop while the connection is made.
        [Fact]
        public void AndroidGpsSensorRefusesToConnectWhileTheGpsProviderIsOff()
        {
            var drivers = new List<IDriver>();
            var driverManager = new DriverManager(LicensingMode.None, IsvDetails.Developer, Application.Context);
            driverManager.RegisterDriverAssembly(typeof(Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android.Driver).Assembly);
            driverManager.NewDriver += (sender, args) => drivers.Add(args.Driver);
            var sensor = (Brimeto.Ssi.DriverCommon.SensorBase)Assert.Single(drivers).CreateSensor();

            Assert.Equal(new[] { ConnectionType.Other }, sensor.ListSupportedConnectionTypes());
            var parameter = (IConnectionParameterAndroidServiceSettings)sensor.CreateConnectionParameter(ConnectionParameterType.AndroidServiceSettings);
            parameter.Context = Application.Context;
            var settings = new ConnectionSettings(ConnectionType.Other, new IConnectionParameter[] { parameter });

            // The stand-in phone has its GPS provider switched off: the connection fails and the
            // sensor is left not connected, so it may be connected again.
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var connecting = Task.Run(() => sensor.Connect(settings));
                Assert.True(AndroidHost.RunUntil(() => connecting.IsCompleted, 10000));
                Assert.Throws<OperationNotSupportedException>(() => connecting.GetAwaiter().GetResult());
                Assert.Equal(ConnectionState.NotConnected, sensor.ConnectionState);
            }
            Assert.Empty(sensor.ListSupportedInterfaceTypes());
        }
    }
}
