/*
 * Internal battery contract: Level, Charging and Status give current readings, and two events push
 * a new level as an int and a charger change as a bool.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using Brimeto.Ems.Definition;
namespace Brimeto.Ems.Bsi.Device
{
    [Code(Developers.Peter)]
    internal interface IBattery
    {
        int Level { get; }
        bool Charging { get; }
        BatteryStatus Status { get; }
        event EventHandler<EventArgs<int>> OnLevelChange;
        event EventHandler<EventArgs<bool>> OnChargerStatusChanged;
    }

}
