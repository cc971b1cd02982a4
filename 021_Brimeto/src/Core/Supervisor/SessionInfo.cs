/*
 * Describes a session as a serializable device value: an id, a description and the SessionClient
 * values in it. ToBinaryStream writes the three fields in order, and ParseBinaryStream reads them
 * back in that same order while marking Parsed as Complete or Failed. The client list is stored as
 * a TArray and exposed as a plain array through explicit casts.
 */
using System;
using System.IO;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
	[Data]
	internal class SessionInfo: DeviceValueType
	{
		// private variable declarations
		private TU32		sessionId;
		private TStringA		description;
		private TArray<SessionClient> sessionClients;

		public const ushort TypeId = 65284; 

		// constructors
		/// <summary>
		/// Default constructor for SessionInfo
		/// </summary>
		public SessionInfo()
		{
			// initialize private variables
			sessionId = new TU32();
			description = new TStringA();
			sessionClients = new TArray<SessionClient>();
		}
		
		/// <summary>
		/// Constructor for SessionInfo with properties initialized from arguments
		/// </summary>
		public SessionInfo(TU32 sessionId, TStringA description, TArray<SessionClient> sessionClients)
		{
			// initialize private variables
			this.sessionId = sessionId;
			this.description = description;
			this.sessionClients = sessionClients;
		}

		// public members properties
		public TU32						SessionId
		{
			get { return sessionId; }
			set { sessionId = value; }
		}
		
		public TStringA					Description
		{
			get { return description; }
			set { description = value; }
		}
		
		public SessionClient[]		SessionClients
		{
			get {
				// The getter and setter convert between TArray<SessionClient> and SessionClient[]
				// by explicit cast instead of handing out the field's own type.
				return (SessionClient[])sessionClients;
			}
			set { 
				sessionClients = (TArray<SessionClient>)value; 
			}
		}


		// DeviceValueType implementation
		public override ushort Type_Id
		{ 
			get { return TypeId; } 
		}


		public override int GetHashCode() { 
			return 0;
		}

		public override bool Equals(object obj) {
			if (obj == null) 
				return false;
			// As in SessionClient, only an exact SessionInfo compares fields; other types go to
			// the base comparison.
			if (obj.GetType() != typeof(SessionInfo))
				return base.Equals(obj);
			SessionInfo x = (SessionInfo)obj;
			if (!this.sessionId.Equals(x.sessionId))
				return false;
			if (!this.description.Equals(x.description))
				return false;
			// The client list is compared through TArray's own Equals, after the id and
			// description have matched.
			if (!this.sessionClients.Equals(x.sessionClients))
				return false;
			return true;
		}

		public static bool operator ==(SessionInfo a, SessionInfo b)
		{ 
			if (Object.ReferenceEquals(a,b))
				return true;
			if (((object)a == null) || ((object) b == null))
				return false;
			return a.Equals(b);
		}

		public static bool operator !=(SessionInfo a, SessionInfo b)
		{ return !(a == b); }

		// ToBinaryStream the object to the specified stream
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				sessionId.ToBinaryStream(writer);
				description.ToBinaryStream(writer);
				// The array is written last, after the id and description, which matches the read
				// order in ParseBinaryStream.
				sessionClients.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}

		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				Globals.UnPack(reader, out sessionId);
				Globals.UnPack(reader, out description);
				Globals.UnPack(reader, out sessionClients);
				// Parsed becomes Complete only after all three fields have unpacked without an
				// exception.
				Parsed = ParsedStatus.Complete;
			}
			catch (Exception)
			{
				// On failure the status is set to Failed and the exception is rethrown; fields
				// unpacked before the failing one keep their new values.
				Parsed = ParsedStatus.Failed;
				throw;
			}
		}

	}
}
