/*
 * Defines a variable that holds a TArray of TU32 values, with equality and a binary form both
 * delegated to that array wrapper. The wrapper writes itself in ToBinaryStream and is rebuilt by
 * Globals.UnPack in ParseBinaryStream, so its own encoding is what appears in the stream. The
 * Value property exposes the field as a plain TU32 array.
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
   internal class TestVar4 : VariableType
   {
      #region private members...

      /// <summary>
      /// Kept as TArray&lt;TU32&gt; rather than a plain array, so it can be written and unpacked as
      /// a single unit.
      /// </summary>
      private TArray<TU32> _Value;

      #endregion

      #region public members...

      public const UInt16 VariableId = 6404;

      #endregion

      #region construction and destruction...

      public TestVar4() : base()
      {
         // Starts with whatever the TArray parameterless constructor produces.
         _Value = new TArray<TU32>();
      }

      public TestVar4(TArray<TU32> value) : base()
      {
         _Value = value;
      }

      #endregion

      #region publicly accessible others...

      #region Parameters

      /// <summary>
      /// The getter and setter rely on conversions between TArray&lt;TU32&gt; and TU32[] defined
      /// outside this class. Each set replaces the whole field rather than individual elements.
      /// </summary>
      public TU32[] Value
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
      /// A constant code keeps hashing consistent with the array-based Equals. Every instance lands
      /// in the same bucket.
      /// </summary>
      public override int GetHashCode()
      {
         return (0);
      }

      /// <summary>
      /// Value comparison applies only when obj is exactly TestVar4; any other type, subclasses
      /// included, is left to base.Equals.
      /// </summary>
      public override bool Equals(object obj)
      {
         if(obj == null)
            return (false);

         // Is it the same type?
         if(obj.GetType() != typeof(TestVar4))
            return base.Equals(obj);

         var other = (TestVar4)obj;
         // Whether two arrays match is decided entirely by TArray<TU32>.Equals; no
         // element-by-element loop happens here.
         if (!_Value.Equals(other._Value))
            return (false);

         return (true);
      }

      /// <summary>
      /// The casts to object keep the null tests from re-entering this operator. Example: a
      /// non-null instance compared with null returns false at the null check.
      /// </summary>
      public static bool operator == (TestVar4 a, TestVar4 b)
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

      public static bool operator != (TestVar4 a, TestVar4 b)
      {
         return(!(a == b));
      }

      #endregion

      #endregion

      #region Serialization...

      /// <summary>
      /// Writes the array as one unit, in whatever form TArray&lt;TU32&gt; uses for its own bytes.
      /// </summary>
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
      /// Unpacks the whole array as one value through TArray's own parsing. On failure, Parsed is
      /// set to Failed before the rethrow.
      /// </summary>
      public override void ParseBinaryStream(BinaryReader reader, Int32 count)
      {
         try
         {
            Globals.UnPack<TArray<TU32>>(reader, out _Value);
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
