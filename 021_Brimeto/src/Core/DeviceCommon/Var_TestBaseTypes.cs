/*
 * Var_TestBaseTypes is a device variable that carries one value of each wire type: three unsigned
 * and three signed integer widths, TD32 and TD64, a blob, a boolean, a string, a sync time and an
 * array of TU32. ToBinaryStream writes the thirteen fields in a fixed order and ParseBinaryStream
 * reads them back in that same order, so the two lists form the wire layout and must be changed
 * together. Equality compares the fields one by one, and the hash code is the constant 0.
 */
using Brimeto.Types;

namespace Brimeto.Core.DeviceCommon
{
    using System;
    using System.IO;
    using CommonTypes;
    using Types.Devices;
    
    [Variable]
    class Var_TestBaseTypes : VariableType
    {
        #region "Constructors"
        /// <summary>
        /// Each field gets a fresh default-constructed value, so Equals and ToBinaryStream can call
        /// members on every field without meeting a null.
        /// </summary>
        public Var_TestBaseTypes()
        {
            _u8 = new TU8();
            _u16 = new TU16();
            _u32 = new TU32();
            _s8 = new TS8();
            _s16 = new TS16();
            _s32 = new TS32();
            _d32 = new TD32();
            _d64 = new TD64();
            _blob = new TBlob();
            _trueOrFalse = new TBool();
            _stringA = new TStringA();
            _syncTime = new TSyncTime();
            _array = new TArray<TU32>();
        }
        
        /// <summary>
        /// The arguments are stored as given, with no null checks; a null argument throws a
        /// NullReferenceException later, when Equals or ToBinaryStream reaches that field.
        /// </summary>
        public Var_TestBaseTypes(TU8 u8, 
                                 TU16 u16, 
                                 TU32 u32, 
                                 TS8 s8, 
                                 TS16 s16, 
                                 TS32 s32, 
                                 TD32 d32,
                                 TD64 d64,
                                 TBlob blob,
                                 TBool trueOrFalse,
                                 TStringA stringA,
                                 TSyncTime syncTime,
                                 TArray<TU32> array)
        {
            _u8 = u8;
            _u16 = u16;
            _u32 = u32;
            _s8 = s8;
            _s16 = s16;
            _s32 = s32;
            _d32 = d32;
            _d64 = d64;
            _blob = blob;
            _trueOrFalse = trueOrFalse;
            _stringA = stringA;
            _syncTime = syncTime;
            _array = array;
        }
        #endregion

        #region "Properties"
        public TU8 U8 
        {
            get { return _u8; }
            set { _u8 = value; }
        }
        public TU16 U16 
        {
            get { return _u16; }
            set { _u16 = value; }
        }
        public TU32 U32 
        {
            get { return _u32; }
            set { _u32 = value; }
        }
        public TS8 S8 
        {
            get { return _s8; }
            set { _s8 = value; }
        }
        public TS16 S16 
        {
            get { return _s16; }
            set { _s16 = value; }
        }
        public TS32 S32 
        {
            get { return _s32; }
            set { _s32 = value; }
        }
        public TD32 D32
        {
            get { return _d32; }
            set { _d32 = value; }
        }

        public TD64 D64
        {
            get { return _d64; }
            set { _d64 = value; }
        }

        public TBlob Blob 
        {
            get { return _blob; }
            set { _blob = value; }
        }
        public TBool TrueOrFalse 
        {
            get { return _trueOrFalse; }
            set { _trueOrFalse = value; }
        }

        public TStringA StringA 
        {
            get { return _stringA; }
            set { _stringA = value; }
        }

        public TSyncTime SyncTime 
        {
            get { return _syncTime; }
            set { _syncTime = value; }
        }

        /// <summary>
        /// The property is typed TU32[] while the field is TArray&lt;TU32&gt;, so both the getter
        /// and the setter depend on conversions defined by TArray.
        /// </summary>
        public TU32[] Array 
        {
            get { return _array; }
            set { _array = value; }
        }

        #endregion

        #region "Overrides"
        /// <summary>
        /// The value comes from the VariableId constant, 513, which identifies this layout; the two
        /// ends must use the same id for the same field order.
        /// </summary>
        public override ushort Variable_Id
        {
            get { return VariableId; }
        }

        public override ushort Category
        {
            get { return (ushort)DeviceCategory.Status; }
        }

