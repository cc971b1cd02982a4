/*
 * Green high power laser target holding a mode and a distance, both freely settable, plus a state
 * that only SetState can change.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultGreenHighPowerLaserTarget : DefaultTargetBase, IGreenHighPowerLaserTarget
    {
        private GreenHighPowerLaserMode _laserMode;
        private double _distance;
        /// <summary>
        /// Starts at the enum's default value, since the constructor does not assign it.
        /// </summary>
        private GreenHighPowerLaserState _state;

        public DefaultGreenHighPowerLaserTarget(GreenHighPowerLaserMode mode, double distance) : base(TargetType.GreenHighPowerLaser)
        {
            LaserMode = mode;
            Distance = distance;
        }

        /// <summary>
        /// The only public way to change State, whose setter is private.
        /// </summary>
        public void SetState(GreenHighPowerLaserState state)
        {
            State = state;
        }

        public GreenHighPowerLaserMode LaserMode
        {
            get { return _laserMode; }
            set { _laserMode = value; }
        }

        public double Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public GreenHighPowerLaserState State
        {
            get { return _state; }
            private set { _state = value; }
        }
    }
}
