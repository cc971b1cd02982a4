/*
 * A variable that holds the list of MountedDeviceV2 entries in one TArray, identified as variable
 * 516 in category 2 under interface id 2. The DeviceList property converts between that TArray and
 * a plain array by explicit casts. ToBinaryStream hands the whole TArray to its own writer.
 * ParseBinaryStream replaces the field with a freshly unpacked TArray and sets Parsed to Complete
 * or Failed. Two instances compare equal when their TArray fields do.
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
	internal class Var_MountedDevicesV2 : VariableType
	{
		#region Properties
		#region DeviceList
		public Brimeto.Core.CommonTypes.MountedDeviceV2[] DeviceList
		{
			get
			{
				// The getter casts the stored TArray to an array, and the setter casts an assigned
				// array back into a TArray.
				return (Brimeto.Core.CommonTypes.MountedDeviceV2[])gy;
			}
			set
			{
				gy = (TArray<Brimeto.Core.CommonTypes.MountedDeviceV2>)value;
			}
		}
		#endregion
		#endregion

		#region Implementation
		TArray<Brimeto.Core.CommonTypes.MountedDeviceV2> gy;
		#endregion

		#region Constructors
		/// <summary>
		/// A new TArray is created up front so a default instance can be written or compared
		/// without a null field.
		/// </summary>
		public Var_MountedDevicesV2( ) : base( )
		{
			gy = new TArray<Brimeto.Core.CommonTypes.MountedDeviceV2>( );
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Keeps the passed TArray reference as the list itself; passing null leaves later
		/// ToBinaryStream and Equals calls without an object to call.
		/// </summary>
		public Var_MountedDevicesV2( TArray<Brimeto.Core.CommonTypes.MountedDeviceV2> deviceList) : base( )
		{
			gy = deviceList;
		}
		#endregion

		#region Variable Definitions
		/// <summary>
		/// The constant and Variable_Id both return 516 and must stay equal.
		/// </summary>
		public const ushort VariableId = 516;
		public override ushort Variable_Id
		{
			get
			{
				return 516;
			}
		}
		
		public override ushort Category
		{
			get 
			{ 
				return ( 2); 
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
        /// A constant hash code keeps equal instances hashing alike, whatever their lists hold.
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
			// A different runtime type, including a subclass, falls back to the base class's
			// Equals.
			if (obj.GetType() != typeof( Var_MountedDevicesV2))
			{
				return base.Equals( obj);
			}

			Var_MountedDevicesV2 	theOther = (Var_MountedDevicesV2)obj;

			if (gy.Equals( theOther.gy) == false)
			{
				return false;
			}
			return true;
		}


		public static bool operator == (Var_MountedDevicesV2 a, Var_MountedDevicesV2 b)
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


		public static bool operator != (Var_MountedDevicesV2 a, Var_MountedDevicesV2 b)
		{
			return !(a == b);
		}
        #endregion
        
		#region Serialization
		public override void ToBinaryStream( System.IO.BinaryWriter writer)
		{
			try
			{
				gy.ToBinaryStream( writer);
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
				// UnPack assigns gy through its out parameter, replacing any list held before.
				Globals.UnPack<TArray<Brimeto.Core.CommonTypes.MountedDeviceV2>>( reader, out gy);
				// Complete is recorded only after the list unpacks; on an exception Parsed becomes
				// Failed and the exception is rethrown.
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
