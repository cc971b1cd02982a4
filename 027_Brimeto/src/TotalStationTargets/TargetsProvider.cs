/*
 * Exposes a connected sensor's target functions through the SsiTargetsBase API by forwarding to a
 * driver targets proxy. Public TargetType values and proxy values are translated with a nested
 * mapping table. Every proxy target coming back goes through Map, which picks a wrapper class from
 * the type the proxy reports; this covers the current target, a newly created one, and one carried
 * by a change event. Target-changed events reach a nested listener that queues them, and
 * registration is handled by a listener bridge container given the proxy's add and remove methods.
 * Each public method checks that the sensor is still connected before touching the proxy.
 */
using System ;
using System.Collections.Generic ;
using System.Linq ;
using Brimeto.Ssi ;
using Brimeto.Ssi.Connection ;
using Brimeto.Ssi.DriverCommon ;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets ;
using Brimeto.Ssi.DriverProxy.Common.Bridge ;
using Brimeto.Ssi.DriverProxy.Common.Wrapper ;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper ;
using Brimeto.Ssi.Interfaces.TotalStation.Targets ;

namespace TotalStationTargets
{
    class TargetsProvider : SsiTargetsBase
    {
        /// <summary>
        /// Consulted for its connection state on every call, and also handed to the listener
        /// container.
        /// </summary>
        private readonly InterfaceProvidingSensor _proxySensor ;
        /// <summary>
        /// Obtained once in the constructor; all target queries, changes and listener registration
        /// go through it.
        /// </summary>
        private readonly ISsiTargetsProxy _targetsProxy ;
        private readonly ListenerBridgeContainer<TargetChangedEventArgs, TargetChangedListener>
            _listenerBridgeContainer ;

        public TargetsProvider(InterfaceProvidingSensor proxySensor,
                               ISsiInterfaceProxy interfaceProxy)
        {
            _proxySensor = proxySensor ;
            // Checked before the targets proxy is fetched, so a disconnected sensor throws
            // NotConnectedException and no proxy or listener container is created.
            if ( _proxySensor.ConnectionState != ConnectionState.Connected )
                throw new NotConnectedException() ;

            _targetsProxy = ISsiTargetsProxy.getSsiTargets(interfaceProxy) ;

            // The container receives the proxy's add and remove listener methods as delegates, so
            // registration with the driver is left to it rather than done in this class.
            _listenerBridgeContainer =
                new ListenerBridgeContainer<TargetChangedEventArgs, TargetChangedListener>(
                                                                                           _proxySensor,
                                                                                           _targetsProxy
                                                                                              .addTargetChangedListener,
                                                                                           _targetsProxy
                                                                                              .
                                                                                               removeTargetChangedListener) ;
        }


        /// <summary>
        /// Both accessors forward straight to the container; unlike the methods below, attaching or
        /// removing a handler makes no connection check.
        /// </summary>
        public override event EventHandler<TargetChangedEventArgs> TargetChanged
        {
            add
            {
                _listenerBridgeContainer.Add(value) ;
            }

            remove
            {
                _listenerBridgeContainer.Remove(value) ;
            }
        }

        public override IEnumerable<TargetType> ListSupportedTargetTypes()
        {
            if ( _proxySensor.ConnectionState != ConnectionState.Connected )
                throw new NotConnectedException() ;

            // The proxy is queried eagerly, after the connection check, but the mapping is a
            // deferred Select that translates the vector anew on each enumeration.
            TargetTypeVector targetTypes = _targetsProxy.listSupportedTargetTypes() ;
            return targetTypes.Select(proxy => MappingTable<TargetTypeMap, TargetType, TargetTypeProxy>.Map.MapValueToKey(proxy)) ;
        }

        public override ITarget GetTarget()
        {
            if ( _proxySensor.ConnectionState != ConnectionState.Connected )
                throw new NotConnectedException() ;

            // A new wrapper is built on each call, so two calls return two distinct objects even
            // when the driver reports the same target.
            return Map(_targetsProxy.getCurrentTarget()) ;
        }

