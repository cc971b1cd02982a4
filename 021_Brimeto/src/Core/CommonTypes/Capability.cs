using System;
using System.Diagnostics.CodeAnalysis;

using Brimeto.Types;
using Brimeto.Types.Data;
using Brimeto.Types.Devices;


namespace Brimeto.Core.CommonTypes
{
  /// <summary>
  /// Describes Sensor capabilities.
  /// </summary>
  /// <remarks>
  /// Only the listed <see cref="Brimeto.Core.CommonTypes.CapabilityType"/> should be used.
  /// Internal hardware functionality is not desirable.
  /// </remarks>
  [Data]
  internal class Capability : DeviceValueType
  {
    /// <summary>
    /// Field order here mirrors the serialized order in ToBinaryStream and ParseBinaryStream, which
    /// must stay in step with each other.
    /// </summary>
    private CapabilityType _type;
    private TU16 _id;
    private TBool _errorDetected;
    private TBool _calibrated;
    private TBool _userCalibrated;
    private TStringA _name;
    private TStringA _revision;
    private TStringA _serial;
    private TArray<TU16> _dependencies;

    /// <summary>
    /// Gets the type id from <see cref="Types.TypeManager"/>. 
    /// This is not the same as <seealso cref="Type"/>.
    /// </summary>
    public override UInt16 Type_Id
    {
      get
      {
        return TypeId;
      }
    }

    /// <summary>
    /// used to identify packet type in a static way
    /// </summary>
    public const UInt16 TypeId = 52;

