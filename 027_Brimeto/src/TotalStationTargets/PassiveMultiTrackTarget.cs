/*
 * Wraps native target proxies as the public multi-track target types. The passive variant adds
 * nothing to PrismAdvancedTarget beyond its interface list, while the ID-capable variant also
 * exposes a check-ID mode. Reads and writes of that mode go through the multi-track view of
 * ProxyObject. Every value crosses between the public and proxy enums via the private
 * CheckIdModeMap, which pairs exactly two modes.
 */
namespace TotalStationTargets
{
    /// <summary>
    /// Both constructors only forward the proxy object and target type to their base, so all proxy
    /// access happens through members the base provides, such as ProxyObject.
    /// </summary>
    internal class PassiveMultiTrackTarget : PrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IBrimetoMultiTrackPassiveTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget
    {
        protected internal PassiveMultiTrackTarget(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base(proxyObject, targetType)
        {
        }
    }
    internal class MultiTrackTarget : PrismIdTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IBrimetoMultiTrackTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismIdTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget
    {
        protected internal MultiTrackTarget(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base(proxyObject, targetType)
        {
        }

        public Brimeto.Ssi.Interfaces.TotalStation.Targets.BrimetoMultiTrackCheckIdMode CheckIdMode
        {
            get
            {
                // Each read asks the device through the multi-track view and translates the
                // returned proxy enum back to the public enum with MapValueToKey.
                return Brimeto.Ssi.DriverCommon.MappingTable<CheckIdModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.BrimetoMultiTrackCheckIdMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.BrimetoMultiTrackCheckIdModeProxy>.Map.MapValueToKey(
                    Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getBrimetoMultiTrackTarget(ProxyObject).getCheckIdMode());
            }
            set
            {
                // The public value is translated with MapKeyToValue before it reaches the proxy.
                // Only Active and SemiActive have pairs in the map.
                Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getBrimetoMultiTrackTarget(ProxyObject).setCheckIdMode(
                    Brimeto.Ssi.DriverCommon.MappingTable<CheckIdModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.BrimetoMultiTrackCheckIdMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.BrimetoMultiTrackCheckIdModeProxy>.Map.MapKeyToValue(value));
            }
        }

        public System.Collections.Generic.IEnumerable<Brimeto.Ssi.Interfaces.TotalStation.Targets.BrimetoMultiTrackCheckIdMode> ListSupportedCheckIdModes()
        {
            // The device call happens here, when the method is called, rather than when the result
            // is enumerated.
            Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.BrimetoMultiTrackCheckIdModeVector supportedCheckIdModes = Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getBrimetoMultiTrackTarget(ProxyObject).listSupportedCheckIdModes();
            // Select is lazy, so each proxy mode is translated only as the caller enumerates, and
            // the vector stays referenced until then.
            return System.Linq.Enumerable.Select(
                (System.Collections.Generic.IEnumerable<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.BrimetoMultiTrackCheckIdModeProxy>)supportedCheckIdModes,
                supportedCheckIdMode => Brimeto.Ssi.DriverCommon.MappingTable<CheckIdModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.BrimetoMultiTrackCheckIdMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.BrimetoMultiTrackCheckIdModeProxy>.Map.MapValueToKey(supportedCheckIdMode));
        }

        /// <summary>
        /// Keys are public modes and values are proxy modes, which is why reads use MapValueToKey
        /// and writes use MapKeyToValue; Fill registers the pairs through Add.
        /// </summary>
        private class CheckIdModeMap : Brimeto.Ssi.DriverCommon.MappingTable<CheckIdModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.BrimetoMultiTrackCheckIdMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.BrimetoMultiTrackCheckIdModeProxy>
        {
            protected override void Fill()
            {
                Add(Brimeto.Ssi.Interfaces.TotalStation.Targets.BrimetoMultiTrackCheckIdMode.Active, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.BrimetoMultiTrackCheckIdModeProxy.TMTCIM_Active);
                Add(Brimeto.Ssi.Interfaces.TotalStation.Targets.BrimetoMultiTrackCheckIdMode.SemiActive, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.BrimetoMultiTrackCheckIdModeProxy.TMTCIM_SemiActive);
            }
        }
    }
}