        public override byte Func_InterfaceId
        {
            get { return (byte)Enums.eDestination.DeviceDeviceDriver; }
        }
        /// <summary>
        /// A constant hash keeps equal instances at equal hash codes whatever their fields hold,
        /// but every instance then falls into one hash bucket.
        /// </summary>
        public override int GetHashCode ()
        {
            return 0;    
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The exact type match means an instance of a derived type does not take the
            // field-by-field path and goes to base.Equals instead.
            if (obj.GetType() == typeof(Var_TestBaseTypes))
            {
                Var_TestBaseTypes val = obj as Var_TestBaseTypes;
                // Comparison stops at the first field whose own Equals returns false, so each
                // field type decides what equal means for it.
                if(!_u8.Equals(val._u8)) {
                    return false;
                }
                if(!_u16.Equals(val._u16)) {
                    return false;
                }
                if(!_u32.Equals(val._u32)) {
                    return false;
                }
                if(!_s8.Equals(val._s8)) {
                    return false;
                }
                if(!_s16.Equals(val._s16)) {
                    return false;
                }
                if(!_s32.Equals(val._s32)) {
                    return false;
                }
                if(!_d32.Equals(val._d32)) {
                    return false;
                }
                if(!_d64.Equals(val._d64)) {
                    return false;
                }
                if(!_blob.Equals(val._blob)) {
                    return false;
                }
                if(!_trueOrFalse.Equals(val._trueOrFalse)) {
                    return false;
                }
                if(!_stringA.Equals(val._stringA)) {
                    return false;
                }
                if(!_syncTime.Equals(val._syncTime)) {
                    return false;
                }
                if(!_array.Equals(val._array)) {
                    return false;
                }
                return true;
            }
            return base.Equals(obj);
        }
        
        /// <summary>
        /// Both null gives true, a null with b set gives false, and otherwise a.Equals(b) decides;
        /// a set with b null gives false through the null check in Equals.
        /// </summary>
        public static bool operator ==(Var_TestBaseTypes a, Var_TestBaseTypes b)
        {
            if (((object)a) == null)
            {
                if (((object)b) == null)
                    return true;
            }

            if (((object)a) == null)
            {
                return false;
            }

            return (a.Equals(b));
        }

        public static bool operator !=(Var_TestBaseTypes a, Var_TestBaseTypes b)
        {
            return !(a == b);
        }
        /// <summary>
        /// This order is the byte layout: u8, u16, u32, s8, s16, s32, d32, d64, blob, bool, string,
        /// sync time, array. Reordering it here without reordering ParseBinaryStream makes every
        /// later field read wrongly.
        /// </summary>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                _u8.ToBinaryStream(writer);
                _u16.ToBinaryStream(writer);
                _u32.ToBinaryStream(writer);
                _s8.ToBinaryStream(writer);
                _s16.ToBinaryStream(writer);
                _s32.ToBinaryStream(writer);
                _d32.ToBinaryStream(writer);
                _d64.ToBinaryStream(writer);
                _blob.ToBinaryStream(writer);
                _trueOrFalse.ToBinaryStream(writer);
                _stringA.ToBinaryStream(writer);
                _syncTime.ToBinaryStream(writer);
                _array.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace; bytes already written
                // before the failure stay in the writer.
                throw;
            }
        }
		
        /// <summary>
        /// The count argument is not used here; each UnPack call consumes exactly the bytes for its
        /// own field, in the order ToBinaryStream wrote them.
        /// </summary>
        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out _u8);
                Globals.UnPack(reader, out _u16);
                Globals.UnPack(reader, out _u32);
                Globals.UnPack(reader, out _s8);
                Globals.UnPack(reader, out _s16);
                Globals.UnPack(reader, out _s32);
                Globals.UnPack(reader, out _d32);
                Globals.UnPack(reader, out _d64);
                Globals.UnPack(reader, out _blob);
                Globals.UnPack(reader, out _trueOrFalse);
                Globals.UnPack(reader, out _stringA);
                Globals.UnPack(reader, out _syncTime);
                Globals.UnPack(reader, out _array);
                // Parsed becomes Complete only after all thirteen reads have succeeded.
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // If any read throws, Parsed is marked Failed and the exception propagates. Fields
                // read before the failure keep their new values, and the others keep their old
                // ones.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
        #endregion

        #region "Members"
        private TU8 _u8;
        private TU16 _u16;
        private TU32 _u32;
        private TS8 _s8;
        private TS16 _s16;
        private TS32 _s32;
        private TD32 _d32;
        private TD64 _d64;
        private TBlob _blob;
        private TBool _trueOrFalse;
        private TStringA _stringA;
        private TSyncTime _syncTime;
        private TArray<TU32> _array;
        /// <summary>
        /// Id 513 is also what Variable_Id reports for every instance.
        /// </summary>
        public const ushort VariableId = 513;
        #endregion
    }

}
