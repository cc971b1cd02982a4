using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// Writes geometries with their attributes to a file, one record per WriteNext.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IExporter : IDisposable
    {
        bool WriteBegin(string name, Func<string, Stream> streamCreator, int srid, ICrs crsDefault = null);
        bool WriteNext(IGeometry geometry, Dictionary<string, string> attributes, DistanceType distanceType, bool isNoCoordinate = false);
        bool WriteEnd(bool success);
    }
}
