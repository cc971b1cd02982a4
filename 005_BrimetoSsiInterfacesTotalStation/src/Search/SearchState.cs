/*
 * Declares the target search services. ISsiSearch runs a search from a single parameter, while
 * ISsiMultiTargetSearch takes a sequence of parameters and also reports its SearchState. Both list
 * the parameter types they support and create ISearchParameter objects for them. Each search or
 * cancel is offered as a blocking call and as a Begin/End pair, whose IAsyncResult is passed from
 * Begin to End.
 */
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.TotalStation.Search
{
    public enum SearchState
    {
        Idle,
        Searching,
        NotSearching
    }

    public interface ISsiSearch : ISsiInterface
    {
        IEnumerable<SearchParameterType> ListSupportedParameterTypes();

        ISearchParameter CreateParameter(SearchParameterType parameterType);

        void Search(ISearchParameter parameter);
        IAsyncResult BeginSearch(ISearchParameter parameter, AsyncCallback callback, object state);
        void EndSearch(IAsyncResult asyncResult);

        void CancelSearch();
        IAsyncResult BeginCancelSearch(AsyncCallback callback, object state);
        void EndCancelSearch(IAsyncResult asyncResult);
    }

    public interface ISsiMultiTargetSearch : ISsiInterface
    {
        SearchState SearchState { get; }

        IEnumerable<SearchParameterType> ListSupportedParameterTypes();

        ISearchParameter CreateParameter(SearchParameterType parameterType);

        void Search(IEnumerable<ISearchParameter> parameters);
        IAsyncResult BeginSearch(IEnumerable<ISearchParameter> parameters, AsyncCallback callback, object state);
        void EndSearch(IAsyncResult asyncResult);

        void CancelSearch();
        IAsyncResult BeginCancelSearch(AsyncCallback callback, object state);
        void EndCancelSearch(IAsyncResult asyncResult);
    }

    public interface ISearchParameter
    {
        /// <summary>
        /// Type carries the SearchParameterType value that identifies the kind of parameter.
        /// </summary>
        SearchParameterType Type { get; }
    }

    public enum SearchParameterType
    {
        HorizontalAngle,
        RelativeAngles,
        TargetMode,
        AbsoluteAngles,
        Area,
        Mode,
        SearchMode,
        SearchView,
        View
    }
}
