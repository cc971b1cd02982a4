/*
 * Connects the mock scanner driver without licensing and checks that, lacking the advanced total
 * station licence, it offers power but no scanning among its four interfaces.
 */
using System.Linq;
using Brimeto.Ssi.Interfaces.Power;
using Brimeto.Ssi.Interfaces.Scanner;
using Xunit;

namespace Tests
{
    public partial class MockDriverTests
    {
        [Fact]
        public void MockScannerOffersNoScanningWithoutTheAdvancedTotalStationLicence()
        {
            using (var sensor = ConnectMockSensor("MockScanner", "BrimetoMockScanner"))
            {
                Assert.Null(sensor.GetInterface<ISsiScanner>());
                Assert.NotNull(sensor.GetInterface<ISsiPower>());
                Assert.Equal(4, sensor.ListSupportedInterfaceTypes().Count());
                sensor.Disconnect();
            }
        }
    }
}
