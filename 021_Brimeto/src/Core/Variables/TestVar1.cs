/*
 * Defines a variable that holds a single TU32 value, compares by that value and uses the value
 * alone as its binary form. The default constructor starts it at 42. ToBinaryStream writes the
 * value, and ParseBinaryStream reads it back through Globals.UnPack and records Complete or Failed
 * in Parsed.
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
   internal class TestVar1 : VariableType
   {
      #region private members...

      private TU32 _Value;

      #endregion

      #region public members...

      /// <summary>
      /// Declared as a constant so the identifier can be read without an instance; Variable_Id
      /// returns it.
      /// </summary>
      public const UInt16 VariableId = 6401;

      #endregion

      #region construction and destruction...

      public TestVar1() : base()
      {
         _Value = new TU32(42);
      }

      public TestVar1(TU32 value) : base()
      {
         _Value = value;
      }

      #endregion

      #region publicly accessible others...

      #region Parameters

      public TU32 Value
      {
         get { return _Value; }
         set { _Value = value; }
      }  

      #endregion

      #endregion

      #region Overridables...

      #region Category ID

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
      /// A constant hash code always agrees with the value-based Equals, because equal instances
      /// get the same code. The cost is that every instance shares one hash bucket.
      /// </summary>
      public override int GetHashCode()
      {
         return (0);
      }

      /// <summary>
      /// Compares by value only when obj is exactly TestVar1; any other type, including a subclass,
      /// falls back to the base class comparison.
      /// </summary>
      public override bool Equals(object obj)
      {
         if(obj == null)
            return (false);

         // Is it the same type?
         if(obj.GetType() != typeof(TestVar1))
            return base.Equals(obj);

         var other = (TestVar1)obj;
         if (!_Value.Equals(other._Value))
            return (false);

         return (true);
      }

      /// <summary>
      /// The casts to object make the null checks compare references instead of calling this
      /// operator again. Example: comparing a non-null instance with null fails ReferenceEquals,
      /// then meets the null check and returns false.
      /// </summary>
      public static bool operator == (TestVar1 a, TestVar1 b)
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

      public static bool operator != (TestVar1 a, TestVar1 b)
      {
         return(!(a == b));
      }

      #endregion

      #endregion

      #region Serialization...

      public override void ToBinaryStream(BinaryWriter writer)
      {
         try
         {
            _Value.ToBinaryStream(writer);
         }
         catch (Exception)
         { throw; }
      }

      #endregion

      #region Parsing...

      /// <summary>
      /// Reads the single value that ToBinaryStream writes. On failure, Parsed is set to Failed
      /// before the rethrow, so a caller that catches the exception can still see the status.
      /// </summary>
      public override void ParseBinaryStream(BinaryReader reader, Int32 count)
      {
         try
         {
            Globals.UnPack<TU32>(reader, out _Value);
            Parsed = ParsedStatus.Complete;
         }
         catch(Exception)
         {
            Parsed = ParsedStatus.Failed;
            throw; 
         }
      }

      #endregion Parsing...
   }
}
