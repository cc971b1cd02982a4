/*
 * Wraps driver proxy objects in the library's turn-to, search-parameter, servo-focus and
 * service-info types. Each parameter adapter keeps the proxy it was built from and resolves a
 * typed sub-proxy from it on every access. Each overridden setter stores the value in the base
 * class first and then forwards the same value to that sub-proxy. Where UpdateFromProxy exists, it
 * copies current device values back into the base without forwarding them again. The focus and
 * service-info adapters check the sensor's connection state when constructed and again on each
 * use, and throw NotConnectedException unless it is CONNECTED.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search;
using Brimeto.Ssi.DriverCommon.Interfaces.ServiceInfo;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.ServiceInfo;
using Brimeto.Ssi.DriverProxy.Common;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.TotalStation.Search;

namespace TotalStationTargets
{
    /// <summary>
    /// Unlike the search adapters, the base here is built from fixed constants rather than values
    /// read from the proxy, so VerticalAngle holds the base default until UpdateFromProxy or the
    /// setter runs.
    /// </summary>
    internal class TurnToParameterVerticalAngleBridge : TurnToParameterVerticalAngle, IProxyObjectHolder<ITurnToParameterProxy>
    {
        private ITurnToParameterProxy proxy;

        public TurnToParameterVerticalAngleBridge(ITurnToParameterProxy proxyObject)
            : base(0, Math.PI, Math.PI, 2 * Math.PI)
        {
            ProxyObject = proxyObject;
        }

        public override double VerticalAngle
        {
            get
            {
                return base.VerticalAngle;
            }
            set
            {
                // The base is assigned before the proxy, so if the base setter throws, the proxy
                // is never written and the two stay in step.
                base.VerticalAngle = value;
                ITurnToParameterProxy.getTurnToParameterVerticalAngle(ProxyObject).setVerticalAngle(value);
            }
        }

        public ITurnToParameterProxy ProxyObject
        {
            get
            {
                return this.proxy;
            }
            private set
            {
                this.proxy = value;
            }
        }

        public void UpdateFromProxy()
        {
            // Assigning through base skips the overriding setter, so loading the device value does
            // not write it straight back to the proxy.
            base.VerticalAngle = ITurnToParameterProxy.getTurnToParameterVerticalAngle(ProxyObject).getVerticalAngle();
        }
    }

    /// <summary>
    /// Forwards focus-distance requests to the servo-focus interface resolved from the interface
    /// proxy, guarded by the sensor's connection state.
    /// </summary>
    internal class ServoFocusAdapter : SsiServoFocusBase
    {
        private readonly InterfaceProvidingSensor sensor;

        private readonly ISsiServoFocusProxy servoFocusProxy;

        public ServoFocusAdapter(InterfaceProvidingSensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            this.sensor = proxySensor;
            // The sub-proxy is resolved only after this check passes, so an adapter is never
            // created for a disconnected sensor.
            if (this.sensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.CONNECTED)
            {
                throw new Brimeto.Ssi.NotConnectedException();
            }
            this.servoFocusProxy = ISsiServoFocusProxy.getSsiServoFocus(interfaceProxy);
        }

        public override void SetFocusDistance(double slopeDistance)
        {
            // Checked again per call because the connection can drop after construction.
            if (this.sensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.CONNECTED)
            {
                throw new Brimeto.Ssi.NotConnectedException();
            }

            // Only negative distances are rejected here, so zero reaches the proxy.
            if (slopeDistance < 0)
            {
                throw new ArgumentException("Slope distance should be greater than 0", "slopeDistance");
            }

            this.servoFocusProxy.SetFocusDistance(slopeDistance);
        }
    }

    internal class ServiceInfoAdapter : SsiServiceInfoBase
    {
        private readonly InterfaceProvidingSensor sensor;

        private readonly ISsiServiceInfoProxy serviceInfoProxy;

        public ServiceInfoAdapter(InterfaceProvidingSensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            this.sensor = proxySensor;
            if (this.sensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.CONNECTED)
            {
                throw new Brimeto.Ssi.NotConnectedException();
            }
            this.serviceInfoProxy = ISsiServiceInfoProxy.getSsiServiceInfo(interfaceProxy);
        }

        /// <summary>
        /// Because this getter is an iterator, the connection check and every proxy query run only
        /// when enumeration starts, not when the property is read. Each info kind is fetched with
        /// getInfo and narrowed by its typed getter. A null result skips that kind, so the sequence
        /// holds anywhere from none to seven entries, always in this order.
        /// </summary>
        protected override IEnumerable<Brimeto.Ssi.Interfaces.ServiceInfo.IServiceInfo> ServiceInfos
        {
            get
            {
                if (this.sensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.CONNECTED)
                {
                    throw new Brimeto.Ssi.NotConnectedException();
                }

                IServiceRequiredInfoProxy serviceRequiredInfoProxy = IServiceInfoProxy.getServiceRequiredInfo(this.serviceInfoProxy.getInfo(ServiceInfoTypeProxy.SIT_ServiceRequiredInfo));
                if (serviceRequiredInfoProxy != null)
                    yield return new ServiceRequiredInfo() { Value = serviceRequiredInfoProxy.getValue() };

                INextServiceDateInfoProxy nextServiceDateInfoProxy = IServiceInfoProxy.getNextServiceDateInfo(this.serviceInfoProxy.getInfo(ServiceInfoTypeProxy.SIT_NextServiceDate));
                if (nextServiceDateInfoProxy != null)
                {
                    // The value is counted in seconds from the Unix epoch. The DateTime built here
                    // has Kind Unspecified, which ToLocalTime treats as UTC. For example, 86400
                    // gives one day after the epoch in UTC, which is then shifted by the local
                    // offset.
                    var timeout = new DateTime(year: 1970, month: 01, day: 01, hour: 0, minute: 0, second: 0, millisecond: 0);
                    timeout = timeout.AddSeconds(nextServiceDateInfoProxy.getValue());
                    timeout = timeout.ToLocalTime();
                    yield return new NextServiceDateInfo() { Value = timeout };
                }

                IRuntimeInfoProxy rtInfoProxy = IServiceInfoProxy.getRuntimeInfo(this.serviceInfoProxy.getInfo(ServiceInfoTypeProxy.SIT_RuntimeInfo));
                if (rtInfoProxy != null)
                    yield return new RuntimeInfo() { Value = new TimeSpan(0, 0, rtInfoProxy.getValue()) };

                IRuntimeLeftInfoProxy rtLeftInfoProxy = IServiceInfoProxy.getRuntimeLeftInfo(this.serviceInfoProxy.getInfo(ServiceInfoTypeProxy.SIT_RuntimeLeftInfo));
                if (rtLeftInfoProxy != null)
                    yield return new RuntimeLeftInfo() { Value = new TimeSpan(rtLeftInfoProxy.getValue(), 0, 0) };

                ILaserNeedsServiceInfoProxy laserNeedsServiceProxy = IServiceInfoProxy.getLaserNeedsServiceInfo(this.serviceInfoProxy.getInfo(ServiceInfoTypeProxy.SIT_LaserNeedsService));
                if (laserNeedsServiceProxy != null)
                    yield return new LaserNeedsServiceInfo(laserNeedsServiceProxy.getValue());

                ILaserLowPowerRuntimeInfoProxy laserLowPowerRtProxy = IServiceInfoProxy.getLaserLowPowerRuntimeInfo(this.serviceInfoProxy.getInfo(ServiceInfoTypeProxy.SIT_LaserLowPowerRuntime));
                // Low-power laser runtime is read as seconds.
                if (laserLowPowerRtProxy != null)
                    yield return new LaserLowPowerRuntimeInfo(new TimeSpan(0, 0, laserLowPowerRtProxy.getValue()));

                ILaserHighPowerRuntimeInfoProxy laserHighPowerRtProxy = IServiceInfoProxy.getLaserHighPowerRuntimeInfo(this.serviceInfoProxy.getInfo(ServiceInfoTypeProxy.SIT_LaserHighPowerRuntime));
                // High-power laser runtime is read as seconds.
                if (laserHighPowerRtProxy != null)
                    yield return new LaserHighPowerRuntimeInfo(new TimeSpan(0, 0, laserHighPowerRtProxy.getValue()));
            }
        }
    }

    /// <summary>
    /// The base is seeded with the proxy's start, stop and vertical angles at construction. With no
    /// UpdateFromProxy, later device-side changes are not reflected in the base values.
    /// </summary>
    internal class SearchAbsoluteAnglesAdapter : SearchParameterAbsoluteAngles, IProxyObjectHolder<ISearchParameterProxy>
    {
        private ISearchParameterProxy proxy;

        public SearchAbsoluteAnglesAdapter(ISearchParameterProxy proxyObject)
            : base(GetAbsoluteAnglesProxy(proxyObject).getHorizontalStartAngle(), GetAbsoluteAnglesProxy(proxyObject).getHorizontalStopAngle(), GetAbsoluteAnglesProxy(proxyObject).getVerticalAngle())
        {
            ProxyObject = proxyObject;
        }

        public override double HorizontalStartAngle
        {
            get
            {
                return base.HorizontalStartAngle;
            }
            set
            {
                // The base is assigned before the proxy, so a throwing base setter leaves the
                // proxy untouched.
                base.HorizontalStartAngle = value;
                GetAbsoluteAnglesProxy(ProxyObject).setHorizontalStartAngle(value);
            }
        }

        public override double VerticalAngle
        {
            get
            {
                return base.VerticalAngle;
            }
            set
            {
                base.VerticalAngle = value;
                // The same order holds: the base value first, then the absolute-angles sub-proxy.
                GetAbsoluteAnglesProxy(ProxyObject).setVerticalAngle(value);
            }
        }

        public override double HorizontalStopAngle
        {
            get
            {
                return base.HorizontalStopAngle;
            }
            set
            {
                base.HorizontalStopAngle = value;
                // The stop angle is forwarded independently of the start angle. Nothing here
                // checks how the two relate.
                GetAbsoluteAnglesProxy(ProxyObject).setHorizontalStopAngle(value);
            }
        }

        /// <summary>
        /// Static so it can run in the constructor initializer, before ProxyObject is assigned. It
        /// is called again on every access instead of caching the result.
        /// </summary>
        private static ISearchParameterAbsoluteAnglesProxy GetAbsoluteAnglesProxy(ISearchParameterProxy proxyObject)
        {
            return ISearchParameterProxy.getSearchParameterAbsoluteAngles(proxyObject);
        }

        public ISearchParameterProxy ProxyObject
        {
            get
            {
                return proxy;
            }
            private set
            {
                proxy = value;
            }
        }
    }

    internal class SearchHorizontalAngleAdapter : SearchParameterHorizontalAngle, IProxyObjectHolder<ISearchParameterProxy>
    {
        private ISearchParameterProxy proxy;

        /// <summary>
        /// Only the horizontal minimum and maximum come from the proxy at construction. The current
        /// angle is loaded afterwards.
        /// </summary>
        public SearchHorizontalAngleAdapter(ISearchParameterProxy proxyObject)
            : base(GetHorizontalAngleProxy(proxyObject).getHorizontalAngleMinimum(), GetHorizontalAngleProxy(proxyObject).getHorizontalAngleMaximum())
        {
            ProxyObject = proxyObject;
            // This must follow the ProxyObject assignment, because UpdateFromProxy reads through
            // ProxyObject.
            UpdateFromProxy();
        }

        private static ISearchParameterHorizontalAngleProxy GetHorizontalAngleProxy(ISearchParameterProxy proxy)
        {
            return ISearchParameterProxy.getSearchParameterHorizontalAngle(proxy);
        }

        public override double HorizontalAngle
        {
            get
            {
                return base.HorizontalAngle;
            }
            set
            {
                base.HorizontalAngle = value;
                // The sub-proxy is resolved again from ProxyObject on each set.
                GetHorizontalAngleProxy(ProxyObject).setHorizontalAngle(value);
            }
        }

        public ISearchParameterProxy ProxyObject
        {
            get
            {
                return proxy;
            }
            private set
            {
                proxy = value;
            }
        }

        public void UpdateFromProxy()
        {
            // Writing through base avoids the overriding setter, so the fetched value is not
            // echoed back to the device.
            base.HorizontalAngle = GetHorizontalAngleProxy(ProxyObject).getHorizontalAngle();
        }
    }

    internal class SearchModeAdapter : SearchParameterMode, IProxyObjectHolder<ISearchParameterProxy>
    {
        private ISearchParameterProxy proxy;

        /// <summary>
        /// The proxy's current mode is translated to SearchMode through the mapping table before
        /// the base is built.
        /// </summary>
        public SearchModeAdapter(ISearchParameterProxy proxyObject)
            : base(SearchModeMap.Map.MapValueToKey(GetModeProxy(proxyObject).getSearchMode()))
        {
            ProxyObject = proxyObject;
        }

        public override SearchMode Mode
        {
            get
            {
                return base.Mode;
            }
            set
            {
                base.Mode = value;
                // The key is translated back to the proxy enum before writing, so only modes
                // present in SearchModeMap can be forwarded.
                GetModeProxy(ProxyObject).setSearchMode(SearchModeMap.Map.MapKeyToValue(value));
            }
        }

        private static ISearchParameterModeProxy GetModeProxy(ISearchParameterProxy proxyObject)
        {
            return ISearchParameterProxy.getSearchParameterMode(proxyObject);
        }

        public ISearchParameterProxy ProxyObject
        {
            get
            {
                return proxy;
            }
            private set
            {
                proxy = value;
            }
        }

        public void UpdateFromProxy()
        {
            // Writing through base reads the mode without sending it back through the setter.
            base.Mode = SearchModeMap.Map.MapValueToKey(GetModeProxy(ProxyObject).getSearchMode());
        }

        /// <summary>
        /// A two-way table between library and proxy search modes. Only these three pairs exist,
        /// and SearchMode.Target corresponds to SM_TargetByTarget.
        /// </summary>
        private class SearchModeMap : MappingTable<SearchModeMap, SearchMode, SearchModeProxy>
        {
            protected override void Fill()
            {
                Add(SearchMode.CoarseAndFine, SearchModeProxy.SM_CoarseAndFine);
                Add(SearchMode.Download, SearchModeProxy.SM_Download);
                Add(SearchMode.Target, SearchModeProxy.SM_TargetByTarget);
            }
        }
    }

    internal class SearchRelativeAnglesAdapter : SearchParameterRelativeAngles, IProxyObjectHolder<ISearchParameterProxy>
    {
        private ISearchParameterProxy proxy;

        /// <summary>
        /// The base receives vertical minimum and maximum, then horizontal minimum and maximum, in
        /// that argument order. The current angles are not read here, so they stay at the base
        /// defaults until UpdateFromProxy or a setter runs.
        /// </summary>
        public SearchRelativeAnglesAdapter(ISearchParameterProxy proxyObject)
            : base(GetRelativeAnglesProxy(proxyObject).getVerticalAngleMinimum(), GetRelativeAnglesProxy(proxyObject).getVerticalAngleMaximum(), GetRelativeAnglesProxy(proxyObject).getHorizontalAngleMinimum(), GetRelativeAnglesProxy(proxyObject).getHorizontalAngleMaximum())
        {
            ProxyObject = proxyObject;
        }

        public override double HorizontalAngle
        {
            get
            {
                return base.HorizontalAngle;
            }
            set
            {
                base.HorizontalAngle = value;
                // The value is stored in the base and then sent to the relative-angles sub-proxy.
                GetRelativeAnglesProxy(ProxyObject).setHorizontalAngle(value);
            }
        }

        public override double VerticalAngle
        {
            get
            {
                return base.VerticalAngle;
            }
            set
            {
                base.VerticalAngle = value;
                // The vertical angle follows the same base-then-proxy order.
                GetRelativeAnglesProxy(ProxyObject).setVerticalAngle(value);
            }
        }

        private static ISearchParameterRelativeAnglesProxy GetRelativeAnglesProxy(ISearchParameterProxy proxyObject)
        {
            // Static for the same reason as the other helpers: the constructor initializer calls
            // it before ProxyObject is set.
            return ISearchParameterProxy.getSearchParameterRelativeAngles(proxyObject);
        }

        public ISearchParameterProxy ProxyObject
        {
            get
            {
                return proxy;
            }
            private set
            {
                proxy = value;
            }
        }

        public void UpdateFromProxy()
        {
            // Both angles are written through base, horizontal first, so neither assignment calls
            // the overriding setters or sends values back to the proxy.
            base.HorizontalAngle = GetRelativeAnglesProxy(ProxyObject).getHorizontalAngle();
            base.VerticalAngle = GetRelativeAnglesProxy(ProxyObject).getVerticalAngle();
        }
    }
}
