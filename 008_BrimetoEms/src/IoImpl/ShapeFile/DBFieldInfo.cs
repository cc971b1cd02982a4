/*
 * Holds the field layout of a DBF table. DBFieldTypes keeps an ordered list of DBFieldInfo entries
 * (type, name, width, decimals) that callers fill with the Add helpers and read back by index. Two
 * layouts are equal only when they have the same count and each entry matches at the same
 * position. ShapeDB relies on this to check, before writing, that a shape's layout matches the
 * open table.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
	[Code(Developers.Richard)]
	class DBFieldTypes : IDBFieldTypes
	{
		/// <summary>
		/// Insertion order is the field order: entry i here is field i in the table and in a
		/// shape's MetaData list.
		/// </summary>
		internal List<DBFieldInfo> _list = new List<DBFieldInfo>();

		public void Add (DBFFieldType type, string name, int width, int decimals)
		{
			_list.Add (new DBFieldInfo (type, name, width, decimals));
		}
		
		public void AddString(string name, int width)
		{
			_list.Add(new DBFieldInfo(DBFFieldType.FTString, name, width, 0));
		}
		
		public void AddInteger(string name, int width)
		{
			_list.Add(new DBFieldInfo(DBFFieldType.FTInteger, name, width, 0));
		}
		
		public void AddDouble(string name, int width, int decimals)
		{
			_list.Add(new DBFieldInfo(DBFFieldType.FTDouble, name, width, decimals));
		}
		
		public void AddLogic(string name)
		{
			// Logical fields get a fixed width of 1 and no decimals, and invalid fields below get
			// the same.
			_list.Add(new DBFieldInfo(DBFFieldType.FTLogical, name, 1, 0));
		}
		
		public void AddInvalid(string name)
		{
			_list.Add(new DBFieldInfo(DBFFieldType.FTInvalid, name, 1, 0));
		}
	
		#region IDBFieldTypes implementation
        public IDBFieldInfo At (int index)
        {
            // An index outside 0..Count-1 gives null rather than throwing.
            if (index < 0 || index >= _list.Count)
                return null;

            return _list [index];
        }
	
		public int Count
		{
			get { return _list.Count; }
		}
		
		public void Clear()
		{
			_list.Clear ();
		}
		
		public override bool Equals(object obj)
		{
			if (obj == this)
				return true;
			
			DBFieldTypes aObj = obj as DBFieldTypes;
			// An object that is not a DBFieldTypes, or has a different field count, is unequal
			// before any entry is compared, which also keeps At(i) in range in the loop.
			if (aObj == null || aObj.Count != this.Count)
				return false;

			for (int i = 0; i < Count; i ++)
			{
				if (!this.At(i).Equals(aObj.At(i)))
					return false;
			}
			return true;
		}
		
		public override int GetHashCode ()
		{
			return _list.GetHashCode();
		}
		#endregion
	}
	
	[Code(Developers.Richard)]
	class DBFieldInfo : IDBFieldInfo
	{
		public DBFieldInfo(DBFFieldType type, string name, int width, int decimals)
		{
			Type = type;
			Name = name;
			Width = width;
			Decimals = decimals;
		}

        /// <summary>
        /// Gets the type.
        /// </summary>
        public DBFFieldType Type { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets the decimals.
        /// </summary>
        public int Decimals { get; set; }
		
		public override bool Equals(object obj)
		{
			if (obj == this)
				return true;
			
			var aObj = obj as DBFieldInfo;
			if (aObj == null)
				return false;
			
			// The name comparison is ordinal and case-sensitive, so "ID" and "id" make two layouts
			// unequal.
			return ((this.Type == aObj.Type)
			    &&  (this.Name.Equals(aObj.Name))
			    &&  (this.Width == aObj.Width)
			    &&  (this.Decimals == aObj.Decimals));
		}
		
		public override int GetHashCode ()
		{
			// Sums the hashes of exactly the four values Equals compares, so equal entries give
			// equal hashes.
			return Type.GetHashCode() + Name.GetHashCode() + Width.GetHashCode() + Decimals.GetHashCode();
		}
	}
}
