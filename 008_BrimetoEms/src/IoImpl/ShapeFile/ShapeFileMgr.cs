/*
 * Serves as the exported entry point of this layer. It makes a new ShapeFile or DBFieldTypes on
 * each call, while the shape builder and the attribute-value builder are single instances kept for
 * the manager's lifetime.
 */
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;
using System.Composition;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
	[Code(Developers.Richard)]
	[Export(typeof(IShapeFileMgr))]
    class ShapeFileMgr : IShapeFileMgr
    {
		private IShapeBuilder _shapeBuilder = new ShapeBuilder();
		private IDBDataBuilder _dbDataBuilder = new DBDataBuilder();
		
		public IShapeFile CreateShapeFile()
		{
			return new Brimeto.Ems.IoImpl.ShapeFile.ShapeFile();
		}

		public IDBFieldTypes CreateDBFieldTypes()
		{
			return new DBFieldTypes();
		}
		
		public IShapeBuilder ShapeBuilder
		{
			get { return _shapeBuilder; }
		}
		
		public IDBDataBuilder DBDataBuilder
		{ 
			get { return _dbDataBuilder; }
		}
    }
}
