using System;
using System.Collections.Generic;
using System.IO;
using App.Services.Interface;
using App.Services.Poco;
using Brimeto.Ems;
using Xunit;

namespace Tests
{
    // PlatBase is one static host per process: this collection runs alone, after the others.
    [CollectionDefinition("PlatBase", DisableParallelization = true)]
    public class PlatBaseCollection
    {
    }

    [Collection("PlatBase")]
    public class AppServicesTests
    {
        // Start-up as SplashScreenActivity.InitPlateau does it, with the data folder in a temporary
        // folder: SpecialFolder.Personal is HOME/Documents here, and empty (the working folder)
        // when that folder is missing. Only the services whose files and imports build today are
        // asked for; the others wait on 007's and 008's missing members.
        [Fact]
        public void InitPlateau_ComposesTheServicesOfAppServices()
        {
            var home = Environment.GetEnvironmentVariable("HOME");
            var folder = Path.Combine(Path.GetTempPath(), "appservices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", folder);
            PlatBase.Reset();
            try
            {
                PlatBase.StartWithAssemblies(new[] { "App.Services" });

                var calculation = PlatBase.GetService<ICalculationService>();
                var unit = PlatBase.GetService<IUnitService>();
                Assert.NotNull(calculation);
                Assert.NotNull(unit);

                // The composed service does its work: a pure shift of 10 m north, 5 m east.
                var pairs = new List<Tuple<PointPoco, PointPoco>>
                {
                    Tuple.Create(new PointPoco { North = 100, East = 200 }, new PointPoco { North = 110, East = 205 }),
                    Tuple.Create(new PointPoco { North = 300, East = 200 }, new PointPoco { North = 310, East = 205 }),
                };
                Assert.True(calculation.CalculatePlaneTrans(pairs, out var adjustment, out var param4));
                Assert.NotNull(adjustment);
                Assert.Equal(12.5125, unit.ToDegree("12 30 45"), 9);
            }
            finally
            {
                PlatBase.Reset();
                Environment.SetEnvironmentVariable("HOME", home);
                Directory.Delete(folder, true);
            }
        }
    }
}
