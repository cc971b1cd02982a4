/*
 * Holds a protocol header of four byte-valued fields: two key bytes, a type and a version. The
 * header is written to a binary stream and parsed back in that fixed order. Equality compares the
 * four fields one by one, and the == and != operators use that comparison once nulls are handled.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.XnpProtocol
{
[Data]
internal class TcpHeader: DeviceValueType
{
    public const ushort TypeId = 29972;



    /// <summary>
    /// Starts with fixed key bytes 77 and 83 and a zeroed type and version, which a header keeps
    /// unless the setters or ParseBinaryStream replace them.
    /// </summary>
    public TcpHeader()
    {
      this.m_cKeyA = new TU8((byte) 77);
      this.m_cKeyB = new TU8((byte) 83);
      this.m_cType = new TU8((byte) 0);
      this.m_cVersion = new TU8((byte) 0);
    }

    public TcpHeader(TU8 m_CKeyA, TU8 m_CKeyB, TU8 m_CType, TU8 m_CVersion)
    {
      m_cKeyA = m_CKeyA;
      m_cKeyB = m_CKeyB;
      m_cType = m_CType;
      m_cVersion = m_CVersion;
    }

    #region Properties

    private TU8 m_cKeyA;

    public TU8 M_CKeyA
    {
      get { return m_cKeyA; }
      set { m_cKeyA = value; }
    }
    private TU8 m_cKeyB;

    public TU8 M_CKeyB
    {
      get { return m_cKeyB; }
      set { m_cKeyB = value; }
    }
    private TU8 m_cType;

    public TU8 M_CType
    {
      get { return m_cType; }
      set { m_cType = value; }
    }
    private TU8 m_cVersion;

    public TU8 M_CVersion
    {
      get { return m_cVersion; }
      set { m_cVersion = value; }
    }

    #endregion

    /// <summary>
    /// Every instance reports the same TypeId constant, whatever its field values.
    /// </summary>
    public override ushort Type_Id
    {
        get
        {
          return TcpHeader.TypeId;
        }
    }

    #region Code

    /// <summary>
    /// Every instance hashes to 0, so two headers that Equals treats as equal always hash alike,
    /// even after a setter changes a field.
    /// </summary>
    public override int GetHashCode ( )
    {
       return 0;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        //Check for the same type
        if (obj.GetType() != typeof(TcpHeader))
            return base.Equals(obj);

        // The type check above is exact, so an instance of a subclass also falls back to
        // base.Equals instead of reaching this field comparison.
        var newObj = (TcpHeader) obj;


        if (!m_cKeyA.Equals(newObj.m_cKeyA))
            return false;


        if (!m_cKeyB.Equals(newObj.m_cKeyB))
            return false;


        if (!m_cType.Equals(newObj.m_cType))
            return false;


        if (!m_cVersion.Equals(newObj.m_cVersion))
            return false;


        return true;
    }

    static public bool operator == (TcpHeader a, TcpHeader b)
    {
        // The object casts keep these null tests from calling this operator again; two nulls give
        // true, and one null gives false.
        if ((object) a == null || (object) b == null)
           return (object) a == (object) b;

        return a.Equals(b);

    }

    static public bool operator != (TcpHeader a, TcpHeader b)
    {
      return !( a == b ) ;
    }

    #endregion

    #region DeviceValueType methods

    public override void ToBinaryStream(BinaryWriter writer)
    {
      try
      {
        // Fields go out in the same order ParseBinaryStream reads them back; changing one order
        // without the other misreads every field after the change.
        m_cKeyA.ToBinaryStream(writer);
        m_cKeyB.ToBinaryStream(writer);
        m_cType.ToBinaryStream(writer);
        m_cVersion.ToBinaryStream(writer);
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
        Globals.UnPack(reader, out m_cKeyA);
        Globals.UnPack(reader, out m_cKeyB);
        Globals.UnPack(reader, out m_cType);
        Globals.UnPack(reader, out m_cVersion);
        Parsed = ParsedStatus.Complete;
      }
      catch (Exception)
      {
        // Marks the header as failed before the exception propagates, so a partly filled header is
        // flagged instead of looking complete.
        Parsed = ParsedStatus.Failed;
        throw;
      }
    }
    #endregion
}
}
