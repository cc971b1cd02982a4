/*
 * One stored feature: its id, owning dataset, flags, UTC stamps, geometry and string attributes.
 * Flags, Geometry and Attributes are its settable members.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public interface IGeoFeature
    {
        int Id { get; }
        int DataSetId { get; }
        FeatureFlag Flags { get; set; }
        DateTime CreatedUtc { get; }
        DateTime UpdatedUtc { get; }
        IGeometry Geometry { get; set; }
        Dictionary<string, string> Attributes { get; set; }
    }
}
