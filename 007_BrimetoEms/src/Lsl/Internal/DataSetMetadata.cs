/*
 * Read-only view over a data set entity: properties forward to the entity, the stored type value
 * is cast to the DataSetType enum, and Srid is the only writable one, writing straight into the
 * entity that Entity returns.
 */
using System;
using Brimeto.Ems.Definition;
using Brimeto.Ems.DomainModel;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsl.Internal
{
    [Code(Developers.Peter)]
    internal class DataSetMetadata : IDataSetMetadata
    {
        DataSetEntity dataset;

        public DataSetMetadata(DataSetEntity entity)
        {
            dataset = entity;
        }

        public int Id
        {
            get { return dataset.Id; }
        }

        public string Name
        {
            get { return dataset.Name; }
        }

        public DataSetType Type
        {
            get { return (DataSetType)dataset.Type; }
        }

        public int Srid
        {
            get { return dataset.Srid; }
            // A new Srid is visible through Entity at once, since no copy is kept here.
            set { dataset.Srid = value; }
        }

        public DateTime CreatedUtc
        {
            get { return dataset.CreatedUtc; }
        }

        public DateTime UpdatedUtc
        {
            get { return dataset.UpdatedUtc; }
        }

        public DataSetEntity Entity
        {
            get { return dataset; }
        }
    }
}
