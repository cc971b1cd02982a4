// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Power: the
// power feature base and the power sources a driver reports. Written from the callers in this
// repository.
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Power;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Power
{
    public abstract class SsiPowerBase : ISsiPower
    {
        public event EventHandler<PowerSourceEventArgs> CurrentPowerSourceChanged;

        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Power; }
        }

        public IPowerSource CurrentPowerSource { get; protected set; }

        public abstract IEnumerable<TPowerSource> GetPowerSources<TPowerSource>() where TPowerSource : class, IPowerSource;

        protected void OnCurrentPowerSourceChanged(object sender, PowerSourceEventArgs e)
        {
            CurrentPowerSourceChanged?.Invoke(sender, e);
        }
    }

    /// <summary>A battery inside the instrument; its state follows from the level unless a driver says otherwise.</summary>
    public class InternalBattery : IInternalBattery
    {
        private BatteryState state;

        public InternalBattery(string name, int level, BatteryChargingState chargingState, BatteryState state)
        {
            Name = name;
            Level = level;
            ChargingState = chargingState;
            this.state = state;
        }

        public string Name { get; private set; }

        public int Level { get; set; }

        public BatteryChargingState ChargingState { get; set; }

        public BatteryState State
        {
            get { return GetStateInternal(); }
            set { state = value; }
        }

        protected virtual BatteryState GetStateInternal()
        {
            return state;
        }
    }

    public class ExternalPower : IExternalPower
    {
        public ExternalPower(string name, ExternalPowerState state)
        {
            Name = name;
            State = state;
        }

        public string Name { get; private set; }

        public ExternalPowerState State { get; set; }
    }
}
