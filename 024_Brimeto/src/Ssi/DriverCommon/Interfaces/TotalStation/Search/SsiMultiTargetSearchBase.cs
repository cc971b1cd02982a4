using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search
{
  /// <summary>
  /// Interactions for <see cref="ISsiMultiTargetSearch"/>
  /// </summary>
  public abstract class SsiMultiTargetSearchBase : ISsiMultiTargetSearch
  {
    #region private member variables
    /// <summary>
    /// A new instance starts Idle without raising SearchStateChanged.
    /// </summary>
    private SearchState m_SearchState = SearchState.Idle;
    /// <summary>
    /// This event is triggered when the search state of the current search 
    /// changes. 
    /// </summary>
    /// <remarks>
    /// The current <see cref="SearchState"/> of this search instrument is 
    /// reported with every call of this event.
    /// </remarks>
    public virtual event EventHandler<SearchStateChangedEventArgs> SearchStateChanged;

    private void OnSearchStateChanged(object sender, SearchStateChangedEventArgs e)
    {
      // Unlike the other raisers, this reads the event field twice, so it lacks the local-copy
      // guard used for observations and progress.
      if (SearchStateChanged != null)
      {
        SearchStateChanged(sender, e);
      }
    }

    /// <summary>
    /// Fires the NewSearchObservations event, which is used
    /// by clients when receiving search observations from the driver.
    /// </summary>
    protected virtual void OnNewSearchObservations(SearchObservationsEventArgs e)
    {
      // Copying the delegate to a local first means a handler removed on another thread between
      // the null check and the call cannot cause a NullReferenceException.
      EventHandler<SearchObservationsEventArgs> handler = NewSearchObservations;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    public virtual event EventHandler<SearchObservationsEventArgs> NewSearchObservations;

    /// <summary>
    /// Fires the NewSearchProgress event, which is used
    /// by clients when they are interested in search progress information.
    /// </summary>
    protected virtual void OnNewSearchProgress(SearchProgressEventArgs e)
    {
      EventHandler<SearchProgressEventArgs> handler = NewSearchProgress;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    public virtual event EventHandler<SearchProgressEventArgs> NewSearchProgress;
    #endregion

    #region abstract and virtual members

    /// <summary>
    /// Both ListSupportedParameterTypes and IsSupported read this on every call, so an
    /// implementation that builds a new sequence each time pays that cost per check.
    /// </summary>
    protected abstract IEnumerable<SearchParameterType> SupportedTypes { get; }
    #endregion

    #region methods

    /// <summary>
    /// Returns a list of all supported and enabled search parameter types
    /// </summary>
    public virtual IEnumerable<SearchParameterType> ListSupportedParameterTypes()
    {
      return SupportedTypes;
    }

    /// <summary>
    /// Indicates if a search parameter of the specified type is supported and enabled by this search instrument.
    /// </summary>
    public virtual bool IsSupported(SearchParameterType type)
    {
      // Contains uses the default equality of SearchParameterType, and an empty sequence makes
      // every type unsupported.
      return SupportedTypes.Contains(type);
    }

    /// <see cref="ISsiMultiTargetSearch"/>
    public abstract ISearchParameter CreateParameter(SearchParameterType parameterType);

    /// <see cref="ISsiMultiTargetSearch"/>
    public virtual IAsyncResult BeginSearch(IEnumerable<ISearchParameter> parameter, AsyncCallback callback,
      object state)
    {
      // Search runs through AsyncHelper; any exception it throws is expected to surface from
      // EndSearch rather than from this call.
      return AsyncHelper.BeginMethod(Search, parameter, callback, state);
    }

    /// <see cref="ISsiMultiTargetSearch"/>
    public virtual IAsyncResult BeginSearch(IEnumerable<ISearchParameter> parameter, AsyncCallback callback)
    {
      return BeginSearch(parameter, callback, null);
    }

    /// <see cref="ISsiMultiTargetSearch"/>
    public abstract void Search(IEnumerable<ISearchParameter> parameter);

    /// <see cref="ISsiMultiTargetSearch"/>
    public virtual void EndSearch(IAsyncResult asyncResult)
    {
      // EndSearch must be given the IAsyncResult returned by BeginSearch, and it is where the
      // caller waits for the search to finish.
      AsyncHelper.EndMethod(asyncResult);
    }

    /// <see cref="ISsiMultiTargetSearch"/>
    public abstract void CancelSearch();

    /// <see cref="ISsiMultiTargetSearch"/>
    public virtual IAsyncResult BeginCancelSearch(AsyncCallback callback, object state)
    {
      return AsyncHelper.BeginMethod(CancelSearch, callback, state);
    }

    /// <see cref="ISsiMultiTargetSearch"/>
    public virtual IAsyncResult BeginCancelSearch(AsyncCallback callback)
    {
      return BeginCancelSearch(callback, null);
    }

    /// <see cref="ISsiMultiTargetSearch"/>
    public virtual void EndCancelSearch(IAsyncResult asyncResult)
    {
      AsyncHelper.EndMethod(asyncResult);
    }


    /// <see cref="ISsiInterface.InterfaceType"/>
    public InterfaceType InterfaceType
    {
      get { return InterfaceTypeTotalStation.MultiTargetSearch; }
    }
    #endregion

    /// <summary>
    /// Setting this always raises SearchStateChanged, even when the new value equals the current
    /// one, so subclasses should assign it only on a real transition if listeners must not see
    /// repeats.
    /// </summary>
    public SearchState SearchState
    {
      get { return m_SearchState; }
      protected set
      {
        m_SearchState = value;
        OnSearchStateChanged(this, new SearchStateChangedEventArgs(value));
      }
    }
  }
}
