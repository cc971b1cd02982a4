/*
 * Provides the shared base for a total station's search operation: derived classes supply the
 * supported parameter types, parameter creation, target checks, and the Search and CancelSearch
 * work itself. The base holds the current SearchState, which starts as Idle, and raises
 * SearchStateChanged whenever the protected setter runs. It also offers OnNewSearchObservations so
 * that derived code can publish results. Both events keep their handler lists in fields updated by
 * lock-free compare-and-swap loops, and Begin/End pairs hand Search and CancelSearch to
 * AsyncHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search
{
    public abstract class SsiSearchBase : ISsiSearch
    {
        /// <summary>
        /// The field initializer sets Idle without raising SearchStateChanged; only later
        /// assignments through the property notify subscribers.
        /// </summary>
        private SearchState m_searchState = SearchState.Idle;

        private EventHandler<SearchStateChangedEventArgs> m_searchStateChanged;

        private EventHandler<SearchObservationsEventArgs> m_newSearchObservations;

        public abstract IEnumerable<SearchParameterType> ListSupportedParameterTypes();

        public abstract ISearchParameter CreateParameter(SearchParameterType parameterType);

        public abstract bool IsTargetSupported(ITarget target);

        public abstract void Search(ISearchParameter parameter);

        public abstract void CancelSearch();

        protected SsiSearchBase()
        {
        }

        public virtual event EventHandler<SearchStateChangedEventArgs> SearchStateChanged
        {
            add
            {
                // Delegates are immutable, so adding a handler builds a new combined delegate from
                // a snapshot. CompareExchange publishes it only if the field still holds that
                // snapshot. If another thread changed the field first, the call returns the newer
                // value and the loop retries with it, so concurrent adds and removes are not lost.
                EventHandler<SearchStateChangedEventArgs> eventHandler = this.m_searchStateChanged;
                EventHandler<SearchStateChangedEventArgs> snapshot;
                do
                {
                    snapshot = eventHandler;
                    EventHandler<SearchStateChangedEventArgs> updated = (EventHandler<SearchStateChangedEventArgs>)Delegate.Combine(snapshot, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<SearchStateChangedEventArgs>>(ref this.m_searchStateChanged, updated, snapshot);
                }
                while (eventHandler != snapshot);
            }
            remove
            {
                EventHandler<SearchStateChangedEventArgs> eventHandler = this.m_searchStateChanged;
                EventHandler<SearchStateChangedEventArgs> snapshot;
                do
                {
                    snapshot = eventHandler;
                    // Delegate.Remove drops the last matching occurrence. If the handler is
                    // absent, the list is left unchanged and the swap still succeeds; removing the
                    // only handler leaves the field null.
                    EventHandler<SearchStateChangedEventArgs> updated = (EventHandler<SearchStateChangedEventArgs>)Delegate.Remove(snapshot, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<SearchStateChangedEventArgs>>(ref this.m_searchStateChanged, updated, snapshot);
                }
                while (eventHandler != snapshot);
            }
        }

        public virtual event EventHandler<SearchObservationsEventArgs> NewSearchObservations
        {
            add
            {
                // Same compare-and-swap loop as SearchStateChanged, applied to the observations
                // handler list.
                EventHandler<SearchObservationsEventArgs> eventHandler = this.m_newSearchObservations;
                EventHandler<SearchObservationsEventArgs> snapshot;
                do
                {
                    snapshot = eventHandler;
                    EventHandler<SearchObservationsEventArgs> updated = (EventHandler<SearchObservationsEventArgs>)Delegate.Combine(snapshot, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<SearchObservationsEventArgs>>(ref this.m_newSearchObservations, updated, snapshot);
                }
                while (eventHandler != snapshot);
            }
            remove
            {
                EventHandler<SearchObservationsEventArgs> eventHandler = this.m_newSearchObservations;
                EventHandler<SearchObservationsEventArgs> snapshot;
                do
                {
                    snapshot = eventHandler;
                    EventHandler<SearchObservationsEventArgs> updated = (EventHandler<SearchObservationsEventArgs>)Delegate.Remove(snapshot, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<SearchObservationsEventArgs>>(ref this.m_newSearchObservations, updated, snapshot);
                }
                while (eventHandler != snapshot);
            }
        }

        public virtual SearchState SearchState
        {
            get
            {
                return this.m_searchState;
            }
            protected set
            {
                // The new value is stored before the event fires, so handlers that read
                // SearchState see it. The event fires on every assignment, even when the value is
                // unchanged, and handlers run synchronously on the thread that set the state.
                this.m_searchState = value;
                this.OnSearchStateChanged(this, new SearchStateChangedEventArgs(value));
            }
        }

        private void OnSearchStateChanged(object sender, SearchStateChangedEventArgs e)
        {
            // Copying the field to a local means that a concurrent remove which sets the field to
            // null between the check and the call cannot cause a null invocation.
            EventHandler<SearchStateChangedEventArgs> eventHandler = this.m_searchStateChanged;
            if (eventHandler != null)
            {
                eventHandler(sender, e);
            }
        }

        /// <summary>
        /// Protected and virtual so derived classes can raise or extend it; the sender passed to
        /// handlers is always this instance.
        /// </summary>
        protected virtual void OnNewSearchObservations(SearchObservationsEventArgs e)
        {
            EventHandler<SearchObservationsEventArgs> eventHandler = this.m_newSearchObservations;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        public virtual Boolean IsSupported(SearchParameterType type)
        {
            // Re-evaluates the abstract list on each call and tests membership with LINQ Contains.
            return ListSupportedParameterTypes().Contains(type);
        }

        public virtual IAsyncResult BeginSearch(ISearchParameter parameter, AsyncCallback callback, Object state)
        {
            // Wraps Search, with the parameter as its one argument; EndSearch completes the call
            // through AsyncHelper.EndMethod.
            return AsyncHelper.BeginMethod<ISearchParameter>(Search, parameter, callback, state);
        }

        public virtual IAsyncResult BeginSearch(ISearchParameter parameter, AsyncCallback callback)
        {
            return this.BeginSearch(parameter, callback, null);
        }

        public virtual void EndSearch(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public virtual IAsyncResult BeginCancelSearch(AsyncCallback callback, Object state)
        {
            // Uses the argument-free BeginMethod overload, since CancelSearch takes no parameters.
            return AsyncHelper.BeginMethod(CancelSearch, callback, state);
        }

        public virtual IAsyncResult BeginCancelSearch(AsyncCallback callback)
        {
            return this.BeginCancelSearch(callback, null);
        }

        public virtual void EndCancelSearch(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public Brimeto.Ssi.InterfaceType InterfaceType
        {
            get
            {
                // Constant type reported by every search implementation.
                return Brimeto.Ssi.Interfaces.TotalStation.InterfaceTypeTotalStation.Search;
            }
        }
    }
}
