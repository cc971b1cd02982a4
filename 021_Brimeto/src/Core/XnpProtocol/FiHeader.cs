/*
 * Holds the seven fields of a request header, compares two headers field by field, and writes them
 * to a BinaryWriter in declaration order. Every instance reports the fixed type id 44514. Headers
 * are built either empty through the default constructor or from seven given values, then read and
 * changed through plain properties.
 */
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.XnpProtocol
{
	[Data]
	internal partial class FiHeader : DeviceValueType
	{
		TU8 _mInterfaceId;
		FiMessageType _mMessageType;
		TU8 _mMessageId;
		TU16 _mTimeout;
		TU8 _mCommandHandle;
		RequestStatus _mRequestStatus;
		TU8 _mDataOffset;

		public const ushort TypeId = 44514;

		public FiHeader()
		{
			// Each numeric field starts as its own new instance rather than a null reference, so
			// Equals and ToBinaryStream can call into every field of a default header.
			_mInterfaceId = new TU8();
			
			
			
			
			_mCommandHandle = new TU8();
			_mMessageId = new TU8();
			_mRequestStatus = RequestStatus.Ok;
			_mDataOffset = new TU8();
			_mMessageType = FiMessageType.None;
			_mTimeout = new TU16();
			
		}

		/// <summary>
		/// Stores each argument as given, with no checks or copies.
		/// </summary>
		public FiHeader(TU8 interfaceId, FiMessageType messageType, TU8 messageId, TU16 timeout, TU8 commandHandle, RequestStatus requestStatus, TU8 dataOffset)
		{
			_mInterfaceId = interfaceId;
			_mMessageType = messageType;
			_mMessageId = messageId;
			_mTimeout = timeout;
			_mCommandHandle = commandHandle;
			_mRequestStatus = requestStatus;
			_mDataOffset = dataOffset;
		}

		public TU8 InterfaceId
		{
			get { return _mInterfaceId; }
			set { _mInterfaceId = value; }
		}

		public FiMessageType MessageType
		{
			get { return _mMessageType; }
			set { _mMessageType = value; }
		}

		public TU8 MessageId
		{
			get { return _mMessageId; }
			set { _mMessageId = value; }
		}

		public TU16 Timeout
		{
			get { return _mTimeout; }
			set { _mTimeout = value; }
		}

		public TU8 CommandHandle
		{
			get { return _mCommandHandle; }
			set { _mCommandHandle = value; }
		}

		public RequestStatus RequestStatus
		{
			get { return _mRequestStatus; }
			set { _mRequestStatus = value; }
		}

		public TU8 DataOffset
		{
			get { return _mDataOffset; }
			set { _mDataOffset = value; }
		}

		/// <summary>
		/// Returns the constant TypeId, the same for every FiHeader.
		/// </summary>
		public override ushort Type_Id
		{
			get { return TypeId; }
		}
		
		/// <summary>
		/// Every header hashes to 0, so two headers that Equals calls equal always share a hash
		/// code.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
				
			// An object of any other exact type, a subclass included, goes to the base comparison
			// rather than being rejected here.
			if (obj.GetType() != typeof(FiHeader))
				return base.Equals(obj);
				
			var v = (FiHeader) obj;
			
			// Fields are compared in declaration order, and the first mismatch returns false.
			if (!_mInterfaceId.Equals(v._mInterfaceId))
				return false;
			
			if (!_mMessageType.Equals(v._mMessageType))
				return false;
			
			if (!_mMessageId.Equals(v._mMessageId))
				return false;
			
			if (!_mTimeout.Equals(v._mTimeout))
				return false;
			
			if (!_mCommandHandle.Equals(v._mCommandHandle))
				return false;
			
			if (!_mRequestStatus.Equals(v._mRequestStatus))
				return false;
			
			if (!_mDataOffset.Equals(v._mDataOffset))
				return false;
			
			return true;
		}
		
		public static bool operator== (FiHeader a,FiHeader b)
		{
			// The casts to object make these reference null checks instead of calls back into this
			// operator.
			if ((object) a == null && (object) b == null)
				return true;
					
			if ((object) a == null)
				return false;
				
			// With a non-null a, a null b reaches Equals and yields false.
			return a.Equals(b);
		}

		public static bool operator!= (FiHeader a,FiHeader b)
		{
			return !(a == b);
		}
		
		/// <summary>
		/// Writes the seven fields in declaration order, with the two enums going through
		/// CalrivoSerializeRoot.WriteEnum, so any reader must take them in this same order.
		/// </summary>
		public override void ToBinaryStream(System.IO.BinaryWriter writer)
		{
			try
			{
				_mInterfaceId.ToBinaryStream(writer);
				CalrivoSerializeRoot.WriteEnum<FiMessageType>(_mMessageType, writer);
				_mMessageId.ToBinaryStream(writer);
				_mTimeout.ToBinaryStream(writer);
				_mCommandHandle.ToBinaryStream(writer);
				CalrivoSerializeRoot.WriteEnum<RequestStatus>(_mRequestStatus, writer);
				_mDataOffset.ToBinaryStream(writer);
			} catch (System.Exception)
			{
				// Rethrows the exception unchanged, keeping its original stack trace.
				throw;
			}
		}
	}
}
