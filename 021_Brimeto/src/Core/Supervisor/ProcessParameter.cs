using System;
using System.IO;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
	/// <summary>
	/// Named process parameter made of a name and a value, both stored as TStringA.
	/// </summary>
	[Data]
	internal class ProcessParameter: DeviceValueType
	{
		// private variable declarations
		private TStringA		name;
		private TStringA		value;

		// Type of this object DVT
		public const ushort TypeId = 65287;

		// constructors
		/// <summary>
		/// Default constructor for ProcessParameter
		/// </summary>
		public ProcessParameter()
		{
			// initialize private variables
			name = new TStringA();
			value = new TStringA();
		}
		
		/// <summary>
		/// Constructor for ProcessParameter with properties initialized from arguments
		/// </summary>
		public ProcessParameter(TStringA name, TStringA value)
		{
			// initialize private variables
			this.name = name;
			this.value = value;
		}

		// public members properties
		public TStringA					Name
		{
			get { return name; }
			set { name = value; }
		}
		
		public TStringA					Value
		{
			get { return value; }
			// The parameter shadows the field, so the assignment needs this.value.
			set { this.value = value; }
		}

		// DeviceValueType implementation
		public override ushort Type_Id
		{ 
			get { return TypeId; } 
		}


		/// <summary>
		/// Every instance returns 0, so equal parameters always hash alike.
		/// </summary>
		public override int GetHashCode() { 
			return 0;
		}

		public override bool Equals(object obj) {
			if (obj == null) 
				return false;
			// Only an exact ProcessParameter compares by name and value; other types go to
			// base.Equals.
			if (obj.GetType() != typeof(ProcessParameter))
				return base.Equals(obj);
			var x = (ProcessParameter)obj;
			if (!this.name.Equals(x.name))
				return false;
			if (!this.value.Equals(x.value))
				return false;
			return true;
		}

		public static bool operator ==(ProcessParameter a, ProcessParameter b)
		{ 
			if (Object.ReferenceEquals(a,b))
				return true;
			if (((object)a == null) || ((object) b == null))
				return false;
			return a.Equals(b);
		}

		public static bool operator !=(ProcessParameter a, ProcessParameter b)
		{ return !(a == b); }

		// ToBinaryStream the object to the specified stream
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// The name is written before the value, and a reader must follow the same order.
				name.ToBinaryStream(writer);
				value.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
