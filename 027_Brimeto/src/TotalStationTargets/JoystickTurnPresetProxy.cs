/*
 * Presents a driver-side joystick turn proxy as a JoystickTurnPresetDirection. It keeps a local
 * copy of speed and preset in the base class and writes each change made through the overridden
 * setters on to the proxy. The constructor takes the maximum speed from the proxy, stores the
 * proxy, then pulls its current values. The nested map converts between the public DirectionPreset
 * values and the proxy's preset values in both directions.
 */
namespace TotalStationTargets
{
    using Brimeto.Ssi.DriverCommon;
    using Brimeto.Ssi.DriverCommon.Interfaces.Joystick;
    using Brimeto.Ssi.DriverProxy.Common.Bridge;
    using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
    using Brimeto.Ssi.Interfaces.Joystick;

    internal class JoystickTurnPresetProxy : JoystickTurnPresetDirection, IProxyObjectHolder<IJoystickTurnProxy>
    {
        private IJoystickTurnProxy proxyObject;

        public JoystickTurnPresetProxy(IJoystickTurnProxy proxyObject)
            : base(IJoystickTurnProxy.getJoystickTurnPresetDirection(proxyObject).getMaximumSpeed())
        {
            // Must be set before UpdateFromProxy, which reads every value through ProxyObject.
            this.ProxyObject = proxyObject;
            this.UpdateFromProxy();
        }

        public void UpdateFromProxy()
        {
            // Assigning through base skips the overriding setters, so a refresh does not send the
            // same values back to the proxy.
            base.Speed = IJoystickTurnProxy.getJoystickTurnPresetDirection(this.ProxyObject).getSpeed();
            base.Preset = MappingTable<DirectionPresetMap, DirectionPreset, DirectionPresetProxy>.Map.MapValueToKey(IJoystickTurnProxy.getJoystickTurnPresetDirection(this.ProxyObject).getDirectionPreset());
        }

        public override DirectionPreset Preset
        {
            get
            {
                return base.Preset;
            }
            set
            {
                base.Preset = value;
                IJoystickTurnProxy.getJoystickTurnPresetDirection(this.ProxyObject).setDirectionPreset(MappingTable<DirectionPresetMap, DirectionPreset, DirectionPresetProxy>.Map.MapKeyToValue(value));
            }
        }

        public override double Speed
        {
            get
            {
                return base.Speed;
            }
            set
            {
                base.Speed = value;
                IJoystickTurnProxy.getJoystickTurnPresetDirection(this.ProxyObject).setSpeed(value);
            }
        }

        public IJoystickTurnProxy ProxyObject
        {
            get
            {
                return this.proxyObject;
            }
            private set
            {
                this.proxyObject = value;
            }
        }

        /// <summary>
        /// Pairs eight directions one to one, so MapValueToKey and MapKeyToValue undo each other
        /// for these entries.
        /// </summary>
        private class DirectionPresetMap : MappingTable<JoystickTurnPresetProxy.DirectionPresetMap, DirectionPreset, DirectionPresetProxy>
        {
            protected override void Fill()
            {
                base.Add(DirectionPreset.Right, DirectionPresetProxy.DP_Right);
                base.Add(DirectionPreset.DownRight, DirectionPresetProxy.DP_DownRight);
                base.Add(DirectionPreset.Down, DirectionPresetProxy.DP_Down);
                base.Add(DirectionPreset.DownLeft, DirectionPresetProxy.DP_DownLeft);
                base.Add(DirectionPreset.Left, DirectionPresetProxy.DP_Left);
                base.Add(DirectionPreset.UpLeft, DirectionPresetProxy.DP_UpLeft);
                base.Add(DirectionPreset.Up, DirectionPresetProxy.DP_Up);
                base.Add(DirectionPreset.UpRight, DirectionPresetProxy.DP_UpRight);
            }
        }
    }
}
