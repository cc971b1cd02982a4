/*
 * Carries one variable with a fixed id, made of eight typed fields: the previous and current
 * package version and build, two sync times for the load's completion and start, a flag and a text
 * comment. An instance is built either empty or from all eight values. It is compared with others
 * field by field, written to a binary stream with ToBinaryStream and read back with
 * ParseBinaryStream. Both stream methods walk the fields in one fixed order, which is the binary
 * layout, so they must be changed together. ParseBinaryStream reports its outcome through the
 * inherited Parsed status.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.CommonTypes;

namespace Brimeto.Core.Supervisor
{
    [Variable]
    internal class FirmwarePackageInfoV2 : VariableType
    {
        /// <summary>
        /// Declaration order matches the order ToBinaryStream writes and ParseBinaryStream reads,
        /// including loadCompleted before loadStarted; keep all three in step when adding or moving
        /// a field.
        /// </summary>
        PackageVersion previousVersion;
        VersionNumber previousBuild;
        PackageVersion currentVersion;
        VersionNumber currentBuild;
        TSyncTime loadCompleted;
        TSyncTime loadStarted;
        TBool valid;
        TStringA comment;
        /// <summary>
        /// Same value Variable_Id returns; being a const, it can be read from the type without an
        /// instance.
        /// </summary>
        public const ushort VariableId = 65287;

        /// <summary>
        /// Instance access to the variable type
        /// </summary>
        public FirmwarePackageInfoV2()
        {
            // Each field gets its own new instance so none starts out null; Equals and
            // ToBinaryStream call into every field without checking for null.
            this.previousVersion = new PackageVersion();
this.previousBuild = new VersionNumber();
this.currentVersion = new PackageVersion();
this.currentBuild = new VersionNumber();
this.loadCompleted = new TSyncTime();
this.loadStarted = new TSyncTime();
this.valid = new TBool();
this.comment = new TStringA();

        }

        /// <summary>
        /// Constructor used by parsers and recorders, to construct a variable type with all fields.
        /// </summary>
        public FirmwarePackageInfoV2(PackageVersion previousVersion
, VersionNumber previousBuild
, PackageVersion currentVersion
, VersionNumber currentBuild
, TSyncTime loadCompleted
, TSyncTime loadStarted
, TBool valid
, TStringA comment)
        {
            // Arguments are stored as given, with no null checks; a null argument shows up later
            // as a NullReferenceException from Equals or ToBinaryStream.
            this.previousVersion = previousVersion;
this.previousBuild = previousBuild;
this.currentVersion = currentVersion;
this.currentBuild = currentBuild;
this.loadCompleted = loadCompleted;
this.loadStarted = loadStarted;
this.valid = valid;
this.comment = comment;

        }



        /// <summary>
        /// Setters replace the field with no validation, so assigning null has the same later
        /// effect as passing null to the full constructor.
        /// </summary>
        public PackageVersion PreviousVersion
        {
            get
            {
                return this.previousVersion;
            }
            set
            {
                this.previousVersion = value;
            }
        }
public VersionNumber PreviousBuild
        {
            get
            {
                return this.previousBuild;
            }
            set
            {
                this.previousBuild = value;
            }
        }
public PackageVersion CurrentVersion
        {
            get
            {
                return this.currentVersion;
            }
            set
            {
                this.currentVersion = value;
            }
        }
public VersionNumber CurrentBuild
        {
            get
            {
                return this.currentBuild;
            }
            set
            {
                this.currentBuild = value;
            }
        }
public TSyncTime LoadCompleted
        {
            get
            {
                return this.loadCompleted;
            }
            set
            {
                this.loadCompleted = value;
            }
        }
public TSyncTime LoadStarted
        {
            get
            {
                return this.loadStarted;
            }
            set
            {
                this.loadStarted = value;
            }
        }
public TBool Valid
        {
            get
            {
                return this.valid;
            }
            set
            {
                this.valid = value;
            }
        }
public TStringA Comment
        {
            get
            {
                return this.comment;
            }
            set
            {
                this.comment = value;
            }
        }


        #region VariableType implementation

        /// <summary>
        /// The unique varid for this variable.
        /// </summary>
        public override ushort Variable_Id
        {
            get { return VariableId; }
        }

        public override ushort Category
        {
            get { return 2;  }
        }

        public override byte Func_InterfaceId
        {
            get { return 255; }
        }

        #endregion



        #region Object overrides

        /// <summary>
        /// Every instance returns 0, so instances that Equals treats as equal always share a hash
        /// code, and hash-based collections fall back to Equals for every comparison.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
        	    return false;

            // The exact runtime type is compared, so a derived type or any unrelated type goes to
            // VariableType's Equals instead of the field comparison below.
            if (obj.GetType() != typeof(FirmwarePackageInfoV2))
                return base.Equals(obj);

            var v = (FirmwarePackageInfoV2)obj;
            // Equal only when all eight fields are equal by their own Equals; the checks run in
            // order and stop at the first mismatch.
            return (this.previousVersion.Equals(v.previousVersion)==true
&& this.previousBuild.Equals(v.previousBuild)==true
&& this.currentVersion.Equals(v.currentVersion)==true
&& this.currentBuild.Equals(v.currentBuild)==true
&& this.loadCompleted.Equals(v.loadCompleted)==true
&& this.loadStarted.Equals(v.loadStarted)==true
&& this.valid.Equals(v.valid)==true
&& this.comment.Equals(v.comment)==true
);
        }

        public static bool operator ==(FirmwarePackageInfoV2 a, FirmwarePackageInfoV2 b) 
        {
            // Both operands are cast to object so these null checks don't call this operator
            // again. Two nulls are equal, a null left side against a non-null right side is not,
            // and a non-null left side goes to Equals, which returns false for a null right side.
            if ((object)a == null) 
            {
                if ((object)b == null)
                    return true;
            }
            if ((object)a == null)
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(FirmwarePackageInfoV2 a, FirmwarePackageInfoV2 b) 
        {
            return ! (a == b);
        }
#endregion

#region NotificationVariable necessary operations


        /// <summary>
        /// Writes this variable type's data in binary format to the stream.
        /// </summary>
        /// <param name="writer">System.IO.BinaryWriter for output</param>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            // The catch rethrows with a bare throw, so the caller gets the original exception and
            // stack trace; fields handed to the writer before the failure stay written.
            try
            {
                
                // The write order is the binary layout and must mirror ParseBinaryStream: previous
                // version, previous build, current version, current build, load completed, load
                // started, valid, comment.
                this.previousVersion.ToBinaryStream(writer);
                
                this.previousBuild.ToBinaryStream(writer);
                
                this.currentVersion.ToBinaryStream(writer);
                
                this.currentBuild.ToBinaryStream(writer);
                
                this.loadCompleted.ToBinaryStream(writer);
                
                this.loadStarted.ToBinaryStream(writer);
                
                this.valid.ToBinaryStream(writer);
                
                this.comment.ToBinaryStream(writer);
                
            }
            catch (Exception)
            {
                throw;
            }
        }



        /// <summary>
        /// Parses the variable data from the binary data. It is assumed the type has been seen and is desirable based upon
        /// calls to the ParserConstructorFromBinaryStream() interface. The field count is passed to allow
        /// detection of missing/default fields.
        /// </summary>
        /// <param name="reader">System.IO.BinaryReader with input</param>
        /// <param name="count">Count of field data available for read. Normally not used, but can help with backward
        /// compatibility with fewer fields on input.</param>
        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            // Fields are read in the same order ToBinaryStream writes them, and each UnPack
            // assigns its field directly through the out argument.
            try
            {
                
                Globals.UnPack<PackageVersion>(reader, out this.previousVersion);

                
                Globals.UnPack<VersionNumber>(reader, out this.previousBuild);

                
                Globals.UnPack<PackageVersion>(reader, out this.currentVersion);

                
                Globals.UnPack<VersionNumber>(reader, out this.currentBuild);

                
                Globals.UnPack<TSyncTime>(reader, out this.loadCompleted);

                
                Globals.UnPack<TSyncTime>(reader, out this.loadStarted);

                
                Globals.UnPack<TBool>(reader, out this.valid);

                
                Globals.UnPack<TStringA>(reader, out this.comment);

                
                // Complete is set only after all eight reads have returned without an exception.
                this.Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Any read failure marks the variable Failed before the same exception continues
                // to the caller.
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }


        #endregion
    }
}
