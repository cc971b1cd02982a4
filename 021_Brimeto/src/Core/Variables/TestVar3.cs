/*
 * Defines a variable made of twelve typed values, one of each kind from TU8 through TSyncTime,
 * with value equality and a binary form that is simply those fields written in sequence.
 * ToBinaryStream and ParseBinaryStream walk the fields in the same order, so that order is the
 * byte layout. Any field that is added, removed or moved must be changed in both methods together.
 * Equals compares the same twelve fields and stops at the first one that differs.
 */
using System;
using System.IO;
using System.ComponentModel;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Variables
{
   [Variable]
   internal class TestVar3 : VariableType
   {
      #region private members...

      /// <summary>
      /// Each of these fields writes and parses itself. The variable's bytes are their
      /// concatenation, with nothing added between them.
      /// </summary>
      private TU8 _ValU8;
      private TU16 _ValU16;
      private TU32 _ValU32;
      private TS8 _ValS8;
      private TS16 _ValS16;
      private TS32 _ValS32;
      private TD32 _ValD32;
      private TD64 _ValD64;
      private TBlob _ValBlob;
      private TBool _ValBool;
      private TStringA _ValString;
      private TSyncTime _ValSyncTime;

      #endregion

      #region public members...

      /// <summary>
      /// The other three test variables use different identifiers; Variable_Id returns this one.
      /// </summary>
      public const UInt16 VariableId = 6403;

      #endregion

      #region construction and destruction...

      /// <summary>
      /// default
      /// </summary>
      public TestVar3() : base()
      {
         // The starting values differ field by field. TS8, TBlob and TSyncTime use their own
         // parameterless constructors instead of an explicit value.
         _ValU8 = new TU8((byte)8);
         _ValU16 = new TU16(16);
         _ValU32 = new TU32(32);
         _ValS8 = new TS8();
         _ValS16 = new TS16(6);
         _ValS32 = new TS32(2);
         _ValD32 = new TD32(3232f);
         _ValD64 = new TD64(6464);
         _ValBlob = new TBlob();
         _ValBool = new TBool(true);
         _ValString = new TStringA("NaN");
         _ValSyncTime = new TSyncTime();
      }

      /// <summary>
      /// a specified value
      /// </summary>
      public TestVar3(TU8 valU8, TU16 valU16, TU32 valU32, TS8 valS8, TS16 valS16, TS32 valS32, 
         TD32 valD32, TD64 valD64, TBlob valBlob, TBool valBool, TStringA valString, TSyncTime valSyncTime) : base()
      {
         // Stores every argument as given, without checks, so what is passed is exactly what later
         // gets compared and written.
         _ValU8 = valU8;
         _ValU16 = valU16;
         _ValU32 = valU32;
         _ValS8 = valS8;
         _ValS16 = valS16;
         _ValS32 = valS32;
         _ValD32 = valD32;
         _ValD64 = valD64;
         _ValBlob = valBlob;
         _ValBool = valBool;
         _ValString = valString;
         _ValSyncTime = valSyncTime;
      }

      #endregion

      #region publicly accessible others...

      #region Parameters

      public TU8 ValU8
      {
         get { return _ValU8; }
         set { _ValU8 = value; }
      }

      public TU16 ValU16
      {
         get { return _ValU16; }
         set { _ValU16 = value; }
      }

      public TU32 ValU32
      {
         get { return _ValU32; }
         set { _ValU32 = value; }
      }

      public TS8 ValS8
      {
         get { return _ValS8; }
         set { _ValS8 = value; }
      }

      public TS16 ValS16
      {
         get { return _ValS16; }
         set { _ValS16 = value; }
      }

      public TS32 ValS32
      {
         get { return _ValS32; }
         set { _ValS32 = value; }
      }

      public TD32 ValD32
      {
         get { return _ValD32; }
         set { _ValD32 = value; }
      }

      public TD64 ValD64
      {
         get { return _ValD64; }
         set { _ValD64 = value; }
      }

      public TBlob ValBlob
      {
         get { return _ValBlob; }
         set { _ValBlob = value; }
      }

      public TBool ValBool
      {
         get { return _ValBool; }
         set { _ValBool = value; }
      }

      public TStringA ValString
      {
         get { return _ValString; }
         set { _ValString = value; }
      }


      public TSyncTime ValSyncTime
      {
         get { return _ValSyncTime; }
         set { _ValSyncTime = value; }
      }

      #endregion

      #endregion

      #region Overridables...

      #region Category ID

      /// <summary>
      /// Reports the constant above, so a type-level lookup and an instance-level lookup agree.
      /// </summary>
      public override UInt16 Variable_Id  { get { return VariableId; } }

      #endregion

      #region Category

      public override UInt16 Category { get { return 32; } }

      #endregion

      #region Func_InterfaceId

      /// <summary>
      /// Intercept or application function
      /// </summary>
      public override byte Func_InterfaceId { get { return 0x19; /* 25dec */ } }

      #endregion

      #region Object Methods

      /// <summary>
      /// A fixed code can never disagree with the field-by-field Equals. As a result, all instances
      /// share one hash bucket.
      /// </summary>
      public override int GetHashCode()
      {
         return (0);
      }

      /// <summary>
      /// Value comparison runs only when obj's exact runtime type is TestVar3; other types,
      /// including subclasses, go to base.Equals.
      /// </summary>
      public override bool Equals(object obj)
      {
         if (obj == null)
            return false;

         // Is it the same type?
         if (obj.GetType() != typeof(TestVar3))
            return base.Equals(obj);

         var other = (TestVar3)obj;

         // Fields are checked in declaration order, and the method returns false at the first
         // mismatch. Example: if only ValU16 differs, ValU32 through ValSyncTime are never
         // compared.
         if (!_ValU8.Equals(other._ValU8)) return false;
         if (!_ValU16.Equals(other._ValU16)) return false;
         if (!_ValU32.Equals(other._ValU32)) return false;
         if (!_ValS8.Equals(other._ValS8)) return false;
         if (!_ValS16.Equals(other._ValS16)) return false;
         if (!_ValS32.Equals(other._ValS32)) return false;
         if (!_ValD32.Equals(other._ValD32)) return false;
         if (!_ValD64.Equals(other._ValD64)) return false;
         if (!_ValBlob.Equals(other._ValBlob)) return false;
         if (!_ValBool.Equals(other._ValBool)) return false;
         if (!_ValString.Equals(other._ValString)) return false;
         if (!_ValSyncTime.Equals(other._ValSyncTime)) return false;

         return true;
      }

      /// <summary>
      /// The object casts keep these null tests as reference checks so the operator does not call
      /// itself. Only when both sides are non-null does the result come from Equals.
      /// </summary>
      public static bool operator ==(TestVar3 a, TestVar3 b)
      {
         // If both are null, or both are same instance, return true.
         if (System.Object.ReferenceEquals(a, b))
         {
            return true;
         }

         // If one is null, but not both, return false.
         if (((object)a == null) || ((object)b == null))
         {
            return false;
         }

         // Return true if the fields match:
         return a.Equals(b);
      }

      public static bool operator !=(TestVar3 a, TestVar3 b)
      {
         return (!(a == b));
      }

      #endregion

      #endregion

      #region Serialization...

      /// <summary>
      /// This order is the wire order and matches ParseBinaryStream line for line. Swapping two
      /// writes without swapping the matching reads would make each of those reads take bytes meant
      /// for another field.
      /// </summary>
      public override void ToBinaryStream(BinaryWriter writer)
      {
         try
         {
            _ValU8.ToBinaryStream(writer);
            _ValU16.ToBinaryStream(writer);
            _ValU32.ToBinaryStream(writer);
            _ValS8.ToBinaryStream(writer);
            _ValS16.ToBinaryStream(writer);
            _ValS32.ToBinaryStream(writer);
            _ValD32.ToBinaryStream(writer);
            _ValD64.ToBinaryStream(writer);
            _ValBlob.ToBinaryStream(writer);
            _ValBool.ToBinaryStream(writer);
            _ValString.ToBinaryStream(writer);
            _ValSyncTime.ToBinaryStream(writer);
         }
         catch (Exception)
         { throw; }
      }

      #endregion

      #region Parsing...

      /// <summary>
      /// Reads the fields in exactly the order ToBinaryStream writes them. The field types alone
      /// decide how many bytes each read consumes.
      /// </summary>
      public override void ParseBinaryStream(BinaryReader reader, Int32 count)
      {
         try
         {
            Globals.UnPack<TU8>(reader, out _ValU8);
            Globals.UnPack<TU16>(reader, out _ValU16);
            Globals.UnPack<TU32>(reader, out _ValU32);
            Globals.UnPack<TS8>(reader, out _ValS8);
            Globals.UnPack<TS16>(reader, out _ValS16);
            Globals.UnPack<TS32>(reader, out _ValS32);
            Globals.UnPack<TD32>(reader, out _ValD32);
            Globals.UnPack<TD64>(reader, out _ValD64);
            Globals.UnPack<TBlob>(reader, out _ValBlob);
            Globals.UnPack<TBool>(reader, out _ValBool);
            Globals.UnPack<TStringA>(reader, out _ValString);
            Globals.UnPack<TSyncTime>(reader, out _ValSyncTime);
            // Reached only after all twelve reads have returned.
            Parsed = ParsedStatus.Complete;
         }
         catch(Exception)
         {
            // After a failed read, fields read before it keep their new values, while later fields
            // keep their previous ones. Parsed is marked Failed before the exception is rethrown.
            Parsed = ParsedStatus.Failed;
            throw; 
         }
      }

      #endregion Parsing...
   }
}
