/*
 * Holds one knob-speed setting for target aiming. Type always reports KnobSpeed, while KnobSpeed
 * is set by the constructor and stays writable afterwards, with no check on the value.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation.TargetAiming;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.TargetAiming
{
    public class TargetAimingParameterKnobSpeed : ITargetAimingParameterKnobSpeed
    {
        public TargetAimingParameterKnobSpeed(KnobSpeedMode knobSpeedMode)
        {
            KnobSpeed = knobSpeedMode;
        }

        private KnobSpeedMode _knobSpeedMode;
        public KnobSpeedMode KnobSpeed
        {
            get { return _knobSpeedMode; }
            set { _knobSpeedMode = value; }
        }

        public TargetAimingParameterType Type
        {
            get { return TargetAimingParameterType.KnobSpeed; }
        }
    }
}