        public override void SetTarget(ITarget target)
        {
            if ( _proxySensor.ConnectionState != ConnectionState.Connected )
                throw new NotConnectedException() ;

            // Only wrappers that expose their proxy can be set. A target from any other ITarget
            // implementation, or a null target, makes the cast yield null and throws
            // ArgumentException.
            var proxyHolder = target as IProxyObjectHolder<ITargetProxy> ;
            if ( proxyHolder == null )
                throw new ArgumentException("Unknown Target subclass", "target") ;

            // The driver receives the proxy held inside the wrapper, not the wrapper itself.
            _targetsProxy.setTarget(proxyHolder.ProxyObject) ;
        }

        public override ITarget CreateTarget(TargetType targetType)
        {
            if ( _proxySensor.ConnectionState != ConnectionState.Connected )
                throw new NotConnectedException() ;

            // For example, TargetType.Brimeto360 becomes TT_Brimeto360 for createTarget. Map then
            // wraps the returned proxy by the type it reports, giving a Brimeto360Target when that
            // is TT_Brimeto360.
            return Map(_targetsProxy.createTarget(MappingTable<TargetTypeMap, TargetType, TargetTypeProxy>.Map.MapKeyToValue(targetType))) ;
        }

        /// <summary>
        /// Twenty-one pairs, read in both directions. Public type to proxy value is used when
        /// creating a target; proxy value to public type is used when listing types or wrapping a
        /// proxy.
        /// </summary>
        private class TargetTypeMap : MappingTable<TargetTypeMap, TargetType, TargetTypeProxy>
        {
            protected override void Fill()
            {
                Add(TargetType.DirectReflex, TargetTypeProxy.TT_DirectReflex) ;
                Add(TargetType.DirectReflexHighPowerLaser, TargetTypeProxy.TT_DirectReflexHighPowerLaser) ;
                Add(TargetType.DirectReflexAdvanced, TargetTypeProxy.TT_DirectReflexAdvanced) ;
                Add(TargetType.Prism, TargetTypeProxy.TT_Prism) ;
                Add(TargetType.PrismId, TargetTypeProxy.TT_PrismId) ;
                Add(TargetType.PrismAdvanced, TargetTypeProxy.TT_PrismAdvanced) ;
                Add(TargetType.Brimeto360, TargetTypeProxy.TT_Brimeto360) ;
                Add(TargetType.Brimeto360Passive, TargetTypeProxy.TT_Brimeto360Passive) ;
                Add(TargetType.BrimetoMultiTrack, TargetTypeProxy.TT_BrimetoMultiTrack) ;
                Add(TargetType.BrimetoMultiTrackPassive, TargetTypeProxy.TT_BrimetoMultiTrackPassive) ;
                Add(TargetType.BrimetoMultiTrackMachineControl, TargetTypeProxy.TT_BrimetoMultiTrackMachineControl) ;
                Add(TargetType.PrismFinelock, TargetTypeProxy.TT_PrismFinelock) ;
                Add(TargetType.PrismFinelockLongRange, TargetTypeProxy.TT_PrismFinelockLongRange) ;
                Add(TargetType.PrismLongRange, TargetTypeProxy.TT_PrismLongRange) ;
                Add(TargetType.GreenHighPowerLaser, TargetTypeProxy.TT_GreenHighPowerLaser) ;
                Add(TargetType.BrimetoActiveTrack360, TargetTypeProxy.TT_BrimetoActiveTrack360) ;
                Add(TargetType.PrismWithSize, TargetTypeProxy.TT_PrismWithSize) ;
                Add(TargetType.ReflectiveFoilSticker, TargetTypeProxy.TT_ReflectiveFoilSticker) ;
                Add(TargetType.CateyeSticker, TargetTypeProxy.TT_CateyeSticker) ;
                Add(TargetType.Prism360Degree, TargetTypeProxy.TT_Prism360Degree) ;
                Add(TargetType.Cateye360Degree, TargetTypeProxy.TT_Cateye360Degree) ;
            }
        }