    /// <summary>
    /// Gets hashcode.
    /// </summary>
    /// <returns>The calculated hash value.</returns>
    public override int GetHashCode()
    {
      // A constant hash stays valid while fields change through setters, but every Capability
      // lands in the same bucket of a hashed collection.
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
      // Derived types are not compared field by field; they fall through to base.Equals.
      if (obj.GetType() == typeof(Capability))
      {
        Capability p = (Capability)obj;
        if (!_type.Equals(p._type))
          return false;
        if (!_id.Equals(p._id))
          return false;
        if (!_errorDetected.Equals(p._errorDetected))
          return false;
        if (!_calibrated.Equals(p._calibrated))
          return false;
        if (!_userCalibrated.Equals(p._userCalibrated))
          return false;
        // Name, revision and serial are compared through their own Equals, so a null field on this
        // side throws rather than returning false.
        if (!_name.Equals(p._name))
          return false;
        if (!_revision.Equals(p._revision))
          return false;
        if (!_serial.Equals(p._serial))
          return false;
        // Whether two dependency lists with the same ids are equal depends on how TArray defines
        // Equals, not on this class.
        if (!_dependencies.Equals(p._dependencies))
          return false;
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
    public static bool operator ==(Capability a, Capability b)
    {
      // Casting to object keeps the null test from recursing into this operator; two nulls compare
      // equal, one null compares unequal.
      if (((object)a == null) || ((object)b == null))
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
    public static bool operator !=(Capability a, Capability b)
    {
      return !(a == b);
    }

    /// <summary>
    /// Serialize this instance to a byte stream
    /// </summary>
    /// <param name="writer"> Reader object used to write the deserialized data</param> 
    public override void ToBinaryStream(System.IO.BinaryWriter writer)
    {
      try
      {
        // The enum goes first through the CalrivoSerializeRoot helper so that ReadEnum on the
        // reading side can restore it before any other field.
        CalrivoSerializeRoot.WriteEnum<CapabilityType>(_type, writer);
        _id.ToBinaryStream(writer);
        _errorDetected.ToBinaryStream(writer);
        _calibrated.ToBinaryStream(writer);
        _userCalibrated.ToBinaryStream(writer);
        _name.ToBinaryStream(writer);
        _revision.ToBinaryStream(writer);
        _serial.ToBinaryStream(writer);
        // The dependency array is written last, after the three strings, and ParseBinaryStream
        // reads it last as well.
        _dependencies.ToBinaryStream(writer);
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Deserializes binary stream to an instance of this type
    /// </summary>
    /// <param name="reader">Reader object used to read data</param>
    /// <param name="count"> Number of bytes to read</param>
    public override void ParseBinaryStream(System.IO.BinaryReader reader, Int32 count)
    {
      try
      {
        // ReadEnum must consume exactly what WriteEnum produced, or every later field is read from
        // the wrong offset.
        _type = (CapabilityType)CalrivoSerializeRoot.ReadEnum<CapabilityType>(reader);
        Globals.UnPack(reader, out _id);
        Globals.UnPack(reader, out _errorDetected);
        Globals.UnPack(reader, out _calibrated);
        Globals.UnPack(reader, out _userCalibrated);
        Globals.UnPack(reader, out _name);
        Globals.UnPack(reader, out _revision);
        Globals.UnPack(reader, out _serial);
        Globals.UnPack(reader, out _dependencies);
        // The status becomes Complete only once every field, the dependency array included, has
        // been read.
        Parsed = ParsedStatus.Complete;
      }
      catch (Exception)
      {
        // On failure the status is marked Failed before rethrowing, so callers can tell a partial
        // parse from a complete one.
        Parsed = ParsedStatus.Failed;
        throw;
      }
    }

    /// <summary>
    /// Constructor have which all possible default types and values.
    /// </summary> 
    public Capability()
    {
      // The default type is None and every other field gets an empty instance, so serializing a
      // fresh Capability never meets a null field.
      _type = CapabilityType.None;
      _calibrated = new TBool();
      _userCalibrated = new TBool();
      _id = new TU16();
      _revision = new TStringA();
      _serial = new TStringA();
      _dependencies = new TArray<TU16>();
      _errorDetected = new TBool();
      _name = new TStringA();
    }

    /// <summary>
    /// Constructor for initializing a capability.
    /// </summary>
    /// <param name="type">the capability type</param>
    /// <param name="id">the hw id of the capability</param>
    /// <param name="errorDetected">true if a hw error is detected</param>
    /// <param name="calibrated">true if the capability is factory calibrated</param>
    /// <param name="userCalibrated">true if the capability has been calibrated in the field</param>
    /// <param name="name">the name of the capability</param>
    /// <param name="revision">the revision of the capability</param>
    /// <param name="serial">the serial number of the capability</param>
    /// <param name="dependencies">a list of unique ids (e.g. the serial number of a dependent capability)</param>
    public Capability(CapabilityType type, TU16 id, TBool errorDetected, TBool calibrated, TBool userCalibrated, TStringA name, 
      TStringA revision, TStringA serial, TArray<TU16> dependencies)
    {
      // Arguments are kept as given and not checked for null; a null surfaces only in Equals or
      // ToBinaryStream.
      _type = type;
      _id = id;
      _errorDetected = errorDetected;
      _calibrated = calibrated;
      _userCalibrated = userCalibrated;
      _name = name;
      _revision = revision;
      _serial = serial;
      _dependencies = dependencies;
    }

    /// <summary>
    /// Describe whether an error has been detected and this capability is unable to perform any action.
    /// </summary>
    /// <remarks>further dependent operations are not possible</remarks>
    public TBool ErrorDetected
    {
      get
      {
        return _errorDetected;
      }
      set
      {
        _errorDetected = value;
      }
    }

    /// <summary>
    /// Unique id for each capability. In tilted sensor, the serial number is not unique if they share an INS, thus a
    /// different number is required. The capability type is not enough, because there can be two IMU's etc.
    /// </summary>
    public TU16 Id
    {
      get
      {
        return _id;
      }
      set
      {
        _id = value;
      }
    }

    /// <summary>
    /// IMU, Logger, Cellular etc.
    /// </summary>
    public CapabilityType Type
    {
      get
      {
        return _type;
      }
      set
      {
        _type = value;
      }
    }

    /// <summary>
    /// <c>true</c> if capability is calibrated from factory
    /// </summary>
    public TBool Calibrated
    {
      get
      {
        return _calibrated;
      } set
      {
        _calibrated = value;
      }
    }

    /// <summary>
    /// <c>true</c> if capability is calibrated by user
    /// </summary>
    public TBool UserCalibrated
    {
      get
      {
        return _userCalibrated;
      }
      set
      {
        _userCalibrated = value;
      }
    }

    /// <summary>
    /// Internal name of the capability unit
    /// </summary>
    public TStringA Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
      }
    }

    /// <summary>
    /// Hardware rev of the capability unit
    /// </summary>
    public TStringA Revision
    {
      get
      {
        return _revision;
      }
      set
      {
        _revision = value;
      }
    }

    /// <summary>
    /// Serial number of the capability unit
    /// </summary>
    public TStringA Serial
    {
      get
      {
        return _serial;
      }
      set
      {
        _serial = value;
      }
    }

    /// <summary>
    /// List of all <see cref="Id"/> of capabilities which are needed to provide this capabilitiy.
    /// </summary>
    public TU16[] Dependencies
    {
      get
      {
        // The getter converts to a plain array through TArray's explicit conversion, and the
        // setter converts back; whether those conversions copy the elements is decided by TArray.
        return (TU16[])_dependencies;
      } set
      {
        _dependencies = (TArray<TU16>)value;
      }
    }
  }
}
