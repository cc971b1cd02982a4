/*
 * Carries a package's display tag and three-part version number, compares them field by field and
 * moves them to and from a binary stream. ToBinaryStream and ParseBinaryStream handle the four
 * fields in the same order (tag, major, minor, revision), which lets a written value be read back.
 * Parsing overwrites the fields in place and records its outcome in Parsed, so callers can tell a
 * complete read from a failed one.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Geodetic;
using Brimeto.Types.Serializers.Devices;
using Brimeto.Types.Serializers.IntelSerial;
using Brimeto.Types.Serializers.Brimeto98;

namespace Brimeto.Core.CommonTypes
{
    /// <summary>
    /// Package version information with definitions
    /// </summary>
    [Data]
    internal class PackageVersion : DeviceValueType
    {
        /// <summary>
        /// Fills every field, so serialization and equality work before any value is assigned.
        /// </summary>
        public PackageVersion()
        {
            Tag = new TStringA();
            Major = new TU32();
            Minor = new TU32();
            Revision = new TU32();
        }

        public PackageVersion(TStringA tag, TU32 major, TU32 minor, TU32 revision)
        {
            Tag = tag;
            Major = major;
            Minor = minor;
            Revision = revision;
        }

        /// <summary>
        /// Display name for the package
        /// </summary>
        public TStringA Tag { get { return m_Tag; } set { m_Tag = value; } }
        private TStringA m_Tag;

        /// <summary>
        /// Major version
        /// </summary>
        public TU32 Major { get { return m_Major; } set { m_Major = value; } }
        private TU32 m_Major;

        /// <summary>
        /// Minor Version
        /// </summary>
        public TU32 Minor { get { return m_Minor; } set { m_Minor = value; } }
        private TU32 m_Minor;

        /// <summary>
        /// Package revision
        /// </summary>
        public TU32 Revision { get { return m_Revision; } set { m_Revision = value; } }
        private TU32 m_Revision;

        public const UInt16 TypeId = 56;
        public override UInt16 Type_Id { get { return TypeId; } }
        /// <summary>
        /// Every instance hashes to 0, so hashed collections rely on Equals to tell versions apart.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return 0;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            // Only an exact PackageVersion is compared by fields, while subclasses and other types
            // go to base.Equals.
            if (obj.GetType() != typeof(PackageVersion))
                return base.Equals(obj);
            PackageVersion nObj = (PackageVersion)obj;
            
            // Tag is checked first, then major, minor and revision, so versions 1.2.3 and 1.2.4
            // with the same tag pass three checks and differ only at the last one.
            if (!(this.m_Tag.Equals(nObj.m_Tag)))
                return false;
           
            if (!(this.m_Major.Equals(nObj.m_Major)))
                return false;
            
            if (!(this.m_Minor.Equals(nObj.m_Minor)))
                return false;
            if (!(this.m_Revision.Equals(nObj.m_Revision)))
                return false;
            return true;
        }
        public static Boolean operator ==(PackageVersion a, PackageVersion b)
        {
            if ((object)a == null || (object)b == null)
                return (object)a == (object)b;
            return a.Equals(b);
        }

        public static Boolean operator !=(PackageVersion a, PackageVersion b)
        {
            return !(a == b);
        }
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {

            try
            {
                // This order is the wire layout that ParseBinaryStream reads back field for field.
                m_Tag.ToBinaryStream(writer);
                m_Major.ToBinaryStream(writer);
                m_Minor.ToBinaryStream(writer);
                m_Revision.ToBinaryStream(writer);
            }
            catch (Exception )
            {
                throw;
            }
        }
        public override void ParseBinaryStream(System.IO.BinaryReader reader, Int32 count)
        {

            try
            {
                // Each Globals.UnPack overload is chosen by the out field's type, and the reads
                // follow the order ToBinaryStream writes.
                Globals.UnPack(reader, out m_Tag);
                Globals.UnPack(reader, out m_Major);
                Globals.UnPack(reader, out m_Minor);
                Globals.UnPack(reader, out m_Revision);
                // Reached only after all four reads succeed.
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception )
            {
                // A failed read leaves any fields read before it already overwritten, and the
                // object is marked Failed before the exception reaches the caller.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