        /// <summary>
        /// Handles the driver's targetChanged callback. Rather than calling a handler, it wraps the
        /// event's target and enqueues the args, leaving delivery to the queue's owner.
        /// </summary>
        private class TargetChangedListener : ITargetChangedListenerProxy, IListenerBridge<TargetChangedEventArgs>
        {
            public IEventInvokeQueue<TargetChangedEventArgs> EventInvokeQueue { get; set ; }

            public EventHandler<TargetChangedEventArgs> EventHandler { get; set ; }

            public override void targetChanged(TargetChangedEventProxy arg0)
            {
                // Copied to a local so the null check and the Enqueue see the same queue even if
                // the property changes in between; with no queue, the event is dropped.
                var eventInvokeQueue = EventInvokeQueue ;
                if ( eventInvokeQueue == null )
                    return ;

                // The outer class's static Map is reachable here without a provider instance, so
                // the reported target is wrapped like any other.
                eventInvokeQueue.Enqueue(new TargetChangedEventArgs(Map(arg0.getTarget()))) ;
            }
        }

        /// <summary>
        /// The wrapper class follows the type the proxy reports, not whatever type a caller asked
        /// for.
        /// </summary>
        private static ITarget Map(ITargetProxy targetProxy)
        {
            TargetType targetType = MappingTable<TargetTypeMap, TargetType, TargetTypeProxy>.Map.MapValueToKey(targetProxy.getTargetType()) ;
            // Each of the 21 types in TargetTypeMap has a case, so the default throw is reached
            // only for a TargetType outside those pairs.
            switch ( targetType )
            {
                case TargetType.DirectReflex:
                    return new DirectReflexTarget(targetProxy, targetType) ;
                case TargetType.DirectReflexHighPowerLaser:
                    return new DirectReflexHighPowerLaserTarget(targetProxy, targetType) ;
                case TargetType.DirectReflexAdvanced:
                    return new DirectReflexAdvancedTarget(targetProxy, targetType) ;
                case TargetType.Prism:
                    return new PrismTarget(targetProxy, targetType) ;
                case TargetType.PrismId:
                    return new PrismIdTarget(targetProxy, targetType) ;
                case TargetType.PrismAdvanced:
                    return new PrismAdvancedTarget(targetProxy, targetType) ;
                case TargetType.Brimeto360:
                    return new Brimeto360Target(targetProxy, targetType) ;
                case TargetType.Brimeto360Passive:
                    return new PassiveBrimeto360Target(targetProxy, targetType) ;
                case TargetType.PrismLongRange:
                    return new PrismLongRangeTarget(targetProxy, targetType) ;
                case TargetType.PrismFinelock:
                    return new PrismFinelockTarget(targetProxy, targetType) ;
                case TargetType.PrismFinelockLongRange:
                    return new PrismFinelockLongRangeTarget(targetProxy, targetType) ;
                case TargetType.PrismWithSize:
                    return new PrismWithSizeTarget(targetProxy, targetType) ;
                case TargetType.GreenHighPowerLaser:
                    return new GreenHighPowerLaserTarget(targetProxy, targetType) ;
                case TargetType.BrimetoActiveTrack360:
                    return new ActiveTrackBrimeto360Target(targetProxy, targetType) ;
                case TargetType.BrimetoMultiTrack:
                    return new MultiTrackTarget(targetProxy, targetType) ;
                case TargetType.BrimetoMultiTrackPassive:
                    return new PassiveMultiTrackTarget(targetProxy, targetType) ;
                case TargetType.BrimetoMultiTrackMachineControl:
                    return new MultiTrackMachineControlTarget(targetProxy, targetType) ;
                case TargetType.ReflectiveFoilSticker:
                    return new ReflectiveFoilStickerTarget(targetProxy, targetType) ;
                case TargetType.CateyeSticker:
                    return new CateyeStickerTarget(targetProxy, targetType) ;
                case TargetType.Cateye360Degree:
                    return new Cateye360Target(targetProxy, targetType) ;
                case TargetType.Prism360Degree:
                    return new Prism360DegreeTarget(targetProxy, targetType) ;
                default:
                    throw new ArgumentOutOfRangeException() ;
            }
        }
    }
}
