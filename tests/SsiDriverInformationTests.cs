using System;
using System.Linq;
using System.Reflection;
using Brimeto.Ssi;
using Xunit;

namespace Tests
{
    public class SsiDriverInformationTests
    {
        // Reads each proxy driver's description the way the SDK's driver manager finds it: the one
        // type in the driver assembly that implements IDriverInformation, created and read.
        static IDriverInformation ReadDriverInformation(string assemblyName)
        {
            // Abstract types are excluded so the single match can be instantiated.
            var types = Assembly.Load(assemblyName).GetTypes()
                .Where(t => typeof(IDriverInformation).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            Assert.Single(types);
            // nonPublic: true lets the type be created even when its constructor is not public.
            return (IDriverInformation)Activator.CreateInstance(types[0], nonPublic: true);
        }

        [Fact]
        public void EachProxyDriverDescribesItselfUnderItsOwnId()
        {
            var drivers = new[] { "Focus30Driver", "PosProxyDriver", "BrimetoM3Proxy", "ProxyDriver", "SSeriesProxyDriver" }
                .Select(ReadDriverInformation).ToArray();

            var focus30 = drivers[0];
            Assert.Equal(new Guid("129F642D-0A53-410B-9208-502B0483C99A"), focus30.UniqueId);
            Assert.Equal("Brimeto Focus 30 Proxy Driver", focus30.DisplayName);
            Assert.Equal("GarviRoFOCUS30", focus30.LicenseName);

            // Distinct counts equal to the array length mean no two drivers share an id or a
            // licence name.
            Assert.Equal(drivers.Length, drivers.Select(d => d.UniqueId).Distinct().Count());
            Assert.Equal(drivers.Length, drivers.Select(d => d.LicenseName).Distinct().Count());
            Assert.All(drivers, d => Assert.Equal("2020.1.116.21137", d.Version));
            Assert.All(drivers, d => Assert.StartsWith("Copyright (c) 2020", d.Copyright));
        }
    }
}
