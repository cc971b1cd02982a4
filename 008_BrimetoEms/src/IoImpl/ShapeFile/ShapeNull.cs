/*
 * Represents a shape record with no geometry. CreateObject asks the native library for an object
 * with zero parts and zero vertices, whatever counts the instance holds.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.HH)]
    internal class ShapeNull : Shape, IShapeNull
    {
        /// <summary>
        /// Keeps whatever the base constructor reads from the record, since nothing is copied here.
        /// </summary>
        public ShapeNull(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
        }

        public ShapeNull(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            Type = ShapeType.NullShape;
            Vertices = 0;
        }

        internal override System.IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, 0, null, null, null, null);
        }
    }
}
