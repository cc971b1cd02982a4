/*
 * Tracks three power sources for an instrument (a primary internal battery, a backup internal
 * battery and an external supply) and keeps CurrentPowerSource pointing at one of them. The
 * constructor subscribes to the instrument's BatteryUpdated event. Each update copies levels and
 * parsed flags into the source objects, then chooses a source by overwriting CurrentPowerSource in
 * the order backup, primary, external, so the last match wins. Every update then raises the change
 * event with the sensor as sender. Clean detaches the handler from the instrument.
 */
using System.Collections.Generic;
using Brimeto.Core.Battery;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Power;
using Brimeto.Ssi.Interfaces.Power;

namespace Brimeto.Ssi.Driver.XNPCommon.Implementation
{
    internal sealed class SsiPower : SsiPowerBase, ICleanable
    {
        private readonly InternalBattery _internalPrimary;
        private readonly InternalBattery _internalBackup;
        private readonly ExternalPower _externalPrimary;
        private readonly SallnicusInstrument _sallnicus;
        private readonly SensorBase _sensor;

        public SsiPower(SallnicusInstrument instrument, SensorBase sensor)
        {
            _sallnicus = instrument;

            _internalPrimary = new InternalBattery("Internal", 0, BatteryChargingState.ChargeStateUnknown, BatteryState.Unknown);
            // The primary battery stays the reported source until the first update replaces it.
            CurrentPowerSource = _internalPrimary;

            _sensor = sensor;

            _sallnicus.BatteryUpdated += battery_PowerStatusUpdated;

            _internalBackup = new InternalBattery("Backup", 0, BatteryChargingState.ChargeStateUnknown, BatteryState.Unknown);
            _externalPrimary = new ExternalPower("External", ExternalPowerState.Unknown);
        }

        private void battery_PowerStatusUpdated(object sender, BatteryStatusUpdateEventArgs e)
        {
            BatteryStatus status = e.Status;

            if (Flag.NoBattery != status.BackupBatteryFlag)
            { // there is a backup battery
                _internalBackup.Level = status.BackupBatteryLifePercent;
                _internalBackup.State = ParseBatteryState(status.BackupBatteryFlag);
                _internalBackup.ChargingState = ParseBatteryChargingState(status.BackupBatteryFlag);
                // If the backup voltage is zero or below, the backup's values are still updated,
                // but the previous source is kept.
                if ((status.BackupBatteryVoltage > 0.0))
                {
                    // Only use the backup battery if its voltage is not zero. If it is 
                    // zero then we can not trust the backup battery.
                    CurrentPowerSource = _internalBackup;
                }
            }

            if (Flag.NoBattery != status.BatteryFlag)
            {
                _internalPrimary.Level = status.BatteryLifePercent;
                _internalPrimary.State = ParseBatteryState(status.BatteryFlag);
                _internalPrimary.ChargingState = ParseBatteryChargingState(status.BatteryFlag);

                // A negative current or average current counts as the primary battery supplying
                // power, and this overrides a backup chosen above. For example, with backup
                // voltage 3.0 and BatteryCurrent -120, the primary is selected.
                if (status.BatteryCurrent < 0 || status.BatteryAverageCurrent < 0)
                {
                    CurrentPowerSource = _internalPrimary;
                }
            }

            // Any AcLine value other than Offline selects external power. This includes
            // BackupPower, whose state then parses to Unknown.
            if (Brimeto.Core.Battery.Ac.Offline != status.AcLine)
            {
                _externalPrimary.State = ParseExternalPowerState(status.AcLine);
                CurrentPowerSource = _externalPrimary;
            }

            // Raised on every update, even when the selected source has not changed.
            OnCurrentPowerSourceChanged(_sensor, new PowerSourceEventArgs(CurrentPowerSource));
        }

        private static ExternalPowerState ParseExternalPowerState(Ac ac)
        {
            switch (ac)
            {
                case Ac.Online:
                    return ExternalPowerState.Online;
                case Ac.Offline:
                case Ac.BackupPower:
                default:
                    return ExternalPowerState.Unknown;

            }
        }

        /// <summary>
        /// Charging maps to Charging. NoBattery, UnknownBatteryFlag, High, Low and Critical map to
        /// Discharging. Any other flag value gives ChargeStateUnknown.
        /// </summary>
        private static BatteryChargingState ParseBatteryChargingState(Flag flag)
        {
            if (Flag.Charging == flag)
            {                
                return BatteryChargingState.Charging;
            }

            // Made a decision NO Battery means Discharging
            if (Flag.NoBattery == flag || Flag.UnknownBatteryFlag == flag)
            {
                return BatteryChargingState.Discharging;
            }

            if (flag == Flag.High || flag == Flag.Low || flag == Flag.Critical)
            {
                return BatteryChargingState.Discharging;
            }

            return BatteryChargingState.ChargeStateUnknown;
        }

        /// <summary>
        /// High and Charging both give AttachedAndCharging. NoBattery, UnknownBatteryFlag and
        /// unlisted values fall through to Unknown.
        /// </summary>
        private static BatteryState ParseBatteryState(Flag flag)
        {
            switch (flag)
            {
                case Flag.High:
                case Flag.Charging:
                    return BatteryState.AttachedAndCharging;
                case Flag.Low:
                    return BatteryState.Extremely;
                case Flag.Critical:
                    return BatteryState.ExCritical;
                case Flag.NoBattery:
                    break;
                case Flag.UnknownBatteryFlag:
                    break;
            }
            return BatteryState.Unknown;
        }

        public override IEnumerable<TPowerSource> GetPowerSources<TPowerSource>()
        {
            // The match is on the exact interface type, so any other type argument yields an empty
            // sequence. The as cast yields null if a source does not implement the requested type.
            if (typeof(TPowerSource) == typeof(IInternalBattery))
            {
                // Primary is yielded before backup.
                yield return _internalPrimary as TPowerSource;
                yield return _internalBackup as TPowerSource;
            }
            if (typeof(TPowerSource) == typeof(IExternalPower))
            {
                yield return _externalPrimary as TPowerSource;
            }
        }

        public void Clean()
        {
            // After this call, battery updates no longer reach this object, and the sources keep
            // their last values.
            _sallnicus.BatteryUpdated -= battery_PowerStatusUpdated;
        }
    }
}
