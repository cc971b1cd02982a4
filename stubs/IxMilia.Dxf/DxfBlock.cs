// Stand-in for IxMilia.Dxf's DxfBlock (the library is not served by NuGet): a BLOCK of the BLOCKS
// section with its entities, up to ENDBLK.
using System.Collections.Generic;
using IxMilia.Dxf.Entities;

namespace IxMilia.Dxf.Blocks
{
    public class DxfBlock
    {
        public string Name { get; set; }
        public DxfPoint BasePoint { get; set; }
        public string Description { get; set; } = "";
        public List<DxfEntity> Entities { get; } = new List<DxfEntity>();

        internal void Apply(int code, string value)
        {
            switch (code)
            {
                case 2: Name = value; break;
                case 4: Description = value; break;
                case 10: case 20: case 30: BasePoint = BasePoint.With(code - 10, value); break;
            }
        }

        internal void Write(DxfWriter w)
        {
            w.Entity("BLOCK", "AcDbBlockBegin");
            w.Pair(2, Name);
            w.Pair(70, 0);
            w.Point(10, BasePoint);
            w.Pair(3, Name);
            if (w.Modern && !string.IsNullOrEmpty(Description))
                w.Pair(4, Description);
            foreach (var entity in Entities)
                entity.Write(w);
            w.Entity("ENDBLK", "AcDbBlockEnd");
        }
    }
}
