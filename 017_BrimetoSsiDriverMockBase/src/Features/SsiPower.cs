/*
 * Simulates a power supply of two internal batteries and a charger, driven by the sensor
 * simulator's instrument timer. Each tick drains the current battery by one level; battery A at 0
 * hands over to battery B, and B at 0 switches to the charger, marks both batteries charging and
 * lists the charger as a source. On the charger both batteries gain one level per tick until A
 * reaches 100, when A becomes current again and the charger is unlisted. Every tick raises the
 * source-changed event with the sensor as sender.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces.Power;
using Brimeto.Ssi.Interfaces.Power;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
    public class SsiPower : SsiPowerBase
    {
        #region Construction

        public SsiPower(MockSensorBase sensor)
        {
            _battery1 = new SimulatedBattery("Internal A");
            _battery2 = new SimulatedBattery("Internal B");

            _charger = new ExternalPower("Charger", ExternalPowerState.Loaded);
            _sensor = sensor;

            // From construction on, every simulator timer tick drives the handler below.
            _sensor.Simulator.InstrumentTimerTicks += SimulatorInstrumentTimerTicks;
            
            // Battery A is current first, at the level 100 set by SimulatedBattery.
            CurrentPowerSource = _battery1;
        }

        #endregion

        #region SsiPowerBase implementations

        public override IEnumerable<TPowerSource> GetPowerSources<TPowerSource>()
        {
            if (typeof (TPowerSource) == typeof (IInternalBattery))
                yield return (TPowerSource) (object) _battery1;

            if (typeof (TPowerSource) == typeof (IInternalBattery))
                yield return (TPowerSource) (object) _battery2;

            if (typeof (TPowerSource) == typeof (IExternalPower))
            {
                // The charger is listed only between battery B running empty and battery A
                // reaching 100 again.
                if (_chargerConnected) yield return (TPowerSource) (object) _charger;
            }
        }

        #endregion

        #region Private implementation

        private void SimulatorInstrumentTimerTicks(object sender, EventArgs e)
        {
            var externalPowerSource = CurrentPowerSource as ExternalPower;

            if (externalPowerSource != null)
            {
                _battery1.Level++;
                _battery2.Level++;

                // Only battery A is checked: both were drained to 0 before the charger was chosen,
                // so they rise together.
                if (_battery1.Level != 100)
                {
                    OnCurrentPowerSourceChanged(_sensor, new PowerSourceEventArgs(CurrentPowerSource));
                }
                else
                {
                    _battery1.ChargingState = BatteryChargingState.DoneChargingReadyForOperation;
                    _battery2.ChargingState = BatteryChargingState.DoneChargingReadyForOperation;
                    CurrentPowerSource = _battery1;
                    _chargerConnected = false;
                    OnCurrentPowerSourceChanged(_sensor, new PowerSourceEventArgs(CurrentPowerSource));
                }
            }

            // Also reached on the tick that returned to battery A, so A at once drops from 100 to
            // 99 and the event fires a second time that tick.
            var internalPowerSource = CurrentPowerSource as InternalBattery;

            if (internalPowerSource == null) return;

            if (internalPowerSource.Level != 0)
            {
                internalPowerSource.Level--;
                OnCurrentPowerSourceChanged(_sensor, new PowerSourceEventArgs(CurrentPowerSource));
            }
            else if (internalPowerSource == _battery1)
            {
                CurrentPowerSource = _battery2;
                OnCurrentPowerSourceChanged(_sensor, new PowerSourceEventArgs(CurrentPowerSource));
            }
            else
            {
                CurrentPowerSource = _charger;
                _battery1.ChargingState = BatteryChargingState.Charging;
                _battery2.ChargingState = BatteryChargingState.Charging;
                _chargerConnected = true;
                OnCurrentPowerSourceChanged(_sensor, new PowerSourceEventArgs(CurrentPowerSource));
            }
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Starts at level 100 and maps level to state: level 4 gives Critical, 5 to 19 give Low,
        /// and 20 and above give Normal.
        /// </summary>
        private class SimulatedBattery : InternalBattery
        {
            public SimulatedBattery(string name)
                : base(name, 100, BatteryChargingState.DoneChargingReadyForOperation, BatteryState.Normal)
            {
            }

            protected override BatteryState GetStateInternal()
            {
                if (Level < 5) return BatteryState.Critical;
                if (Level < 20) return BatteryState.Low;
                return BatteryState.Normal;
            }
        }

        #endregion

        #region Fields

        private readonly InternalBattery _battery1;
        private readonly InternalBattery _battery2;
        private readonly ExternalPower _charger;
        private readonly MockSensorBase _sensor;

        /// <summary>
        /// Set while the charger is the current source and cleared when battery A is made current
        /// again.
        /// </summary>
        private bool _chargerConnected;

        #endregion
    }
}
