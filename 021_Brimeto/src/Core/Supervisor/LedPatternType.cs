/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum LedPatternType : uint
    {
        None = 0,
        /// <summary>
        /// The state patterns echo StateId names with other numbers: StateRun is 5 here but Run is
        /// 6 in StateId, so neither enum can be cast to the other.
        /// </summary>
        StateOff = 1,
        StateBoot = 2,
        StateConfigure = 3,
        StatePowerSave = 4,
        StateRun = 5,
        StateService = 6,
        StateUpdate = 7,
        StateIdle = 8,
        /// <summary>
        /// Radio (50s), action (100s) and battery (150s) patterns sit in separate number blocks.
        /// </summary>
        RadioCirronetBlink = 50,
        RadioWifiBlink = 51,
        ActionChangeRadio = 100,
        ActionShuttingDown = 101,
        ModeBatteryWarning = 150,
        ModeBatteryCritical = 151
    }
}
