using System.Collections.Generic;

namespace Brimeto.Vce.Coordinates.CoordinateSystemDefinition
{
    public static partial class CSDNaming
    {
        /// <summary>
        /// Lower-case display path of a coordinate system ("system/zone" or
        /// "country/datum/zone") to its identifier; filled by the static constructor.
        /// </summary>
        private static readonly Dictionary<string, int> dictionary;
    }
}
