/*
 * Adapts a proxy-based multi-target search to the SDK's SsiMultiTargetSearchBase. The constructor
 * gets the search proxy from the interface proxy and builds three listener containers from its add
 * and remove listener methods. The public events pass subscriptions to those containers, and the
 * nested listener classes turn each proxy callback into SDK event args placed on an event invoke
 * queue. CreateParameter wraps each proxy parameter in an adapter, and Search later unwraps those
 * adapters back into a SearchParameterVector. Each operation that reaches the device first
 * requires the sensor to be connected and throws NotConnectedException otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;

namespace TotalStationTargets
{
    internal class MultiTargetSearch : Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search.SsiMultiTargetSearchBase
    {
        /// <summary>
        /// Receives search state callbacks from the proxy, converts the proxy state into the SDK
        /// SearchState through SearchStateMap, and queues the result as event args.
        /// </summary>
        private class SearchStateChangedListener : Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchStateChangedListenerProxy, Brimeto.Ssi.DriverProxy.Common.Bridge.IListenerBridge<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchStateChangedEventArgs>
        {
            /// <summary>
            /// Queue that receives converted events; while it is null, incoming callbacks are
            /// dropped without error.
            /// </summary>
            private Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchStateChangedEventArgs> eventInvokeQueue;
            private System.EventHandler<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchStateChangedEventArgs> eventHandler;

            public Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchStateChangedEventArgs> EventInvokeQueue
            {
                get { return this.eventInvokeQueue; }
                set { this.eventInvokeQueue = value; }
            }

            public System.EventHandler<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchStateChangedEventArgs> EventHandler
            {
                get { return this.eventHandler; }
                set { this.eventHandler = value; }
            }

            public override void searchStateChanged(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchStateChangedEventProxy arg0)
            {
                // The property is read once into a local, so the null check and the Enqueue call
                // use the same queue even if the property is reassigned in between.
                var queue = EventInvokeQueue;
                if (queue == null)
                {
                    return;
                }
                // MapValueToKey maps a proxy value to its SDK key, for example SS_Searching
                // becomes SearchState.Searching.
                queue.Enqueue(new Brimeto.Ssi.Interfaces.TotalStation.Search.SearchStateChangedEventArgs(Brimeto.Ssi.DriverCommon.MappingTable<SearchStateMap, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchState, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchStateProxy>.Map.MapValueToKey(arg0.getSearchState())));
            }
        }

        /// <summary>
        /// Same pattern as the state listener, applied to observations reported while a search
        /// runs.
        /// </summary>
        private class SearchObservationsListener : Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchObservationsListenerProxy, Brimeto.Ssi.DriverProxy.Common.Bridge.IListenerBridge<Brimeto.Ssi.Interfaces.TotalStation.Observations.SearchObservationsEventArgs>
        {
            private Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.TotalStation.Observations.SearchObservationsEventArgs> eventInvokeQueue;
            private System.EventHandler<Brimeto.Ssi.Interfaces.TotalStation.Observations.SearchObservationsEventArgs> eventHandler;

            public Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.TotalStation.Observations.SearchObservationsEventArgs> EventInvokeQueue
            {
                get { return this.eventInvokeQueue; }
                set { this.eventInvokeQueue = value; }
            }

            public System.EventHandler<Brimeto.Ssi.Interfaces.TotalStation.Observations.SearchObservationsEventArgs> EventHandler
            {
                get { return this.eventHandler; }
                set { this.eventHandler = value; }
            }

            public override void observationSearch(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchObservationsEventProxy arg0)
            {
                var queue = EventInvokeQueue;
                if (queue == null)
                {
                    return;
                }
                // The proxy observation is first converted into an SDK observation container, and
                // that container is wrapped in the event args.
                queue.Enqueue(new Brimeto.Ssi.Interfaces.TotalStation.Observations.SearchObservationsEventArgs(ObservationContainerConverter.createObservationContainer(arg0.getObservation())));
            }
        }

        /// <summary>
        /// Same pattern again, for search progress callbacks.
        /// </summary>
        private class SearchProgressListener : Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchProgressListenerProxy, Brimeto.Ssi.DriverProxy.Common.Bridge.IListenerBridge<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchProgressEventArgs>
        {
            private Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchProgressEventArgs> eventInvokeQueue;
            private System.EventHandler<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchProgressEventArgs> eventHandler;

            public Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchProgressEventArgs> EventInvokeQueue
            {
                get { return this.eventInvokeQueue; }
                set { this.eventInvokeQueue = value; }
            }

            public System.EventHandler<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchProgressEventArgs> EventHandler
            {
                get { return this.eventHandler; }
                set { this.eventHandler = value; }
            }

            public override void searchProgressChanged(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchProgressEventProxy arg0)
            {
                var queue = EventInvokeQueue;
                if (queue == null)
                {
                    return;
                }
                // The proxy progress value is passed on through an explicit int cast.
                queue.Enqueue(new Brimeto.Ssi.Interfaces.TotalStation.Search.SearchProgressEventArgs((int)arg0.getSearchProgress()));
            }
        }

        /// <summary>
        /// Its ConnectionState gates every device call below, and the same object is passed to each
        /// listener container.
        /// </summary>
        private readonly InterfaceProvidingSensor sensor;
        private readonly ISsiMultiTargetSearchProxy searchProxy;
        /// <summary>
        /// Cache of mapped parameter types; it stays null until SupportedTypes first fetches it
        /// from the proxy.
        /// </summary>
        private System.Collections.Generic.List<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchParameterType> supportedTypes;
        /// <summary>
        /// One container per event; each is built with the matching add and remove listener methods
        /// of the search proxy.
        /// </summary>
        private readonly ListenerBridgeContainer<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchStateChangedEventArgs, SearchStateChangedListener> stateChangedListeners;
        private readonly ListenerBridgeContainer<Brimeto.Ssi.Interfaces.TotalStation.Observations.SearchObservationsEventArgs, SearchObservationsListener> observationsListeners;
        private readonly ListenerBridgeContainer<Brimeto.Ssi.Interfaces.TotalStation.Search.SearchProgressEventArgs, SearchProgressListener> progressListeners;

        public MultiTargetSearch(InterfaceProvidingSensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            this.sensor = proxySensor;
            // The search proxy is obtained from the generic interface proxy, and every search call
            // below goes through it.
            this.searchProxy = ISsiMultiTargetSearchProxy.getSsiMultiTargetSearch(interfaceProxy);

            // The add and remove methods are passed as delegates rather than called here, so
            // registering with the proxy is left to the container.
            this.stateChangedListeners = new ListenerBridgeContainer<SearchStateChangedEventArgs, SearchStateChangedListener>(proxySensor,
                searchProxy.addSearchStateChangedListener, searchProxy.removeSearchStateChangedListener);
            this.observationsListeners = new ListenerBridgeContainer<SearchObservationsEventArgs, SearchObservationsListener>(proxySensor,
                searchProxy.addSearchObservationsListener, searchProxy.removeSearchObservationsListener);
            this.progressListeners = new ListenerBridgeContainer<SearchProgressEventArgs, SearchProgressListener>(proxySensor,
                searchProxy.addSearchProgressListener, searchProxy.removeSearchProgressListener);
        }

        /// <summary>
        /// Subscribing and unsubscribing go straight to the state container; the other two events
        /// do the same with their own containers.
        /// </summary>
        public override event System.EventHandler<SearchStateChangedEventArgs> SearchStateChanged
        {
            add { stateChangedListeners.Add(value); }
            remove { stateChangedListeners.Remove(value); }
        }

        public override event System.EventHandler<SearchObservationsEventArgs> NewSearchObservations
        {
            add { this.observationsListeners.Add(value); }
            remove { this.observationsListeners.Remove(value); }
        }

        public override event System.EventHandler<SearchProgressEventArgs> NewSearchProgress
        {
            add { this.progressListeners.Add(value); }
            remove { this.progressListeners.Remove(value); }
        }

        protected override IEnumerable<SearchParameterType> SupportedTypes
        {
            get
            {
                // The connection check runs before the cache check, so even an already cached list
                // is not returned while disconnected.
                if (this.sensor.ConnectionState != ConnectionState.Connected)
                {
                    throw new NotConnectedException();
                }

                if (this.supportedTypes != null)
                {
                    // already fetched - just return
                    return this.supportedTypes;
                }

                // Reached only while the cache is null: ask the proxy once, then map each proxy
                // type to its SDK key.
                var types = this.searchProxy.listSupportedSearchParameterTypes();

                this.supportedTypes = new List<SearchParameterType>();
                foreach (var type in types)
                {
                    this.supportedTypes.Add(Brimeto.Ssi.DriverCommon.MappingTable<SearchParameterTypeMap, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchParameterType, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchParameterTypeProxy>.Map.MapValueToKey(type));
                }

                // The cached list object itself is returned, so every later call hands out the
                // same instance.
                return this.supportedTypes;
            }
        }

        /// <summary>
        /// Creates the proxy-side parameter first, then chooses the adapter class from the
        /// requested SDK type.
        /// </summary>
        public override ISearchParameter CreateParameter(SearchParameterType parameterType)
        {
            if (this.sensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            // MapKeyToValue maps SDK to proxy, the reverse of the mapping used in SupportedTypes.
            var proxy = this.searchProxy.createParameter(Brimeto.Ssi.DriverCommon.MappingTable<SearchParameterTypeMap, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchParameterType, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchParameterTypeProxy>.Map.MapKeyToValue(parameterType));

            switch (parameterType)
            {
                case SearchParameterType.TargetMode:
                    return new SearchParameterTargetModeAdapter(proxy);
                case SearchParameterType.HorizontalAngle:
                    return new SearchHorizontalAngleAdapter(proxy);
                case SearchParameterType.AbsoluteAngles:
                    return new SearchAbsoluteAnglesAdapter(proxy);
                case SearchParameterType.SearchMode:
                    return new SearchModeAdapter(proxy);
                case SearchParameterType.SearchView:
                    return new SearchParameterViewAdapter(proxy);
                case SearchParameterType.RelativeAngles:
                    return new SearchRelativeAnglesAdapter(proxy);
                // Reaching this throw means createParameter has already been called on the proxy
                // for a type that has no adapter case.
                default:
                    throw new System.ArgumentOutOfRangeException("parameterType");
            }
        }

        /// <summary>
        /// Unwraps each parameter back to its proxy object and sends the whole set in a single
        /// search call.
        /// </summary>
        public override void Search(IEnumerable<ISearchParameter> parameter)
        {
            if (this.sensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            var searchVector = new SearchParameterVector();

            // The as cast gives null for null elements and for any parameter that does not
            // implement IProxyObjectHolder, such as one not made by CreateParameter.
            foreach (var searchParameter in parameter.Select(searchParameter => searchParameter as Brimeto.Ssi.DriverProxy.Common.Bridge.IProxyObjectHolder<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchParameterProxy>))
            {
                if (searchParameter == null)
                {
                    // Throwing inside the loop means no search starts if any element fails; the
                    // partly built vector is discarded.
                    throw new System.ArgumentException("Unknown SearchParameter subclass", "parameter");
                }

                // The adapters' setters write through to this proxy object, so values set after
                // CreateParameter are the ones the device receives.
                searchVector.Add(searchParameter.ProxyObject);
            }

            // An empty parameter sequence still reaches this call and sends an empty vector.
            this.searchProxy.search(searchVector);
        }

        /// <summary>
        /// Forwards cancellation to the proxy after the same connection check used by the other
        /// calls.
        /// </summary>
        public override void CancelSearch()
        {
            if (this.sensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            this.searchProxy.cancelSearch();
        }

        /// <summary>
        /// Two-way table between SDK and proxy search states, used by SearchStateChangedListener;
        /// it lists only NotSearching and Searching.
        /// </summary>
        private class SearchStateMap : Brimeto.Ssi.DriverCommon.MappingTable<MultiTargetSearch.SearchStateMap, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchState, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchStateProxy>
        {
            protected override void Fill()
            {
                this.Add(Brimeto.Ssi.Interfaces.TotalStation.Search.SearchState.NotSearching, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchStateProxy.SS_NotSearching);
                this.Add(Brimeto.Ssi.Interfaces.TotalStation.Search.SearchState.Searching, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchStateProxy.SS_Searching);
            }
        }
    }
}
