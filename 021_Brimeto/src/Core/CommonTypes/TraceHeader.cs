using System;
using System.IO;
using Brimeto.Core;
using Brimeto.Types;
using Brimeto.Types.Data;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonTypes
{
	/// <summary>
	/// This data type is used to provide common header information in a Brimeto data structure
	/// </summary>
	/// <remarks>This is being extended to include TrimTalk header; it is backwardly compatible</remarks>
	[Data]
	internal class TraceHeader : DeviceValueType
	{
		/// <summary>
		/// Fields are written and read in declaration order below; that order is the wire layout,
		/// so reordering fields here must be matched in both ToBinaryStream and ParseBinaryStream.
		/// </summary>
		private TU32
			_deviceSerial; //Device serial number of sensor connected


		private TSyncTime _timestamp;	   ///<Time</param>
		private TU16 _dataTypeId; ///<data type ID of subsequent data; this is used if array is set to 0</param>
		private TU16 _traceChannel;	///<output channel that supplies the trace</param>
		private TU16 _traceCode;	///<numerical code for device trace was made with, or a value of 0</param>
		private TU16 _presentation;	///<0 = std binary layout, 1 = ASCII TrimTalk string, 2=Jupiter Management System Binary Format, $FFFF=other, e.g. raw</param>

		//<what produced data - this is set here to simplify coding in drivers</param>
		private TU8 _deviceType;
		private TBool _isArray;	///<true = trace type is subsequent data structure array false=1 or more elements</param>	  
		private TU16 _reserved1;	///<reserved reserved reserved</param>
		private TU32 _reserved2;	///<reserved reserved reserved reserved</param>

		/// <summary>
		/// Type id constant.
		/// </summary>
		public const ushort TypeId = 1040;

		/// <summary>
		/// Default constructor
		/// </summary>
		public TraceHeader()
		{
			// Every field gets a default instance so that Equals and ToBinaryStream can call
			// members on each field without null checks.
			_deviceSerial = new TU32();
			_timestamp = new TSyncTime();
			_dataTypeId = new TU16();
			_traceChannel = new TU16();
			_traceCode = new TU16();
			_presentation = new TU16();
			_deviceType = new TU8();
			_isArray = new TBool();
			_reserved1 = new TU16();
			_reserved2 = new TU32();
		}

		/// <summary>
		/// Parameterized constructor
		/// </summary>
		/// <param name="deviceSerial"></param>
		/// <param name="timestamp"></param>
		/// <param name="dataTypeId"></param>
		/// <param name="traceChannel"></param>
		/// <param name="traceCode"></param>
		/// <param name="presentation"></param>
		/// <param name="deviceType"></param>
		/// <param name="isArray"></param>
		/// <param name="reserved1"></param>
		/// <param name="reserved2"></param>
		public TraceHeader(TU32 deviceSerial, TSyncTime timestamp, TU16 dataTypeId,
			TU16 traceChannel, TU16 traceCode,
			TU16 presentation, TU8 deviceType, TBool isArray, TU16 reserved1, TU32 reserved2)
		{
			// The arguments are stored as given, with no null check, so a null argument will only
			// fail later in Equals or ToBinaryStream.
			_deviceSerial = deviceSerial;
			_timestamp = timestamp;
			_dataTypeId = dataTypeId;
			_traceChannel = traceChannel;
			_traceCode = traceCode;
			_presentation = presentation;
			_deviceType = deviceType;
			_isArray = isArray;
			_reserved1 = reserved1;
			_reserved2 = reserved2;
		}

		/// <summary>
		/// Device Serial number of sensor connected.
		/// </summary>
		public TU32 DeviceSerial
		{
			get { return _deviceSerial; }
			set { _deviceSerial = value; }
		}

		/// <summary>
		/// Timestamp.
		/// </summary>
		public TSyncTime Timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}

		/// <summary>
		/// Data Type Id.
		/// </summary>
		public TU16 DataTypeId
		{
			get { return _dataTypeId; }
			set { _dataTypeId = value; }
		}

		/// <summary>
		/// Trace channel.
		/// </summary>
		public TU16 TraceChannel
		{
			get { return _traceChannel; }
			set { _traceChannel = value; }
		}

		/// <summary>
		/// Trace code.
		/// </summary>
		public TU16 TraceCode
		{
			get { return _traceCode; }
			set { _traceCode = value; }
		}

		/// <summary>
		/// Presentation.
		/// </summary>
		public TU16 Presentation
		{
			get { return _presentation; }
			set { _presentation = value; }
		}

		/// <summary>
		/// Device Type.
		/// </summary>
		public TU8 DeviceType
		{
			get { return _deviceType; }
			set { _deviceType = value; }
		}

		/// <summary>
		/// Is Array.
		/// </summary>
		public TBool IsArray
		{
			get { return _isArray; }
			set { _isArray = value; }
		}

		/// <summary>
		/// Reserved1.
		/// </summary>
		public TU16 Reserved1
		{
			get { return _reserved1; }
			set { _reserved1 = value; }
		}

		/// <summary>
		/// Reserved2.
		/// </summary>
		public TU32 Reserved2
		{
			get { return _reserved2; }
			set { _reserved2 = value; }
		}

		/// <summary>
		/// Gets the type id from <see cref="Types.TypeManager"/>.
		/// This is not the same as <seealso cref="Type"/>.
		/// </summary>
		public override ushort Type_Id => TypeId;

		/// <summary>
		/// Gets hashcode.
		/// </summary>
		/// <returns>The calculated hash value.</returns>
		public override int GetHashCode()
		{
			// A constant hash keeps equal instances in the same bucket even though fields are
			// mutable, at the cost of every instance colliding in hashed collections.
			return 0;
		}

		/// <summary>
		/// Gets  the value indicating whether this instance and a specified object have the same type and value.
		/// </summary>
		/// <param name="obj">An object type for comparison.</param>
		/// <returns>True or False if the instance and object have the same type and value or not.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			// Only an exact TraceHeader matches here; a derived type falls through to base.Equals,
			// so it is never compared field by field.
			if (obj.GetType() == typeof(TraceHeader))
			{
				TraceHeader p = (TraceHeader)obj;
				// Every field takes part in equality, the reserved ones included, so two headers
				// that differ only in reserved bits are unequal.
				if (!_deviceSerial.Equals(p._deviceSerial))
				{
					return false;
				}

				if (!_timestamp.Equals(p._timestamp))
				{
					return false;
				}

				if (!_dataTypeId.Equals(p._dataTypeId))
				{
					return false;
				}

				if (!_traceChannel.Equals(p._traceChannel))
				{
					return false;
				}

				if (!_traceCode.Equals(p._traceCode))
				{
					return false;
				}

				if (!_presentation.Equals(p._presentation))
				{
					return false;
				}

				if (!_deviceType.Equals(p._deviceType))
				{
					return false;
				}

				if (!_isArray.Equals(p._isArray))
				{
					return false;
				}

				if (!_reserved1.Equals(p._reserved1))
				{
					return false;
				}

				if (!_reserved2.Equals(p._reserved2))
				{
					return false;
				}

				return true;
			}

			else return base.Equals(obj);
		}

		/// <summary>
		/// Checks for equality.
		/// </summary>
		/// <param name="a">Lhs value.</param>
		/// <param name="b">Rhs value.</param>
		/// <returns>True if all items are equal.</returns>
		public static bool operator ==(TraceHeader a, TraceHeader b)
		{
			// The casts to object avoid calling this operator again; Object.Equals gives true only
			// when both sides are null.
			if ((object)a == null || (object)b == null)
			{
				return Object.Equals(a, b);
			}

			return a.Equals(b);
		}

		/// <summary>
		/// Checks for in equality.
		/// </summary>
		/// <param name="a">Lhs value.</param>
		/// <param name="b">Rhs value.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(TraceHeader a, TraceHeader b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Serialize this instance to a byte stream
		/// </summary>
		/// <param name="writer"> Reader object used to write the deserialized data</param>
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// This order must match the UnPack sequence in ParseBinaryStream exactly, since
				// nothing in the stream marks field boundaries.
				_deviceSerial.ToBinaryStream(writer);
				_timestamp.ToBinaryStream(writer);
				_dataTypeId.ToBinaryStream(writer);
				_traceChannel.ToBinaryStream(writer);
				_traceCode.ToBinaryStream(writer);
				_presentation.ToBinaryStream(writer);
				_deviceType.ToBinaryStream(writer);
				_isArray.ToBinaryStream(writer);
				_reserved1.ToBinaryStream(writer);
				_reserved2.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				// Rethrowing with a bare throw keeps the original stack trace; a partial header
				// may already be in the writer.
				throw;
			}
		}

		/// <summary>
		/// Deserializes binary stream to an instance of this type
		/// </summary>
		/// <param name="reader">Reader object used to read data</param>
		/// <param name="count"> Number of bytes to read</param>
		public override void ParseBinaryStream(BinaryReader reader, Int32 count)
		{
			try
			{
				// Fields are read back in the same order they are written; count is not consulted,
				// so each field's own size decides how much is consumed.
				Globals.UnPack(reader, out _deviceSerial);
				Globals.UnPack(reader, out _timestamp);
				Globals.UnPack(reader, out _dataTypeId);
				Globals.UnPack(reader, out _traceChannel);
				Globals.UnPack(reader, out _traceCode);
				Globals.UnPack(reader, out _presentation);
				Globals.UnPack(reader, out _deviceType);
				Globals.UnPack(reader, out _isArray);
				Globals.UnPack(reader, out _reserved1);
				Globals.UnPack(reader, out _reserved2);
				// Complete is set only after all ten fields are read, so a short stream leaves
				// Failed and the fields read so far overwritten.
				Parsed = ParsedStatus.Complete;
			}
			catch (Exception)
			{
				Parsed = ParsedStatus.Failed;
				throw;
			}
		}
	}
}
