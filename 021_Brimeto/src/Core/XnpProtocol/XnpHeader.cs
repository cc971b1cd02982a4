/*
 * Models a package header of version, package type, destination and source addresses, size,
 * counter and checksum, and moves it to and from a binary stream. ToBinaryStream writes the seven
 * fields in one fixed order, and ParseBinaryStream reads them back in that same order through
 * Globals.UnPack and CalrivoSerializeRoot.ReadEnum, so the two methods must change together.
 * Parsing records its outcome in Parsed: Complete after the last field, or Failed before any
 * exception is rethrown. Equality compares all seven fields, and the type reports the constant id
 * 5299.
 */
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.XnpProtocol
{
    [Data]
    internal class XnpHeader : DeviceValueType
    {
        TU8 _mCoreVersion;
        PackageType _mType;
        TU16 _mToAddress;
        TU16 _mFromAddress;
        TU16 _mPackageSize;
        TU16 _mCounter;
        TU32 _mChecksum;

        public const ushort TypeId = 5299;

        /// <summary>
        /// Numeric fields get fresh instances and the package type defaults to Xnp, so a default
        /// header can be compared and written at once.
        /// </summary>
        public XnpHeader()
        {
            _mCoreVersion = new TU8();
            
            _mToAddress = new TU16();
            _mType = PackageType.Xnp;
            
            
            _mChecksum = new TU32();
            _mCounter = new TU16();
            _mFromAddress = new TU16();
            _mPackageSize = new TU16();
            
        }

        /// <summary>
        /// Stores each argument as given, with no checks or copies.
        /// </summary>
        public XnpHeader(TU8 coreVersion, PackageType type, TU16 toAddress, TU16 fromAddress, TU16 packageSize, TU16 counter, TU32 checksum)
        {
            _mCoreVersion = coreVersion;
            _mType = type;
            _mToAddress = toAddress;
            _mFromAddress = fromAddress;
            _mPackageSize = packageSize;
            _mCounter = counter;
            _mChecksum = checksum;
        }

        public TU8 CoreVersion
        {
            get { return _mCoreVersion; }
            set { _mCoreVersion = value; }
        }

        public PackageType Type
        {
            get { return _mType; }
            set { _mType = value; }
        }

        public TU16 ToAddress
        {
            get { return _mToAddress; }
            set { _mToAddress = value; }
        }

        public TU16 FromAddress
        {
            get { return _mFromAddress; }
            set { _mFromAddress = value; }
        }

        public TU16 PackageSize
        {
            get { return _mPackageSize; }
            set { _mPackageSize = value; }
        }
        
        public TU16 Counter
        {
            get { return _mCounter; }
            set { _mCounter = value; }
        }

        public TU32 Checksum
        {
            get { return _mChecksum; }
            set { _mChecksum = value; }
        }

        public override ushort Type_Id
        {
            get { return TypeId; }
        }
        
        /// <summary>
        /// Every header hashes to 0, so equal headers always share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
				
            // Only an object of exactly this type is compared field by field, and anything else,
            // subclasses included, goes to the base comparison.
            if (obj.GetType() != typeof(XnpHeader))
                return base.Equals(obj);
				
            var v = (XnpHeader) obj;
			
            // Compared in the same order they are serialized, stopping at the first field that
            // differs.
            if (!_mCoreVersion.Equals(v._mCoreVersion))
                return false;
			
            if (!_mType.Equals(v._mType))
                return false;
			
            if (!_mToAddress.Equals(v._mToAddress))
                return false;
			
            if (!_mFromAddress.Equals(v._mFromAddress))
                return false;
			
            if (!_mPackageSize.Equals(v._mPackageSize))
                return false;
			
            if (!_mCounter.Equals(v._mCounter))
                return false;
			
            if (!_mChecksum.Equals(v._mChecksum))
                return false;
			
            return true;
        }
		
        public static bool operator== (XnpHeader a,XnpHeader b)
        {
            // Reference checks through object avoid recursing into this operator. Two nulls are
            // equal, and a null left side never equals a non-null right side.
            if ((object) a == null && (object) b == null)
                return true;
					
            if ((object) a == null)
                return false;
				
            return a.Equals(b);
        }

        public static bool operator!= (XnpHeader a,XnpHeader b)
        {
            // Defined through operator== so the two cannot disagree.
            return (!(a == b));
        }

        /// <summary>
        /// Field order here is the wire layout: version, type, destination, source, size, counter,
        /// checksum. It must match ParseBinaryStream.
        /// </summary>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                _mCoreVersion.ToBinaryStream(writer);
                CalrivoSerializeRoot.WriteEnum<PackageType>(_mType, writer);
                _mToAddress.ToBinaryStream(writer);
                _mFromAddress.ToBinaryStream(writer);
                _mPackageSize.ToBinaryStream(writer);
                _mCounter.ToBinaryStream(writer);
                _mChecksum.ToBinaryStream(writer);
            } catch (System.Exception)
            {
                // Rethrows unchanged, so the original stack trace survives.
                throw;
            }
        }

        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                // Each out call overwrites the field with the value read, so whatever the header
                // held before parsing is replaced.
                Globals.UnPack(reader, out _mCoreVersion);
                // ReadEnum's result is cast back to PackageType before it is stored.
                _mType = (PackageType)CalrivoSerializeRoot.ReadEnum<PackageType>(reader);
                Globals.UnPack(reader, out _mToAddress);
                Globals.UnPack(reader, out _mFromAddress);
                Globals.UnPack(reader, out _mPackageSize);
                Globals.UnPack(reader, out _mCounter);
                Globals.UnPack(reader, out _mChecksum);
				// Reached only after all seven reads succeed, so Complete means every field came
				// from the stream.
				Parsed = ParsedStatus.Complete;
            } catch(System.Exception)
            {
                // Marked Failed before rethrowing, so the caller can tell the parse broke off.
                // Fields read before the failing one already hold their new values.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
