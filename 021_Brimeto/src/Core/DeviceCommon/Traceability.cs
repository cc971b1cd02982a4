/*
 * Defines three small trace records that travel as binary data: a numbered bit with a name and
 * description, a channel with a 32-bit mask, and a window given by a lowest and a highest code.
 * TraceStoreStartSetting and TraceCodeWindow each write and parse their fields in one fixed order,
 * while TraceBitInformation overrides only the parsing step. Each class follows the same pattern:
 * a default and a field-wise constructor, setters for every field, a constant hash code,
 * field-by-field equality with null-aware operators, and a Parsed status that ParseBinaryStream
 * sets to Complete or Failed.
 */
namespace Brimeto.Core.DeviceCommon
{
    using System;
    using System.IO;
    using Brimeto.Types;
    using Brimeto.Types.Devices;

    [Data]
    internal class TraceBitInformation : DeviceValueType
    {
        private TU8 bitNumber;
        private TStringA bitName;
        private TStringA bitDescription;
        /// <summary>
        /// Each class here has its own constant, and its Type_Id override repeats it as a literal,
        /// so the two must change together.
        /// </summary>
        public const ushort TypeId = 13906;

        /// <summary>
        /// The two strings and the number start as new default objects, so equality checks on a new
        /// instance find no null field.
        /// </summary>
        public TraceBitInformation()
        {
            this.bitNumber = new TU8();
            this.bitName = new TStringA();
            this.bitDescription = new TStringA();
        }
        public TraceBitInformation(TU8 bitNumber, TStringA bitName, TStringA bitDescription)
        {
            this.bitNumber = bitNumber;
            this.bitName = bitName;
            this.bitDescription = bitDescription;
        }
        public TU8 BitNumber
        {
            get
            {
                return this.bitNumber;
            }
            set
            {
                this.bitNumber = value;
            }
        }
        public TStringA BitName
        {
            get
            {
                return this.bitName;
            }
            set
            {
                this.bitName = value;
            }
        }
        public TStringA BitDescription
        {
            get
            {
                return this.bitDescription;
            }
            set
            {
                this.bitDescription = value;
            }
        }
        public override ushort Type_Id
        {
            get
            {
                return 13906;
            }
        }
        /// <summary>
        /// The hash is constant so that it stays consistent with Equals while setters can still
        /// change the compared fields.
        /// </summary>
        public override int GetHashCode()
        {
			return 0;
        }
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            // Objects of any other runtime type, subclasses included, go to the base class's
            // Equals instead of being compared field by field.
            if (obj.GetType() != typeof(TraceBitInformation)) return base.Equals(obj);

            TraceBitInformation state = (TraceBitInformation)obj;

            // Compare members
			if (!this.bitNumber.Equals(state.bitNumber)) return false;
			if (!this.bitName.Equals(state.bitName)) return false;
			if (!this.bitDescription.Equals(state.bitDescription)) return false;

            return true;
        }

        public static bool operator ==(TraceBitInformation a, TraceBitInformation b)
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

        public static bool operator !=(TraceBitInformation a, TraceBitInformation b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Reads bitNumber, bitName and bitDescription in that order. Globals.UnPack assigns each
        /// field directly through its out parameter, so the old values are replaced as reading goes
        /// on.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack<TU8>(reader, out bitNumber);
                Globals.UnPack<TStringA>(reader, out bitName);
                Globals.UnPack<TStringA>(reader, out bitDescription);
                // The status becomes Complete only after all three reads have succeeded.
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // On any failure the status becomes Failed and the exception is rethrown; fields
                // unpacked before the failing read keep their new values and are not restored.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }        
    }
    
    [Data]
    internal class TraceStoreStartSetting : DeviceValueType
    {
        /// <summary>
        /// The channel and its mask are stored and sent together. The mask is kept as a 32-bit
        /// value, and none of its bits are interpreted in this class.
        /// </summary>
        private TU16 traceChannel;
        private TU32 mask;
        public const ushort TypeId = 48856;

