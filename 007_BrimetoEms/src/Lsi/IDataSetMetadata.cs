/*
 * Metadata for one dataset. Srid is its only settable member and the two stamps are UTC times.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public interface IDataSetMetadata
    {
        int Id { get; }
        string Name { get; }
        DataSetType Type { get; }
        int Srid { get; set; }
        DateTime CreatedUtc { get; }
        DateTime UpdatedUtc { get; }
    }
}
