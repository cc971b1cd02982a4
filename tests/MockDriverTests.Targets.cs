using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Xunit;

namespace Tests
{
    public partial class MockDriverTests
    {
        /// <summary>
        /// The optical screens' laser switch: a reflectorless target with the pointer on is set,
        /// and the instrument's current target then reads as that target with the pointer on.
        /// </summary>
        [Fact]
        public void MockTotalStationKeepsTheTargetAndLaserPointerThatWereSet()
        {
            using (var sensor = ConnectMockSensor(TotalStationDriver, "BrimetoMockTS"))
            {
                var targets = sensor.GetInterface<ISsiTargets>();
                var target = targets.CreateTarget(TargetType.DirectReflex);
                ((IDirectReflexTarget)target).UseLaserPointer = true;
                targets.SetTarget(target);

                var current = targets.GetTarget();
                Assert.Equal(target.TargetType, current.TargetType);
                Assert.True(((IDirectReflexTarget)current).UseLaserPointer);
            }
        }
    }
}
