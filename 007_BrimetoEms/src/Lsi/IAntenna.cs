using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    // In general, there're two types of antenna: constant offset and slope height
    [Code(Developers.Peter | Developers.Jianlin, "2015-05-19, remove Offset which shouldn't be exported")]
    public interface IAntenna
    {
        /// <summary>
        /// An antenna has either a constant offset or a slope height, depending on the measure
        /// method.
        /// </summary>
        int Type { get; }
        string Name { get; }
        string[] MeasureMethod { get; }

        double GetHOffsetWithMethod(string method);
        double GetVOffsetWithMethod(string method);
        /// <summary>
        /// Converts a measured antenna height into an offset for the given method; IsSlopeHeight
        /// tells which rule applies.
        /// </summary>
        double GetAntennaHeightOffset(string method, double antennaHeight);
        bool IsSlopeHeight(string method);
    }
}
