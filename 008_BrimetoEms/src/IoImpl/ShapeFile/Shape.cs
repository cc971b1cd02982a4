using System;
using System.Collections.Generic;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// Base for every shape kind: carries the field layout, the attribute values for one record,
    /// and the header values copied from a native shape object.
    /// </summary>
    [Code(Developers.Richard)]
    abstract class Shape : IShape
    {
        private List<IDBData> _meta = new List<IDBData>();

        protected Shape(IDBFieldTypes dbfTypeBuilder)
        {
            // The field layout is required because IsMetaDataOk compares against it; a null layout
            // would fail there later.
            if (dbfTypeBuilder == null)
                throw new ArgumentNullException();

            DBFTypes = dbfTypeBuilder;
        }

        /// <summary>
        /// Creates the object.
        /// </summary>

        /**
         Creates the object.
         
         @return An IntPtr.
         */

        internal abstract IntPtr CreateObject();

        /// <summary>
        /// Gets the DBF types.
        /// </summary>
        /// <value>The DBF types.</value>

        /**
         Gets the dbf types.
         
         @return A list of types of the dbfs.
         */

        public IDBFieldTypes DBFTypes { get; private set; }

        /// <summary>
        /// Gets or sets the meta data.
        /// </summary>
        /// <value>The meta data.</value>

        /**
         Gets or sets the meta data.
         
         @return The meta data.
         */
		
        public List<IDBData> MetaData
        {
            get { return _meta; }
            set
            {
                // The setter copies elements into the existing list instead of keeping the
                // caller's list, so later changes to the passed list do not reach this shape.
                if (ReferenceEquals(value, _meta))
                    return;
                _meta.Clear();
                // Null or empty input leaves MetaData empty, never null.
                if (value == null || value.Count == 0)
                    return;

                for (int i = 0; i < value.Count; i++)
                    _meta.Add(value[i]);                
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>

        /**
         Gets the type.
         
         @return The type.
         */
		
        public ShapeType Type { get; protected set; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>

        /**
         Gets the identifier.
         
         @return The identifier.
         */
		
        public int Id { get; private set; }  

        /// <summary>
        /// Gets or sets the vertices.
        /// </summary>
        /// <value>The vertices.</value>

        /**
         Gets or sets the Vertices.
         
         @return The Vertices.
         */

        protected int Vertices { get; set; }

        /// <summary>
        /// Gets or sets the n parts.
        /// </summary>
        /// <value>The n parts.</value>

        /**
         Gets or sets the number of Parts.
         
         @return The number of Parts.
         */

        protected int NParts { get; set; }

        /// <summary>
        /// Gets or sets the x min.
        /// </summary>
        /// <value>The x min.</value>

        /**
         Gets or sets the box X coordinate minimum.
         
         @return The box X coordinate minimum.
         */

        protected double BoxXMin { get; set; }

        /// <summary>
        /// Gets or sets the y min.
        /// </summary>
        /// <value>The y min.</value>

        /**
         Gets or sets the box Y coordinate minimum.
         
         @return The box Y coordinate minimum.
         */

        protected double BoxYMin { get; set; }

        /// <summary>
        /// Gets or sets the z min.
        /// </summary>
        /// <value>The z min.</value>

        /**
         Gets or sets the box Z coordinate minimum.
         
         @return The box Z coordinate minimum.
         */

        protected double BoxZMin { get; set; }

        /// <summary>
        /// Gets or sets the m min.
        /// </summary>
        /// <value>The m min.</value>

        /**
         Gets or sets the box M coordinate minimum.
         
         @return The box M coordinate minimum.
         */

        protected double BoxMMin { get; set; }

        /// <summary>
        /// Gets or sets the x max.
        /// </summary>
        /// <value>The x max.</value>

        /**
         Gets or sets the box X coordinate maximum.
         
         @return The box X coordinate maximum.
         */

        protected double BoxXMax { get; set; }

        /// <summary>
        /// Gets or sets the y max.
        /// </summary>
        /// <value>The y max.</value>

        /**
         Gets or sets the box Y coordinate maximum.
         
         @return The box Y coordinate maximum.
         */

        protected double BoxYMax { get; set; }

        /// <summary>
        /// Gets or sets the z max.
        /// </summary>
        /// <value>The z max.</value>

        /**
         Gets or sets the box Z coordinate maximum.
         
         @return The box Z coordinate maximum.
         */

        protected double BoxZMax { get; set; }
        /// <summary>
        /// Gets or sets to the m max.
        /// </summary>
        /// <value>To the m max.</value>

        /**
         Gets or sets the box M coordinate maximum.
         
         @return The box M coordinate maximum.
         */

        protected double BoxMMax { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shape"/> class from shp object and meta data.
        /// </summary>
        /// <param name="dbfTypeBuilder">The DBF type information.</param>
        /// <param name="shpObj">The shape object create from unmanagement dll.</param>
        /// <param name="meta">The meta data for the shape.</param>
        /// <exception cref="System.ArgumentNullException"></exception>

        /**
         Initializes a new instance of the Brimeto.Ems.IoImpl.ShapeFile.Shape class.
         
         @exception ArgumentNullException  Thrown when the dbf type builder or the shape object is null.
         
         @param dbfTypeBuilder The dbf type builder.
         @param shpObj         The shape object.
         @param meta           The meta.
         */

        public Shape(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, List<IDBData> meta = null)
        {
            // Both inputs are dereferenced below, so either being null is rejected up front.
            if (dbfTypeBuilder == null || shpObj == null)
                throw new ArgumentNullException();

            DBFTypes = dbfTypeBuilder;

            // Type, Id, counts and the X, Y, Z and M bounding box are copied from the native
            // object; the object itself is not retained by this constructor.
            Type = shpObj.shpType;
            Id = shpObj.nShapeId;

            NParts = shpObj.nParts;
            Vertices = shpObj.nVertices;
            BoxXMin = shpObj.dfXMin;
            BoxYMin = shpObj.dfYMin;
            BoxZMin = shpObj.dfZMin;
            BoxMMin = shpObj.dfMMin;
            BoxXMax = shpObj.dfXMax;
            BoxYMax = shpObj.dfYMax;
            BoxZMax = shpObj.dfZMax;
            BoxMMax = shpObj.dfMMax;

            MetaData = meta;
        }

        /// <summary>
        /// Determines whether data is ok.
        /// </summary>
        /// <returns><c>true</c> if data is ok; otherwise, <c>false</c>.</returns>

        /**
         Query if this object is meta data ok.
         
         @return true if meta data ok, false if not.
         */

        public bool IsMetaDataOk()
        {
            if (MetaData == null)
                return false;

            // Metadata must have exactly one value per field, in field order, and each value's
            // type must match its field's type; for example a layout of string then integer
            // rejects an integer then string pair.
            if (MetaData.Count != DBFTypes.Count)
                return false;

            for (int i = 0; i < DBFTypes.Count; i++)
            {
                if (DBFTypes.At(i).Type != MetaData[i].Type)
                    return false;
            }

            return true;
        }

    	/// <summary>
    	/// Treats two NaN values as equal; otherwise only differences below double.Epsilon count as
    	/// equal, so in practice values must be identical.
    	/// </summary>
    	protected bool ValueEqual(double vallhs, double valrhs)
		{
			if(double.IsNaN(vallhs) && double.IsNaN(valrhs)) return true;
			return Math.Abs(vallhs-valrhs) < double.Epsilon;
		}
    }
}