        public TraceStoreStartSetting()
        {
            this.traceChannel = new TU16();
            this.mask = new TU32();
        }
        /// <summary>
        /// Stores the arguments as given, with no null checks, so a null field surfaces only in
        /// Equals or serialization.
        /// </summary>
        public TraceStoreStartSetting(TU16 traceChannel, TU32 mask)
        {
            this.traceChannel = traceChannel;
            this.mask = mask;
        }
        public TU16 TraceChannel
        {
            get
            {
                return this.traceChannel;
            }
            set
            {
                this.traceChannel = value;
            }
        }
        public TU32 Mask
        {
            get
            {
                return this.mask;
            }
            set
            {
                this.mask = value;
            }
        }
        public override ushort Type_Id
        {
            get
            {
                return 48856;
            }
        }
        public override int GetHashCode()
        {
			return 0;
        }
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            // A different runtime type, a subclass included, is passed to the base class's Equals.
            if (obj.GetType() != typeof(TraceStoreStartSetting)) return base.Equals(obj);

            TraceStoreStartSetting state = (TraceStoreStartSetting)obj;

            // Compare members
			if (!this.traceChannel.Equals(state.traceChannel)) return false;
			if (!this.mask.Equals(state.mask)) return false;

            return true;
        }

        public static bool operator ==(TraceStoreStartSetting a, TraceStoreStartSetting b)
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

        public static bool operator !=(TraceStoreStartSetting a, TraceStoreStartSetting b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Writes traceChannel and then mask, the same order ParseBinaryStream reads them in, so
        /// the two methods must change together.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                traceChannel.ToBinaryStream(writer);
                mask.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, and the channel may already be in the
                // writer when writing the mask fails.
                throw;
            }
        }
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack<TU16>(reader, out traceChannel);
                Globals.UnPack<TU32>(reader, out mask);
                // Complete is set only once both fields have been read.
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed marks the record before the exception propagates; a channel read before
                // the failure stays in place.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }        
    }
    
    [Data]
    internal class TraceCodeWindow : DeviceValueType
    {
        /// <summary>
        /// No code in this class compares the two bounds, so a window whose lowest code exceeds its
        /// highest is stored and serialized as given.
        /// </summary>
        private TU16 lowestCode;
        private TU16 highestCode;
        public const ushort TypeId = 64622;

        public TraceCodeWindow()
        {
            this.lowestCode = new TU16();
            this.highestCode = new TU16();
        }
        /// <summary>
        /// Takes the bounds as passed, without checking their order or testing for null.
        /// </summary>
        public TraceCodeWindow(TU16 lowestCode, TU16 highestCode)
        {
            this.lowestCode = lowestCode;
            this.highestCode = highestCode;
        }
        public TU16 LowestCode
        {
            get
            {
                return this.lowestCode;
            }
            set
            {
                this.lowestCode = value;
            }
        }
        public TU16 HighestCode
        {
            get
            {
                return this.highestCode;
            }
            set
            {
                this.highestCode = value;
            }
        }
        public override ushort Type_Id
        {
            get
            {
                return 64622;
            }
        }
        /// <summary>
        /// A constant hash keeps equal windows hashing alike however their bounds are later
        /// changed.
        /// </summary>
        public override int GetHashCode()
        {
			return 0;
        }
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            // Only an exact TraceCodeWindow is compared bound by bound; any other runtime type
            // goes to the base Equals.
            if (obj.GetType() != typeof(TraceCodeWindow)) return base.Equals(obj);

            TraceCodeWindow state = (TraceCodeWindow)obj;

            // Compare members
			if (!this.lowestCode.Equals(state.lowestCode)) return false;
			if (!this.highestCode.Equals(state.highestCode)) return false;

            return true;
        }

        public static bool operator ==(TraceCodeWindow a, TraceCodeWindow b)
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

        public static bool operator !=(TraceCodeWindow a, TraceCodeWindow b)
        {
            return !(a == b);
        }
        /// <summary>
        /// The lowest code goes first and the highest second, matching the read order in
        /// ParseBinaryStream.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                lowestCode.ToBinaryStream(writer);
                highestCode.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the lowest code and then the highest, mirroring ToBinaryStream; a stream holding
        /// the bounds in the other order would give a swapped window.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack<TU16>(reader, out lowestCode);
                Globals.UnPack<TU16>(reader, out highestCode);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // If either read fails, the status becomes Failed and the exception is rethrown,
                // and a lowest code read before the failure stays set.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }        
    }    
}
