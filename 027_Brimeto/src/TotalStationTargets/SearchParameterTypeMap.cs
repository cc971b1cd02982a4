/*
 * Pairs each of six search parameter types with its native proxy value through the MappingTable
 * base, so code on either side of the driver boundary can translate one enum to the other.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.TotalStation.Search;

namespace TotalStationTargets
{
    /// <summary>The search parameter types and their native counterparts, for the search adapters.</summary>
    internal class SearchParameterTypeMap : MappingTable<SearchParameterTypeMap, SearchParameterType, SearchParameterTypeProxy>
    {
        /// <summary>
        /// Each pair matches by name, and a new search parameter type needs its own Add here.
        /// </summary>
        protected override void Fill()
        {
            Add(SearchParameterType.RelativeAngles, SearchParameterTypeProxy.SPT_RelativeAngles);
            Add(SearchParameterType.HorizontalAngle, SearchParameterTypeProxy.SPT_HorizontalAngle);
            Add(SearchParameterType.AbsoluteAngles, SearchParameterTypeProxy.SPT_AbsoluteAngles);
            Add(SearchParameterType.SearchMode, SearchParameterTypeProxy.SPT_SearchMode);
            Add(SearchParameterType.SearchView, SearchParameterTypeProxy.SPT_SearchView);
            Add(SearchParameterType.TargetMode, SearchParameterTypeProxy.SPT_TargetMode);
        }
    }
}
