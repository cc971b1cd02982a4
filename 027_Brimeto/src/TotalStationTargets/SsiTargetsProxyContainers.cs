/*
 * Wraps driver-side target proxy objects in classes that implement the public target interfaces.
 * TargetBase keeps the proxy and the target type given at construction. Subclasses add the public
 * interfaces. For the 360 target, they also add a check-ID mode that is translated between the
 * public enum and the proxy enum through a nested two-way table on every read and write.
 */
using System.Collections.Generic ;
using System.Linq ;
using Brimeto.Ssi.DriverCommon ;
using Brimeto.Ssi.DriverProxy.Common.Bridge ;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper ;
using Brimeto.Ssi.Interfaces.TotalStation.Targets ;

namespace TotalStationTargets
{
    /// <summary>
    /// Exposing the proxy through IProxyObjectHolder lets TargetsProvider.SetTarget recover it from
    /// a plain ITarget and pass it back to the driver.
    /// </summary>
    class TargetBase : ITarget, IProxyObjectHolder<ITargetProxy>
    {
        protected TargetBase(ITargetProxy proxyObject, TargetType targetType)
        {
            TargetType = targetType ;
            ProxyObject = proxyObject ;
        }

        public TargetType TargetType { get ; private set ; }

        public ITargetProxy ProxyObject { get ; private set ; }

        /// <summary>
        /// Has no body, so calling it changes nothing; CheckIdMode below reads the proxy directly
        /// rather than holding a copy to refresh.
        /// </summary>
        public void UpdateFromProxy()
        {
        }
    }

    class PassiveBrimeto360Target : PrismAdvancedTarget, IBrimeto360PassiveTarget
    {
        protected internal PassiveBrimeto360Target(ITargetProxy proxyObject, TargetType targetType)
            : base(proxyObject, targetType)
        {
        }
    }

    class Brimeto360Target : PrismIdTarget, IBrimeto360Target
    {
        protected internal Brimeto360Target(ITargetProxy proxyObject, TargetType targetType)
            : base(proxyObject, targetType)
        {
        }

        /// <summary>
        /// Nothing is cached here. Each get asks the proxy for its current mode and maps it back,
        /// and each set maps the value and writes it straight to the proxy.
        /// </summary>
        public Brimeto360CheckIdMode CheckIdMode
        {
            get
            {
                return MappingTable<CheckIdModeMap, Brimeto360CheckIdMode, Brimeto360CheckIdModeProxy>.Map.MapValueToKey(
                    ITargetProxy.getBrimeto360Target(ProxyObject).getCheckIdMode()) ;
            }

            set
            {
                ITargetProxy.getBrimeto360Target(ProxyObject).setCheckIdMode(
                    MappingTable<CheckIdModeMap, Brimeto360CheckIdMode, Brimeto360CheckIdModeProxy>.Map.MapKeyToValue(value)) ;
            }
        }

        public IEnumerable<Brimeto360CheckIdMode> ListSupportedCheckIdModes()
        {
            // The vector is fetched when the method is called, but Select is deferred, so the
            // mapping runs again on each enumeration of the result.
            Brimeto360CheckIdModeVector checkIdModes = ITargetProxy.getBrimeto360Target(ProxyObject).listSupportedCheckIdModes() ;
            return checkIdModes.Select(supportedCheckIdMode =>
                MappingTable<CheckIdModeMap, Brimeto360CheckIdMode, Brimeto360CheckIdModeProxy>.Map.MapValueToKey(supportedCheckIdMode)) ;
        }

        /// <summary>
        /// Three pairs linking each public check-ID mode to its proxy value, used proxy-to-public
        /// by the getter and list method and public-to-proxy by the setter.
        /// </summary>
        private class CheckIdModeMap : MappingTable<CheckIdModeMap, Brimeto360CheckIdMode, Brimeto360CheckIdModeProxy>
        {
            protected override void Fill()
            {
                Add(Brimeto360CheckIdMode.Always, Brimeto360CheckIdModeProxy.TCID_Always) ;
                Add(Brimeto360CheckIdMode.SearchAndMeasure, Brimeto360CheckIdModeProxy.TCID_SearchAndMeasure) ;
                Add(Brimeto360CheckIdMode.Search, Brimeto360CheckIdModeProxy.TCID_Search) ;
            }
        }
    }

    class ActiveTrackBrimeto360Target : PrismIdTarget, IBrimetoActiveTrack360Target
    {
        protected internal ActiveTrackBrimeto360Target(ITargetProxy proxyObject, TargetType targetType)
            : base(proxyObject, targetType)
        {
        }
    }

    class MultiTrackMachineControlTarget : PrismIdTarget,
                                           IBrimetoMultiTrackMachineControlTarget
    {
        protected internal MultiTrackMachineControlTarget(ITargetProxy proxyObject, TargetType targetType)
            : base(proxyObject, targetType)
        {
        }
    }
}
