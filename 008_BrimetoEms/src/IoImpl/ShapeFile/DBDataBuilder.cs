/*
 * Exposes the static DBDataFactory through the exported IDBDataBuilder interface, so code that
 * gets its builders by composition can create attribute values; each method passes its argument on
 * unchanged and returns the factory's result without checks of its own.
 */
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;
using System.Composition;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.Richard)]
    [Export(typeof(IDBDataBuilder))]
    class DBDataBuilder : IDBDataBuilder
	{
		public IDBData CreateData(DBFFieldType type, object o)
		{
			return DBDataFactory.CreateData(type, o);
		}
		
		public IDBData CreateDataString(string o)
		{
			return DBDataFactory.CreateDataString(o);
		}
		
		public IDBData CreateDataInteger(int o)
		{
			return DBDataFactory.CreateDataInteger(o);
		}
		
		public IDBData CreateDataDouble(double o)
		{
			return DBDataFactory.CreateDataDouble(o);
		}
		
		public IDBData CreateDataLogical(bool o)
		{
			return DBDataFactory.CreateDataLogical(o);
		}
		
		public IDBData CreateDataInvalid()
		{
			return DBDataFactory.CreateDataInvalid();
		}
    }
}
