/*
 * A variable that carries a list of CapabilityV2 entries as one TArray and moves it to and from a
 * binary stream as a single value. It reports variable id 514, category 4 and interface id 2,
 * which is the DeviceCommon id in CoreProtocol's device tables. CapabilityList converts between
 * the TArray field and a plain array through explicit casts. Equality rests on the TArray's own
 * Equals.
 */
using System;
using System.IO;

using Brimeto;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.CommonTypes;

namespace Brimeto.Core.DeviceCommon
{
	[Variable]
	internal class CapabilitiesV2 : VariableType
	{
		#region Properties
		#region CapabilityList
		public Brimeto.Core.CommonTypes.CapabilityV2[] CapabilityList
		{
			get
			{
				return (Brimeto.Core.CommonTypes.CapabilityV2[])gv;
			}
			set
			{
				gv = (TArray<Brimeto.Core.CommonTypes.CapabilityV2>)value;
			}
		}
		#endregion
		#endregion

		#region Implementation
		TArray<Brimeto.Core.CommonTypes.CapabilityV2> gv;
		#endregion

		#region Constructors
		/// <summary>
		/// Starts with a new TArray, so the variable can be serialized before any list is assigned.
		/// </summary>
		public CapabilitiesV2( ) : base( )
		{
			gv = new TArray<Brimeto.Core.CommonTypes.CapabilityV2>( );
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Stores the caller's TArray reference without copying; it must be non-null for
		/// serialization and Equals.
		/// </summary>
		public CapabilitiesV2( TArray<Brimeto.Core.CommonTypes.CapabilityV2> capabilityList) : base( )
		{
			gv = capabilityList;
		}
		#endregion

		#region Variable Definitions
		/// <summary>
		/// The constant must match the 514 that Variable_Id returns.
		/// </summary>
		public const ushort VariableId = 514;
		public override ushort Variable_Id
		{
			get
			{
				return 514;
			}
		}
		
		public override ushort Category
		{
			get 
			{ 
				return ( 4); 
			}
		}
		
		public override byte Func_InterfaceId
		{
			get
			{
				return 2;
			}
		}

		#endregion
    
        #region Equality
        /// <summary>
        /// A constant hash stays consistent with Equals for any pair of instances.
        /// </summary>
        public override int GetHashCode()
        { 
            return ( 0);
        }

		public override bool Equals( object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// Objects of any other runtime type are passed to the base class's Equals.
			if (obj.GetType() != typeof( CapabilitiesV2))
			{
				return base.Equals( obj);
			}

			CapabilitiesV2 	theOther = (CapabilitiesV2)obj;

			if (gv.Equals( theOther.gv) == false)
			{
				return false;
			}
			return true;
		}


		public static bool operator == (CapabilitiesV2 a, CapabilitiesV2 b)
		{
			if (object.ReferenceEquals(a, b))
			{
				return true;
			}
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}
			return a.Equals(b);
		}


		public static bool operator != (CapabilitiesV2 a, CapabilitiesV2 b)
		{
			return !(a == b);
		}
        #endregion
        
		#region Serialization
		public override void ToBinaryStream( System.IO.BinaryWriter writer)
		{
			try
			{
				// The whole list is written by the TArray's own writer; ParseBinaryStream reads it
				// back by unpacking the same TArray type.
				gv.ToBinaryStream( writer);
			}
			catch ( System.Exception)
			{
				throw;
			}	
		}    
		
		public override void ParseBinaryStream( System.IO.BinaryReader reader, int count)	
		{			
			try
			{
				Globals.UnPack<TArray<Brimeto.Core.CommonTypes.CapabilityV2>>( reader, out gv);
				// Reached only when UnPack returns; an exception instead marks the variable Failed
				// and propagates to the caller.
				Parsed = ParsedStatus.Complete;	
			}	
			catch ( System.Exception)
			{
				Parsed = ParsedStatus.Failed;
				throw;
			}	 		
		}	
		#endregion
	}
}
