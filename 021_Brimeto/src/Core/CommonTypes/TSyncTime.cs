/*
 * A device value made of two TU32 halves, Low and High, which it writes to and reads from a binary
 * stream as a pair and compares field by field. ToBinaryStream writes Low and then High.
 * ParseBinaryStream reads them back in that same order and records the outcome in Parsed.
 */
using System;
using System.IO;

using Brimeto;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonTypes
{
	[Data]
	internal class TSyncTime : DeviceValueType
	{
		#region Properties
		#region Low
		public Brimeto.Types.TU32 Low
		{
			get
			{
				return gz;
			}
			set
			{
				gz = value;
			}
		}
		#endregion
		#region High
		public Brimeto.Types.TU32 High
		{
			get
			{
				return ha;
			}
			set
			{
				ha = value;
			}
		}
		#endregion
		#endregion

		#region Implementation
		Brimeto.Types.TU32 gz;
		Brimeto.Types.TU32 ha;
		#endregion

		#region Constructors
		/// <summary>
		/// Both halves start as new TU32 instances, so a default value can be written or compared
		/// without hitting a null field.
		/// </summary>
		public TSyncTime( ) : base( )
		{
			gz = new Brimeto.Types.TU32( );
			ha = new Brimeto.Types.TU32( );
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Keeps the given instances as they are; both must be non-null before ToBinaryStream or
		/// Equals is called.
		/// </summary>
		public TSyncTime( Brimeto.Types.TU32 low, Brimeto.Types.TU32 high) : base( )
		{
			gz = low;
			ha = high;
		}
		#endregion

		#region Type Definitions
		/// <summary>
		/// The constant and the overridden Type_Id both return 30 and must be changed together.
		/// </summary>
		public const ushort TypeId = 30;
		public override ushort Type_Id
		{
			get
			{
				return 30;
			}
		}
		#endregion
    
        #region Equality
        /// <summary>
        /// A constant hash stays consistent with Equals, because any two instances that compare
        /// equal get the same code.
        /// </summary>
        public override int GetHashCode()
        { 
            return ( (int)0);
        }

		public override bool Equals( object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// An object of another runtime type, even a subclass, is judged by the base class
			// rather than field by field.
			if (obj.GetType() != typeof( TSyncTime))
			{
				return base.Equals( obj);
			}

			TSyncTime 	theOther = (TSyncTime)obj;

			if (gz.Equals( theOther.gz) == false)
			{
				return false;
			}
			if (ha.Equals( theOther.ha) == false)
			{
				return false;
			}
			return true;
		}


		public static bool operator == (TSyncTime a, TSyncTime b)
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


		public static bool operator != (TSyncTime a, TSyncTime b)
		{
			return !(a == b);
		}
        #endregion
        
		#region Serialization
		public override void ToBinaryStream( System.IO.BinaryWriter writer)
		{
			try
			{
				// Low goes out before High; ParseBinaryStream unpacks in this order, so swapping
				// either side breaks the round trip.
				gz.ToBinaryStream( writer);
				ha.ToBinaryStream( writer);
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
				Globals.UnPack<TU32>( reader, out gz);
				Globals.UnPack<TU32>( reader, out ha);
				// Set only after both halves unpack; any exception sets Parsed to Failed and is
				// rethrown.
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
