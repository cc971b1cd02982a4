/*
 * Describes one client in a session as a serializable device value: its client info, its kind, a
 * timeout and a temporarily-gone flag. Instances are built through either constructor or the
 * setters, compared field by field, and written to a BinaryWriter in a fixed field order.
 */
using System;
using System.IO;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
	[Data]
	internal partial class SessionClient: DeviceValueType
	{
		// private variable declarations
		private ClientInfo		client;
		private SessionClientType 		type;
		private TU32		timeout;
		private TBool		temporaryGone;

		public const ushort TypeId = 65285; 

		// constructors
		/// <summary>
		/// Default constructor for SessionClient
		/// </summary>
		public SessionClient()
		{
			// initialize private variables
			client = new ClientInfo();
			// A fresh client starts with kind Unknown and the gone flag false, so a default
			// instance still writes defined values.
			type = SessionClientType.Unknown;
			timeout = new TU32();
			temporaryGone = new TBool(false);
		}
		
		/// <summary>
		/// Constructor for SessionClient with properties initialized from arguments
		/// </summary>
		public SessionClient(ClientInfo client, SessionClientType type, TU32 timeout, TBool temporaryGone)
		{
			// initialize private variables
			this.client = client;
			// Arguments are stored as given, with no null checks; a null here makes Equals or
			// ToBinaryStream throw later.
			this.type = type;
			this.timeout = timeout;
			this.temporaryGone = temporaryGone;
		}

		// public members properties
		public ClientInfo						Client
		{
			get { return client; }
			set { client = value; }
		}
		
		public SessionClientType 					Type
		{
			get { return type; }
			set { type = value; }
		}
		
		public TU32					Timeout
		{
			get { return timeout; }
			set { timeout = value; }
		}

		public TBool					TemporaryGone
		{
			get { return temporaryGone; }
			set { temporaryGone = value; }
		}

		// DeviceValueType implementation
		public override ushort Type_Id
		{ 
			get { return TypeId; } 
		}


		public override int GetHashCode() { 
			// Every instance yields the same hash, which stays consistent with Equals even after
			// the setters change fields.
			return 0;
		}

		public override bool Equals(object obj) {
			if (obj == null) 
				return false;
			// Only an exact SessionClient compares fields; a subclass or any other type falls back
			// to the base comparison.
			if (obj.GetType() != typeof(SessionClient))
				return base.Equals(obj);
			SessionClient x = (SessionClient)obj;
			if (!this.client.Equals(x.client))
				return false;
			if (!this.type.Equals(x.type))
				return false;
			if (!this.timeout.Equals(x.timeout))
				return false;
			if (!this.temporaryGone.Equals(x.temporaryGone))
				return false;
			return true;
		}

		public static bool operator ==(SessionClient a, SessionClient b)
		{ 
			// This is also true when both sides are null, so the check below only ever sees one
			// null side.
			if (Object.ReferenceEquals(a,b))
				return true;
			if (((object)a == null) || ((object) b == null))
				return false;
			return a.Equals(b);
		}

		public static bool operator !=(SessionClient a, SessionClient b)
		{ return !(a == b); }

		// ToBinaryStream the object to the specified stream
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				client.ToBinaryStream(writer);
				// The kind is written through WriteEnum between the client and the timeout; a
				// reader must consume the fields in this same order.
				CalrivoSerializeRoot.WriteEnum<SessionClientType>(type, writer);
				timeout.ToBinaryStream(writer);
				temporaryGone.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
