/*
 * Adapts a stored feature record, whose geometry is WKT text and whose attributes are a JSON
 * string map, to typed objects. Geometry and Attributes parse lazily on first read and cache the
 * result, while their setters replace the cache and flag it as updated. Reading Entity writes any
 * cached or set values back into the record, re-serialising them and refreshing the bounding box,
 * so Entity should be read after changes are made.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.DomainModel;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Io.Wkt;

namespace Brimeto.Ems.Lsl.Internal
{
    [Code(Developers.Peter)]
    internal class GeoFeature : IGeoFeature
    {
        FeatureEntity feature;
        IGeometry geometry;
        Dictionary<string, string> attributes;
        bool geometryUpdated;
        bool attributesUpdated;

        public GeoFeature(FeatureEntity entity)
        {
            feature = entity;
        }

        public int Id
        {
            get { return feature.Id; }
        }

        public int DataSetId
        {
            get { return feature.DataSetId; }
        }

        public FeatureFlag Flags
        {
            get { return (FeatureFlag)feature.Flags; }
            set { feature.Flags = (Int16)value; }
        }

        public DateTime CreatedUtc
        {
            get { return feature.CreatedUtc; }
        }

        public DateTime UpdatedUtc
        {
            get { return feature.UpdatedUtc; }
        }

        public IGeometry Geometry
        {
            get
            {
                // Parsing happens once and only while the caller has not set a geometry; a blank
                // stored string leaves the getter returning null.
                if (!geometryUpdated && geometry == null && !String.IsNullOrWhiteSpace(feature.Geometry))
                {
                    geometry = Wkt.DeSerialize(feature.Geometry);
                }
                return geometry;
            }
            set
            {
                Requires.NotNull(value, "Geometry");
                geometry = value;
                geometryUpdated = true;
            }
        }

        public Dictionary<string, string> Attributes
        {
            get
            {
                // Same lazy rule as Geometry; unlike that setter, null is accepted here and later
                // stored as an empty string.
                if (!attributesUpdated && attributes == null && !String.IsNullOrWhiteSpace(feature.Properties))
                {
                    attributes = PlatBase.JsonNetSerializer.Deserialize<Dictionary<String, String>>(feature.Properties);
                }
                return attributes;
            }
             set
             {
                 attributes = value;
                 attributesUpdated = true;
             }
        }

        public FeatureEntity Entity
        {
            get
            {
                // Geometry that was only read, not changed, is still re-serialised here.
                if (geometryUpdated || geometry != null)
                {
                    feature.Geometry = geometry == null ? String.Empty : Wkt.Serialize(geometry);
                    feature.Type = (Byte)geometry.Type;

                    // The box edges map as Left to MinX, Bottom to MinY, Right to MaxX and Top to
                    // MaxY.
                    var lb = geometry.GetBoundingBox();
                    feature.MinX = lb.Left;
                    feature.MinY = lb.Bottom;
                    feature.MaxX = lb.Right;
                    feature.MaxY = lb.Top;
                }

                if(attributesUpdated || attributes != null)
                    feature.Properties = attributes == null ? String.Empty : PlatBase.JsonNetSerializer.Serialize(attributes);

                return feature;
            }
        }
    }

   
}
