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
    }

    public interface ISsiMultiTargetSearch : ISsiInterface
    {
    }
}
