/*
 * Advanced laser pointer target holding a power mode, a flashing mode and a flash count, all
 * settable without validation. The two modes come from the constructor; FlashCount is not passed
 * in and starts at 0.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultLaserPointerAdvancedTarget : DefaultTargetBase, ILaserPointerAdvancedTarget
    {
        private LaserPointerAdvancedPowerMode _power;
        private LaserPointerAdvancedFlashingMode _flashing;
        private int _flashCount;

        public DefaultLaserPointerAdvancedTarget(LaserPointerAdvancedPowerMode power, LaserPointerAdvancedFlashingMode flashing)
            : base(TargetType.LaserPointerAdvanced)
        {
            LaserPowerMode = power;
            LaserFlashingMode = flashing;
        }

        public LaserPointerAdvancedPowerMode LaserPowerMode
        {
            get { return _power; }
            set { _power = value; }
        }

        public LaserPointerAdvancedFlashingMode LaserFlashingMode
        {
            get { return _flashing; }
            set { _flashing = value; }
        }

        /// <summary>
        /// The setter accepts any int, including zero or negative values.
        /// </summary>
        public int FlashCount
        {
            get { return _flashCount; }
            set { _flashCount = value; }
        }
    }
}
