/*
 * A variable holding a single TStringA named IpAddr, identified as variable 519 in category 32
 * under interface id 2. It writes the string with the TStringA's own writer and reads it back with
 * UnPack. Two instances compare equal when their strings do by TStringA.Equals.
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
	internal class Var_Test101 : VariableType
	{
		#region Properties
		#region IpAddr
		public TStringA IpAddr
		{
			get
			{
				return gx;
			}
			set
			{
				gx = value;
			}
		}
		#endregion
		#endregion

		#region Implementation
		TStringA gx;
		#endregion

		#region Constructors
		public Var_Test101( ) : base( )
		{
			gx = new TStringA( "192.168.0.1" );
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Stores the given TStringA reference as it is; it must be non-null before serialization
		/// or comparison.
		/// </summary>
		public Var_Test101( TStringA ipAddr) : base( )
		{
			gx = ipAddr;
		}
		#endregion

		#region Variable Definitions
		/// <summary>
		/// Must match the 519 that Variable_Id returns.
		/// </summary>
		public const ushort VariableId = 519;
		public override ushort Variable_Id
		{
			get
			{
				return 519;
			}
		}
		
		public override ushort Category
		{
			get 
			{ 
				return ( 32); 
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
        /// Returns the same value for every instance, which keeps it consistent with Equals.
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
			// Objects of any other runtime type are compared by the base class instead of by
			// IpAddr.
			if (obj.GetType() != typeof( Var_Test101))
			{
				return base.Equals( obj);
			}

			Var_Test101 	theOther = (Var_Test101)obj;

			if (gx.Equals( theOther.gx) == false)
			{
				return false;
			}
			return true;
		}


		public static bool operator == (Var_Test101 a, Var_Test101 b)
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


		public static bool operator != (Var_Test101 a, Var_Test101 b)
		{
			return !(a == b);
		}
        #endregion
        
		#region Serialization
		public override void ToBinaryStream( System.IO.BinaryWriter writer)
		{
			try
			{
				gx.ToBinaryStream( writer);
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
				// The string is read by UnPack into gx. Parsed becomes Complete only if this
				// returns; otherwise it becomes Failed and the exception propagates.
				Globals.UnPack<TStringA>( reader, out gx);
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
