/*
 * Builds shape objects in two ways. The internal CreateShape turns a record read from the native
 * file into the Shape subclass chosen by its shpType, and passes along the field layout and the
 * record's attribute values. The exported IShapeBuilder methods make empty shapes of one fixed
 * kind for callers to fill and write. ShapeFile.ReadObject calls CreateShape after it has
 * marshalled a native record into a managed SHPObject.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;
using System.Composition;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.Richard)]
    [Export(typeof(IShapeBuilder))]
    class ShapeBuilder : IShapeBuilder
	{
        /// <summary>
        /// meta may be null, for example when the attribute table is closed; the base Shape
        /// constructor then leaves MetaData as an empty list.
        /// </summary>
        internal static Shape CreateShape(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj,
            List<IDBData> meta)
        {
            Shape ret = null;
            // Each listed ShapeType maps to one subclass, with the M and Z variants getting their
            // own classes. For example, a record with shpType PolygonZ becomes a ShapePolygonZ.
            switch (shpObj.shpType)
            {
                // A NullShape record still becomes an object, so the caller gets a shape paired
                // with its attribute row instead of null.
                case ShapeType.NullShape:
                    ret = new ShapeNull(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.Point:
                    ret = new ShapePoint(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.PolyLine:
                    ret = new ShapePolyLine(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.Polygon:
                    ret = new ShapePolygon(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.MultiPoint:
                    ret = new ShapeMultiPoint(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.PointZ:
                    ret = new ShapePointZ(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.PolyLineZ:
                    ret = new ShapePolyLineZ(dbfTypeBuilder, shpObj, meta);
                    break;

                case ShapeType.PolygonZ:
                    ret = new ShapePolygonZ(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.MultiPointZ:
                    ret = new ShapeMultiPointZ(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.PointM:
                    ret = new ShapePointM(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.PolyLineM:
                    ret = new ShapePolyLineM(dbfTypeBuilder, shpObj, meta);
                    break;

                case ShapeType.PolygonM:
                    ret = new ShapePolygonM(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.MultiPointM:
                    ret = new ShapeMultiPointM(dbfTypeBuilder, shpObj, meta);
                    break;
                case ShapeType.MultiPatch:
                    ret = new ShapeMultiPatch(dbfTypeBuilder, shpObj, meta);
                    break;
                // Any type without a case throws instead of returning null, and the message
                // includes the type that was read. ReadObject lets this exception pass to its
                // caller.
                default:
                    throw new NotImplementedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                        "Shapetype {0} is not implemented", shpObj.shpType));
            }

            return ret;
        }

        /// <summary>
        /// A shape's DBFTypes must equal the open table's layout field by field, or ShapeDB refuses
        /// its attributes. So the layout passed here should be the one the file was created with.
        /// </summary>
        public IShapeNull CreateShapeNull(IDBFieldTypes builder)
        {
            return new ShapeNull(builder);
        }
        
        public IShapePoint CreateShapePoint(IDBFieldTypes builder)
        {
            return new ShapePoint(builder);
        }

        public IShapePointM CreateShapePointM(IDBFieldTypes builder)
        {
            return new ShapePointM(builder);
        }
        
        public IShapePointZ CreateShapePointZ(IDBFieldTypes builder)
        {
            return new ShapePointZ(builder);
        }
        
        public IShapeMultiPoint CreateShapeMultiPoint(IDBFieldTypes builder)
        {
            return new ShapeMultiPoint(builder);
        }
        
        public IShapeMultiPointM CreateShapeMultiPointM(IDBFieldTypes builder)
        {
            return new ShapeMultiPointM(builder);
        }
        
        public IShapeMultiPointZ CreateShapeMultiPointZ(IDBFieldTypes builder)
        {
            return new ShapeMultiPointZ(builder);
        }

        public IShapePolygon CreateShapePolygon(IDBFieldTypes builder)
        {
            return new ShapePolygon(builder);
        }

        public IShapePolygonM CreateShapePolygonM(IDBFieldTypes builder)
        {
            return new ShapePolygonM(builder);
        }

        public IShapePolygonZ CreateShapePolygonZ(IDBFieldTypes builder)
        {
            return new ShapePolygonZ(builder);
        }
        
        public IShapePolyLine CreateShapePolyLine(IDBFieldTypes builder)
        {
            return new ShapePolyLine(builder);
        }
        
        public IShapePolyLineM CreateShapePolyLineM(IDBFieldTypes builder)
        {
            return new ShapePolyLineM(builder);
        }
        
        public IShapePolyLineZ CreateShapePolyLineZ(IDBFieldTypes builder)
        {
            return new ShapePolyLineZ(builder);
        }
        
        public IShapeMultiPatch CreateShapeMultiPatch(IDBFieldTypes builder)
        {
            return new ShapeMultiPatch(builder);
        }
    }
}
