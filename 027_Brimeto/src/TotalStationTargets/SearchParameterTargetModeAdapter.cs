/*
 * Wraps a proxy search parameter as the SDK target-mode parameter and keeps the two in step. The
 * constructor seeds the base class with the mode read from the proxy. The TargetMode setter writes
 * each change to both sides, and UpdateFromProxy pulls the proxy value back into the base class.
 * TargetModeMap translates modes in both directions.
 */
namespace TotalStationTargets
{
    internal class SearchParameterTargetModeAdapter : Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search.SearchParameterTargetMode, Brimeto.Ssi.DriverProxy.Common.Bridge.IProxyObjectHolder<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy>
    {
        private Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy proxy;

        public SearchParameterTargetModeAdapter(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy proxyObject)
            : base(Brimeto.Ssi.DriverCommon.MappingTable<TargetModeMap, Brimeto.Ssi.Interfaces.TotalStation.Search.TargetMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetModeProxy>.Map.MapValueToKey(GetTargetModeProxy(proxyObject).getTargetMode()))
        {
            this.ProxyObject = proxyObject;
        }

        /// <summary>
        /// Static because it is called inside the base constructor argument, where no instance
        /// member is available yet.
        /// </summary>
        private static Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterTargetModeProxy GetTargetModeProxy(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy proxyObject)
        {
            return Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy.getSearchParameterTargetMode(proxyObject);
        }

        public override Brimeto.Ssi.Interfaces.TotalStation.Search.TargetMode TargetMode
        {
            get { return base.TargetMode; }
            set
            {
                // The SDK value is stored first, then the mapped value is written to the proxy so
                // that a later Search sends it.
                base.TargetMode = value;
                GetTargetModeProxy(ProxyObject).setTargetMode(Brimeto.Ssi.DriverCommon.MappingTable<TargetModeMap, Brimeto.Ssi.Interfaces.TotalStation.Search.TargetMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetModeProxy>.Map.MapKeyToValue(value));
            }
        }

        public Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy ProxyObject
        {
            get { return this.proxy; }
            private set { this.proxy = value; }
        }

        public void UpdateFromProxy()
        {
            // Assigns base.TargetMode rather than this.TargetMode, so refreshing from the proxy
            // does not write the same value back to it.
            base.TargetMode = Brimeto.Ssi.DriverCommon.MappingTable<TargetModeMap, Brimeto.Ssi.Interfaces.TotalStation.Search.TargetMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetModeProxy>.Map.MapValueToKey(GetTargetModeProxy(ProxyObject).getTargetMode());
        }

        /// <summary>
        /// Three entries, each usable in both directions; for example TargetMode.Prism maps to
        /// TM_Prism and TM_Prism maps back to Prism.
        /// </summary>
        private sealed class TargetModeMap : Brimeto.Ssi.DriverCommon.MappingTable<TargetModeMap, Brimeto.Ssi.Interfaces.TotalStation.Search.TargetMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetModeProxy>
        {
            protected override void Fill()
            {
                this.Add(Brimeto.Ssi.Interfaces.TotalStation.Search.TargetMode.CatsEyeReflectors, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetModeProxy.TM_Cateye);
                this.Add(Brimeto.Ssi.Interfaces.TotalStation.Search.TargetMode.FoilTarget, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetModeProxy.TM_Foil);
                this.Add(Brimeto.Ssi.Interfaces.TotalStation.Search.TargetMode.Prism, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetModeProxy.TM_Prism);
            }
        }
    }
}
