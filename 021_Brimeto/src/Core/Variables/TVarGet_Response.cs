/*
 * Builds a device response that carries a variable together with a store time and a category, and
 * writes it out as bytes. The default constructor fills the three fields with fresh instances; the
 * three-argument constructor takes them as given. Either way, the properties can replace any field
 * before writing. ToBinaryStream then writes them back to back in a fixed order, so whoever reads
 * the bytes must expect StoreTime, then Category, then Variable. Nothing here adds a length or a
 * separator between them.
 */
using System;
using System.IO;
using System.ComponentModel;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Variables
{
   [Response]
   internal class TVarGet_Response : DeviceResponse<TVarGet_Response>
   {
      #region private members...

      /// <summary>
      /// These three payload fields each write themselves, so the order of the calls in
      /// ToBinaryStream fixes the byte layout, not the order of these declarations.
      /// </summary>
      private TSyncTime    _StoreTime;
      private TU16         _Category;
      private TVariable    _Variable;

      #endregion

      #region public members...

      public const byte Id = 0xEF;  // 239...

      #endregion

      #region construction and destruction...

      public TVarGet_Response() : base()
      {
         _StoreTime  = new TSyncTime();
         _Category   = new TU16();
         _Variable   = new TVariable();
      }

      /// <summary>
      /// Stores the arguments as given, with no checks, so whatever is passed here is exactly what
      /// ToBinaryStream writes later.
      /// </summary>
      public TVarGet_Response(TSyncTime storeTime, TU16 category, TVariable variable) : base()
      {
         _StoreTime  = storeTime;
         _Category   = category;
         _Variable   = variable;
      }

      #endregion

      #region publicly accessible others...

      #region Parameters

      public TSyncTime StoreTime
      {
         get { return _StoreTime; }
         set { _StoreTime = value; }
      }

      public TU16 Category
      {
         get { return _Category; }
         set { _Category = value; }
      }

      public TVariable Variable
      {
         get { return _Variable; }
         set { _Variable = value; }
      }

      #endregion

      #endregion

      #region Overridables...

      #region IsInternal

      [DefaultValue(false)]
      public override bool IsInternal { get { return false; } }

      #endregion

      #region Func_Id

      /// <summary>
      /// TCM function ID
      /// </summary>
      public override byte Func_Id { get { return TVarGet_Response.Id; } }

      #endregion

      #region Func_Name

      /// <summary>
      /// Name of TCM function
      /// </summary>
      public override string Func_Name { get { return "TVarGet"; } }

      #endregion

      #region Func_InterfaceId

      /// <summary>
      /// Intercept or application function
      /// </summary>
      public override byte Func_InterfaceId { get { return 0x19; /* 25dec */ } }

      #endregion

      #region DefaultTimeOut

      /// <summary>
      /// Default timeout (in seconds) for the request / response 
      /// transaction.
      /// </summary>
      public override TU16 DefaultTimeOut  { get { return new TU16(2); } }

      #endregion

      #endregion

      #region Serialization...

      /// <summary>
      /// The bare rethrow keeps the original stack trace. If a later field fails, the bytes already
      /// written by earlier fields stay in the writer's stream.
      /// </summary>
      public override void ToBinaryStream(BinaryWriter writer)
      {
         try
         {
            // NOTE: three parameters, each of which serializes itself..
            //
            _StoreTime.ToBinaryStream(writer);
            _Category.ToBinaryStream(writer);
            _Variable.ToBinaryStream(writer);
         }
         catch (Exception )
         { throw; }
      }

      #endregion
   }
}
