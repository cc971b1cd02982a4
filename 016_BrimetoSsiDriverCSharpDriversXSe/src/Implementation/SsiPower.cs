/*
 * Tracks the instrument's power source from the battery level it reports, and raises a change
 * event when that source changes. Asking for power sources pulls a fresh level from the instrument
 * and passes it to FireTSBatteryEvent. That method updates the shared internal-battery and
 * external-power objects and CurrentPowerSource. A reading of exactly 100 is treated as external
 * power.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Power;
using Brimeto.Ssi.Interfaces.Power;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    /// <summary>
    /// SSI Power for XSeries
    /// </summary>
    internal sealed class SsiPower : SsiPowerBase
    {
        private readonly XSeriesSensorImpl _sensor;
        private readonly InternalBattery _internalBattery;
        private readonly ExternalPower _externalPower;
        /// <summary>
        /// -1 means no level has been seen yet, so the first real reading counts as a change and
        /// raises the event.
        /// </summary>
        private int _lastBatteryLevel = -1;

        public SsiPower(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
            _internalBattery = new InternalBattery("Internal", 0, BatteryChargingState.None, BatteryState.Unknown);
            _externalPower = new ExternalPower("External", ExternalPowerState.Unknown);
            CurrentPowerSource = _internalBattery;
        }

        private void UpdatePowerFromInstrument()
        {
            try
            {
                FireTSBatteryEvent(_sensor.Instrument.GetBatteryLevel());
            }
            catch (System.Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(),ex,"Failed to update power source.");
            }
        }

        /// <summary>
        /// Returns PowerSource if exists, otherwise returns null.
        /// </summary>
        /// <typeparam name="TPowerSource">Type of the power source (IExternalPower or IInternalBattery).</typeparam>
        /// <returns>PowerSource if exists, otherwise null.</returns>
        public override IEnumerable<TPowerSource> GetPowerSources<TPowerSource>()
        {
            // This is an iterator, so the instrument is queried only when the caller starts
            // enumerating, not when the method is called. Any other type argument yields nothing.
            UpdatePowerFromInstrument();
            if (typeof(TPowerSource) == typeof(IInternalBattery)) yield return (TPowerSource)(_internalBattery as IPowerSource);
            if (typeof(TPowerSource) == typeof(IExternalPower)) yield return (TPowerSource)(_externalPower as IPowerSource);
        }

       
        

        internal void FireTSBatteryEvent(int batteryLevel)
        {
            // Repeated identical readings raise no event, but the stored level is still refreshed
            // at the end.
            if (_lastBatteryLevel != batteryLevel)
            {
                if (batteryLevel != 100)
                {
                    _internalBattery.Level = batteryLevel;
                    _internalBattery.State = MapLevelToBatteryState(batteryLevel);
                    _externalPower.State = ExternalPowerState.Unknown;
                    CurrentPowerSource = _internalBattery;
                }
                else
                {
                    // At exactly 100 the battery object's Level and State keep their previous
                    // values, and only the external source is marked online and made current.
                    _externalPower.State = ExternalPowerState.Online;
                    CurrentPowerSource = _externalPower;
                }

                OnCurrentPowerSourceChanged(_sensor, new Interfaces.Power.PowerSourceEventArgs(CurrentPowerSource));
            }

            _lastBatteryLevel = batteryLevel;
        }

        private static BatteryState MapLevelToBatteryState(int level)
        {
            // For example, 0 or below gives Unknown, 5 gives Critical, 25 gives Low, and 30 or
            // above gives High.
            if (level <= 0)
                return BatteryState.Unknown;
            if (level < 10)
                return BatteryState.Critical;
            if (level < 30)
                return BatteryState.Low;
            return BatteryState.High;
        }
    }
}
