/*
 * Wraps a proxy search parameter as the SDK search-view parameter and keeps the two in step. The
 * constructor seeds the base class with the view read from the proxy. The View setter writes each
 * change to both sides, and UpdateFromProxy copies the proxy value back into the base class
 * through SearchViewMap.
 */
namespace TotalStationTargets
{
    internal class SearchParameterViewAdapter : Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search.SearchParameterView, Brimeto.Ssi.DriverProxy.Common.Bridge.IProxyObjectHolder<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy>
    {
        private Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy proxy;

        public SearchParameterViewAdapter(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy proxyObject)
            : base(Brimeto.Ssi.DriverCommon.MappingTable<SearchViewMap, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchView, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchViewProxy>.Map.MapValueToKey(GetViewProxy(proxyObject).getSearchView()))
        {
            this.ProxyObject = proxyObject;
        }

        /// <summary>
        /// Static because the base constructor argument calls it before the instance exists.
        /// </summary>
        private static Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterViewProxy GetViewProxy(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy proxyObject)
        {
            return Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy.getSearchParameterView(proxyObject);
        }

        public override Brimeto.Ssi.Interfaces.TotalStation.Search.SearchView View
        {
            get { return base.View; }
            set
            {
                // The SDK value is stored first, then the mapped value is written to the proxy
                // that Search later unwraps.
                base.View = value;
                GetViewProxy(ProxyObject).setSearchView(Brimeto.Ssi.DriverCommon.MappingTable<SearchViewMap, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchView, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchViewProxy>.Map.MapKeyToValue(value));
            }
        }

        public Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy ProxyObject
        {
            get { return this.proxy; }
            private set { this.proxy = value; }
        }

        public void UpdateFromProxy()
        {
            // Writes base.View directly, so a refresh from the proxy does not trigger a write back
            // to the proxy.
            base.View = Brimeto.Ssi.DriverCommon.MappingTable<SearchViewMap, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchView, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchViewProxy>.Map.MapValueToKey(GetViewProxy(ProxyObject).getSearchView());
        }

        /// <summary>
        /// Two entries, each usable in both directions; for example SearchView.WideView maps to
        /// SV_WideView and SV_WideView maps back to WideView.
        /// </summary>
        private sealed class SearchViewMap : Brimeto.Ssi.DriverCommon.MappingTable<SearchViewMap, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchView, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchViewProxy>
        {
            protected override void Fill()
            {
                this.Add(Brimeto.Ssi.Interfaces.TotalStation.Search.SearchView.SmallView, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchViewProxy.SV_SmallView);
                this.Add(Brimeto.Ssi.Interfaces.TotalStation.Search.SearchView.WideView, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchViewProxy.SV_WideView);
            }
        }
    }
}
