using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverManagement;
using Brimeto.Ssi.Interfaces.Power;
using Brimeto.Ssi.Interfaces.SensorProperties;
using Brimeto.Ssi.Interfaces.Tilt;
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
            // Settings without the application context are refused, and the sensor is left not
            // connected, so the connections below are still made.
            Assert.Throws<ArgumentException>(() => sensor.Connect(new ConnectionSettings(ConnectionType.Other, new IConnectionParameter[] { parameter })));
            Assert.Equal(ConnectionState.NotConnected, sensor.ConnectionState);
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

        // Connected from the main thread, the sensor cannot have the location service fetched on
        // the loop while it waits, so the connection times out; the lookup that runs on the loop
        // afterwards still finishes without an error.
        [Fact]
        public void AndroidGpsSensorConnectedFromTheMainThreadTimesOutAndLeavesTheLoopRunning()
        {
            IDriver driver = null;
            var driverManager = new DriverManager(LicensingMode.None, IsvDetails.Developer, Application.Context);
            driverManager.NewDriver += (sender, args) => driver = args.Driver;
            driverManager.RegisterDriverAssembly(typeof(Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android.Driver).Assembly);
            var sensor = (Brimeto.Ssi.DriverCommon.SensorBase)driver.CreateSensor();
            var parameter = (IConnectionParameterAndroidServiceSettings)sensor.CreateConnectionParameter(ConnectionParameterType.AndroidServiceSettings);
            parameter.Context = Application.Context;

            Assert.Throws<OperationTimeoutException>(() => sensor.Connect(new ConnectionSettings(ConnectionType.Other, new IConnectionParameter[] { parameter })));
            Assert.Equal(ConnectionState.NotConnected, sensor.ConnectionState);
            AndroidHost.RunPending();
        }

        // The X-Series total station driver, loaded through the driver manager as the app loads
        // drivers. Its sensor speaks to the instrument's web service over USB or Wi-Fi: here a
        // loopback server plays the instrument with its status and hardware resources only.
        // Nothing answers the first connect, which fails and leaves the sensor closed; the second
        // finds the instrument and offers the features it reports (a battery, no levelling).
        [Fact]
        public void XSeriesSensorConnectsToTheInstrumentsWebService()
        {
            var drivers = new List<IDriver>();
            var driverManager = new DriverManager(LicensingMode.None, IsvDetails.Developer, Application.Context);
            driverManager.NewDriver += (sender, args) => drivers.Add(args.Driver);
            driverManager.RegisterDriverAssembly(typeof(Brimeto.Ssi.Driver.CSharpDrivers.XSeries.XSeriesDriver).Assembly);
            var sensor = Assert.Single(drivers).CreateSensor();

            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var parameter = (IConnectionParameterIPSettings)sensor.CreateConnectionParameter(ConnectionParameterType.UsbIPSettings);
            parameter.Host = "127.0.0.1";
            parameter.Port = ((IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            var settings = new ConnectionSettings(ConnectionType.UsbTcpConnection, new IConnectionParameter[] { parameter });
            Assert.Throws<ConnectionException>(() => sensor.Connect(settings));
            Assert.Equal(ConnectionState.Close, ((Brimeto.Ssi.DriverCommon.SensorBase)sensor).ConnectionState);

            using var instrument = new HttpListener();
            instrument.Prefixes.Add("http://127.0.0.1:" + parameter.Port + "/api/v1/");
            instrument.Start();
            Task.Run(() =>
            {
                while (instrument.IsListening)
                {
                    var context = instrument.GetContext();
                    string body = context.Request.Url.AbsolutePath switch
                    {
                        "/api/v1/status" => "{\"batteryLevel\":80,\"currentTaskID\":-1}",
                        "/api/v1/hardware" => "{\"packageVersion\":\"v2.1\",\"instrumentName\":\"X7\",\"instrumentSerialNumber\":\"7001\"}",
                        _ => null
                    };
                    context.Response.StatusCode = body == null ? 404 : 200;
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body ?? ""));
                    context.Response.Close();
                }
            });

            sensor.Connect(settings);
            var properties = sensor.GetInterface<ISsiSensorProperties>();
            Assert.Equal("7001", properties.GetProperty<ISensorSerialNumberProperty>(SensorPropertyType.SerialNumber).Value);
            Assert.Equal("2.1", properties.GetProperty<ISensorFirmwareProperty>(SensorPropertyType.Firmware).Value);
            Assert.NotNull(sensor.GetInterface<ISsiPower>());
            Assert.Null(sensor.GetInterface<ISsiTilt>());
            sensor.Disconnect();
            Assert.Throws<NotConnectedException>(() => sensor.GetInterface<ISsiPower>());
        }
    }
}
