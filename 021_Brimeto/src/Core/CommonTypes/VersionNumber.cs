using System;
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonTypes
{
	/// <summary>
	/// Four-part version value, identified on the wire by TypeId 55.
	/// </summary>
	[Data]
	internal class VersionNumber : DeviceValueType
	{
		// [out] property that contains the Major Version number of the version.
		private TU32 major;
		
		// [out] property that contains the Minor Version number of the version.
		private TU32 minor;
		
		// [out] property that contains the Build Version number of the version.
		private TU32 build;

		// [out] property that contains the Revision Version number of the version.
		private TU32 revision;

		
        
        public const ushort TypeId = 55;
        
        public VersionNumber()
        {
            this.major = new TU32();
            this.build = new TU32();
            this.revision = new TU32();
            this.minor = new TU32();
        }


        /// <summary>
        /// VersionNumber - Generic constructor that instantiates and sets all parameter values.
        /// </summary>
        /// <param name="major">[out] property that contains the Major Version number of the version.</param>
        /// <param name="minor">[out] property that contains the Minor Version number of the version.</param>
        /// <param name="build">[out] property that contains the Build Version number of the version.</param>
        /// <param name="revision">[out] property that contains the Revision Version number of the version.</param>
        public VersionNumber(TU32 major,
            TU32 minor,
            TU32 build,
            TU32 revision)
        {
            this.major = major;
            this.minor = minor;
            this.build = build;
            this.revision = revision;
        }

		/// <summary>
        /// [out] property that contains the Major Version number of the version.
        /// </summary>
        public TU32 Major
		{
		get { return major; }
		
		set { major = value; }
		}

        /// <summary>
        /// [out] property that contains the Minor Version number of the version.
        /// </summary>
        public TU32 Minor
		{
		get { return minor; }
		
		set { minor = value; }
		}

        /// <summary>
        /// [out] property that contains the Build Version number of the version.
        /// </summary>
        public TU32 Build
		{
		get { return build; }
		
		set { build = value; }
		}

        /// <summary>
        /// [out] property that contains the Revision Version number of the version.
        /// </summary>
        public TU32 Revision
		{
		get { return revision; }
		
		set { revision = value; }
		}

        /// <summary>
        /// TypeId override. Returns the type id of the value.
        /// </summary>
        public override ushort Type_Id
        {
            get { return VersionNumber.TypeId; }
        }

        
        /// <summary>
        /// A constant hash matches the field-wise Equals, but all instances collide in hashed
        /// collections.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
        
        public override bool Equals(object obj)
		{
			if (obj == null)
				return (false);
				
			// Exact type match is required; other types, including subclasses, fall back to the
			// base Equals.
			if (obj.GetType() != typeof(VersionNumber))
				return (base.Equals(obj));
				
			VersionNumber a = (VersionNumber)obj;

			if (!major.Equals(a.major))
				return (false);

			if (!minor.Equals(a.minor))
				return (false);

			if (!build.Equals(a.build))
				return (false);

			if (!revision.Equals(a.revision))
				return (false);
			return (true);
		}

		
		public static bool operator ==(VersionNumber a, VersionNumber b)
		{
			// The object casts avoid recursion into this operator. Two nulls are equal, and a null
			// left side is never equal to a non-null right side.
			if (((object)a == null) && ((object)b == null))
				return (true);
				
			if ((object)a == null)
				return (false);
				
			return (a.Equals(b));
		}
		
		
		public static bool operator != (VersionNumber a, VersionNumber b)
		{
			return (!(a == b));
		}
		
        
        /// <summary>
        /// Writes major, minor, build, revision in that order. ParseBinaryStream must read them in
        /// the same order.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
		{
			try {
				major.ToBinaryStream(writer);
				minor.ToBinaryStream(writer);
				build.ToBinaryStream(writer);
				revision.ToBinaryStream(writer);
			}
			
			catch (Exception)
			{
				throw;
			}
		}
        
        
        /// <summary>
        /// The count argument is not used. Four fields are always read, in serialization order.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, int count) {
			try {
				Globals.UnPack(reader, out major);
				Globals.UnPack(reader, out minor);
				Globals.UnPack(reader, out build);
				Globals.UnPack(reader, out revision);
				
				// Parsed is marked Complete only after all four reads succeed. On an exception it
				// is marked Failed and the exception propagates.
				this.Parsed = ParsedStatus.Complete;
			}
			
			catch (Exception)
			{
				this.Parsed = ParsedStatus.Failed;
				throw;
			}
			
		}
	}
}
