/*
 * Holds five firmware package values as a supervisor variable with a fixed identifier: two version
 * strings, two load timestamps and a comment. It moves them to and from a binary stream.
 * ToBinaryStream writes the fields in a fixed order and ParseBinaryStream reads them back in that
 * same order, so the two methods must change together. Equality compares the five fields one by
 * one, and the == operator handles nulls before deferring to Equals.
 */
using System;
using System.IO;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// The attribute makes the compiler warn wherever this type is referenced.
    /// </summary>
    [Obsolete]
    [Variable]
    internal class FirmwarePackageInfoV1 : VariableType
    {
        private TStringA ea;

        private TStringA eb;

        private TSyncTime ec;

        private TSyncTime ed;

        private TStringA ee;

        public const UInt16 VariableId = 65286;

        public FirmwarePackageInfoV1()
        {
            // Each field gets a fresh value so that Equals and ToBinaryStream, which call into
            // every field without checks, have an object to work on.
            ea = new TStringA();
            ee = new TStringA();
            ec = new TSyncTime();
            ed = new TSyncTime();
            eb = new TStringA();
        }

        /// <summary>
        /// Stores the given values as they are. The parameter order here differs from the wire
        /// order, where LoadCompleted comes before LoadStarted.
        /// </summary>
        public FirmwarePackageInfoV1(TStringA lastVersion, TStringA currentVersion, TSyncTime loadCompleted, TSyncTime loadStarted, TStringA comment)
        {
            ea = lastVersion;
            ee = comment;
            ed = loadStarted;
            ec = loadCompleted;
            eb = currentVersion;
        }

        public TStringA LastVersion
        {
            get => ea;
            set => ea = value;
        }

        public TStringA CurrentVersion
        {
            get => eb;
            set => eb = value;
        }

        public TSyncTime LoadCompleted
        {
            get => ec;
            set => ec = value;
        }

        public TSyncTime LoadStarted
        {
            get => ed;
            set => ed = value;
        }

        public TStringA Comment
        {
            get => ee;
            set => ee = value;
        }

        public override UInt16 Variable_Id => VariableId;

        public override UInt16 Category => 2;

        public override byte Func_InterfaceId => 255;

        public override int GetHashCode()
        {
            // Every instance returns the same hash, which stays consistent with Equals even after
            // the settable fields change. Hash-based collections then rely on Equals alone to tell
            // instances apart.
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // An object of another exact type, including a subclass, is compared by the base class
            // rather than field by field.
            if (obj.GetType() != typeof(FirmwarePackageInfoV1))
            {
                return base.Equals(obj);
            }
            FirmwarePackageInfoV1 firmwarePackageInfoV = (FirmwarePackageInfoV1)obj;
            // Fields are checked in wire order and the first mismatch returns false without
            // looking at the rest.
            if (!ea.Equals((object)firmwarePackageInfoV.ea))
            {
                return false;
            }
            if (!eb.Equals((object)firmwarePackageInfoV.eb))
            {
                return false;
            }
            if (!ec.Equals((object)firmwarePackageInfoV.ec))
            {
                return false;
            }
            if (!ed.Equals((object)firmwarePackageInfoV.ed))
            {
                return false;
            }
            if (!ee.Equals((object)firmwarePackageInfoV.ee))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(FirmwarePackageInfoV1 a, FirmwarePackageInfoV1 b)
        {
            // Two nulls compare equal and a null left side against an instance is unequal. A
            // non-null left side defers to Equals, which returns false for a null right side.
            if ((object)a == null)
            {
                return (object)b == null;
            }
            return a.Equals((object)b);
        }

        public static bool operator !=(FirmwarePackageInfoV1 a, FirmwarePackageInfoV1 b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // Wire order is LastVersion, CurrentVersion, LoadCompleted, LoadStarted, Comment.
                // ParseBinaryStream depends on this exact sequence.
                ea.ToBinaryStream(writer);
                eb.ToBinaryStream(writer);
                ec.ToBinaryStream(writer);
                ed.ToBinaryStream(writer);
                ee.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out ea);
                Globals.UnPack(reader, out eb);
                Globals.UnPack(reader, out ec);
                Globals.UnPack(reader, out ed);
                Globals.UnPack(reader, out ee);
                // Complete is set only after all five fields unpack. Any exception marks the
                // variable Failed and is rethrown to the caller.
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
