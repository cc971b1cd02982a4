namespace Brimeto.Ems.IoImpl.Rtd
{
   using System;
   using System.Linq;
   using System.Runtime.InteropServices;  //Marshal function
   using System.IO;    //Stream
   using Brimeto.Ems.IoImpl.Rtd;

   /// Rtd API Utilities
   /// These are simply conveniance functions and constants


   //Rtd Constants
   class RtdUtils
   {
      /// <summary>
      /// MISSING_VALUE lies far below MISSING_LIMIT, so a test against the limit still catches
      /// values that have drifted slightly through arithmetic.
      /// </summary>
      public static Double MISSING_VALUE = -9.99e27;    // Special Double value to indicate missing/untested/unknown data
                                                         // checking vs MISSING_LIMIT is better than checking for exact value
      public static Double MISSING_LIMIT = -9.99e7;     // A value greater than this is known, less than this is a missing value
      public static Double RTD_BAD_VALUE = -9999.0;     // alternate bad value option

      public static int RTD_ROW_MAX = 1000;     // maximum number of tables or rows in a table on a device
      public static int RTD_COLUMN_MAX = 1000;  // maximum number of columns in a table on a device


      /// Return a byte array from a structure. The structure must have the correct pack value and must only contain value types
      public static byte[] GetBytesFromStruct<T>(T stru) where T : struct
      {
         // The size comes from the marshalled layout, not the managed layout, so pack settings
         // decide the byte count.
         int length = Marshal.SizeOf(stru);
         byte[] array = new byte[length];

         IntPtr pointer = Marshal.AllocHGlobal(length);
         // fDeleteOld is false because the block is freshly allocated and holds no earlier
         // structure to release.
         Marshal.StructureToPtr(stru, pointer, false);
         Marshal.Copy(pointer, array, 0, length);
         Marshal.FreeHGlobal(pointer);

         return array;
      }

      /// Return a structure from a byte array. The structure must have the correct pack value and must only contain value types
      public static T GetStructFromBytes<T>(byte[] bytes) where T : struct
      {
         // The array is pinned so the collector cannot move it while PtrToStructure reads from its
         // address. The array must hold at least Marshal.SizeOf(T) bytes.
         GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
         try
         {
            return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
         }
         finally
         {
            handle.Free();
         }
      }

      /// convert coordinate Double value in radians into a string of tenths of a degree,
      /// with the hemisphere letter inserted before the last digit
      /// e.g. 45.232degs would become 045N2
      public static string CoordAsString(Double coord, string suffixes)
      {
         string coordStr;

         // convert coord to tenths of a degree, rounded to nearest
         int icoordmin = (int)((coord * 1800.0 / System.Math.PI) + (coord < 0 ? -0.5 : 0.5));

         // format to 000D0
         if (icoordmin < 0)
         {
            // The sign is carried by the hemisphere letter, so only the magnitude is formatted.
            icoordmin = 0 - icoordmin;
            coordStr = icoordmin.ToString("0000");
            // Negative values take the second character of suffixes, so suffixes must have at
            // least two characters or Substring throws.
            coordStr = coordStr.Insert(3, suffixes.Substring(1, 1));
         }
         else
         {
            // For example, 0.7894 rad is about 45.23 degrees, which becomes 452 tenths. That
            // formats as "0452", and inserting the letter at index 3 gives "045N2".
            coordStr = icoordmin.ToString("0000");
            coordStr = coordStr.Insert(3, suffixes.Substring(0, 1));
         }

         return coordStr;
      } //CoordAsString()


      ///set bDifferent if angle a != b by compare in limits IsZeroAngle
      public static void UpdateIfDifferentAngle(ref Double a, Double b, ref Boolean bDifferent, Boolean updateParamsWithChanges)
      {
         // bDifferent is only ever set to true here and never cleared. This lets one flag collect
         // changes across many calls. A NaN difference fails the tolerance test and counts as
         // different.
         if (!IsZeroAngle(a - b))
         {
            if (updateParamsWithChanges)
            {
               a = b;
            }
            bDifferent = true;
         }
      }

      /// Returns true if angle is smaller than the angle tolerance
      public static Boolean IsZeroAngle(Double angle)
      {
         // The comparison is strict, so a difference exactly equal to the tolerance is not treated
         // as zero.
         return (Math.Abs(angle)) < 2.420e-11;
      }

      ///set bDifferent if distance a != b by compare in limits IsZeroDistance
      public static void UpdateIfDifferentDistance(ref Double a, Double b, ref Boolean bDifferent, Boolean updateParamsWithChanges)
      {
         if (!IsZeroDistance(a - b))
         {
            if (updateParamsWithChanges)
            {
               a = b;
            }
            bDifferent = true;
         }
      }

      /// Zero distance considered anything smaller than the distance tolerance
      public static Boolean IsZeroDistance(Double distance)
      {
         return (Math.Abs(distance)) < 1.0e-3;
      }

      ///set bDifferent if scaleFactor a != b by compare in limits IsZeroScaleFactor 
      public static void UpdateIfDifferentScaleFactor(ref Double a, Double b, ref Boolean bDifferent, Boolean updateParamsWithChanges)
      {
         if (!IsZeroScaleFactor(a - b))
         {
            if (updateParamsWithChanges)
            {
               a = b;
            }
            bDifferent = true;
         }
      }

      /// Zero scale factor considered anything smaller than the scale factor tolerance
      public static Boolean IsZeroScaleFactor(Double sf)
      {
         return (Math.Abs(sf)) < 1.0e-8;
      }

      /// set bDifferent if value a != b by exactly compare
      public static void UpdateIfDifferentByte(ref Byte a, Byte b, ref Boolean bDifferent, Boolean updateParamsWithChanges)
      {
         // Bytes are compared exactly because integer values have no rounding to tolerate.
         if (a != b)
         {
            if (updateParamsWithChanges)
            {
               a = b;
            }
            bDifferent = true;
         }
      }

      /// set bDifferent if value a != b by compare exactly
      public static void UpdateIfDifferentInt(ref Int32 a, Int32 b, ref Boolean bDifferent, Boolean updateParamsWithChanges)
      {
         if (a != b)
         {
            if (updateParamsWithChanges)
            {
               a = b;
            }
            bDifferent = true;
         }
      }

      ///set bDifferent if value a != b by compare in limits Double.Epsilon
      public static void UpdateIfDifferentDouble(ref Double a, Double b, ref Boolean bDifferent, Boolean updateParamsWithChanges)
      {
         // Double.Epsilon is the smallest positive double, so in practice any nonzero difference
         // is flagged. A NaN difference compares false and is never flagged.
         if (Math.Abs(a - b) > Double.Epsilon)
         {
            if (updateParamsWithChanges)
            {
               a = b;
            }
            bDifferent = true;
         }
      }

   }
}
