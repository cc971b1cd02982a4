using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// Reads geometries with their attributes from a file, one record per ReadNext.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IImporter : IDisposable
    {
        bool ReadBegin(string name, Func<string, Stream> streamCreator, int srid, bool isWgs84, bool isFromLlh);
        bool ReadNext(DistanceType distanceType, AngleType angleType, out List<IGeometry> geometries, out Dictionary<string, string> attributes, out bool finish);
        bool ReadEnd(bool finish);
    }
}
