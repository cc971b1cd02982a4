/*
 * Declares the search options as enums and the search parameter interfaces, all derived from
 * ISearchParameter; only the angle parameters expose settable values, and the others carry no
 * members of their own.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Search
{
    public enum SearchMode
    {
        CoarseAndFine,
        Target,
        Download
    }

    public enum SearchView
    {
        SmallView,
        WideView
    }

    /// <summary>The kind of target a search looks for.</summary>
    public enum TargetMode
    {
        Prism,
        CatsEyeReflectors,
        FoilTarget
    }

    public interface ISearchParameterHorizontalAngle : ISearchParameter
    {
        double HorizontalAngle { get; set; }
    }

    /// <summary>
    /// Holds a horizontal and a vertical angle together, whereas ISearchParameterHorizontalAngle
    /// holds only the horizontal one.
    /// </summary>
    public interface ISearchParameterRelativeAngles : ISearchParameter
    {
        double HorizontalAngle { get; set; }

        double VerticalAngle { get; set; }
    }

    public interface ISearchParameterAbsoluteAngles : ISearchParameter { }
    public interface ISearchParameterMode : ISearchParameter { }
    public interface ISearchParameterTargetMode : ISearchParameter { }
    public interface ISearchParameterView : ISearchParameter { }
}
