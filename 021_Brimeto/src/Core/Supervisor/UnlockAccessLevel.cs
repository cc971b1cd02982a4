// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.UnlockAccessLevel.
    /// </summary>
    [Request]
    internal class UnlockAccessLevel_Request : FieldRequest<UnlockAccessLevel_Request>
    {
        /// <summary>
        /// accessLevel is listed before key in Fields, the same order in which the two-argument
        /// constructor takes them.
        /// </summary>
        private EnumField<InstrumentAccessLevel> accessLevel = new EnumField<InstrumentAccessLevel>();
        private TU32 key = new TU32();

        public UnlockAccessLevel_Request() : base(InterfaceId.Supervisor, FunctionId.UnlockAccessLevel)
        {
        }

        /// <summary>
        /// Wraps the access level in a new EnumField and stores key as given, after this() has
        /// passed the base its ids.
        /// </summary>
        public UnlockAccessLevel_Request(InstrumentAccessLevel accessLevel, TU32 key) : this()
        {
            this.accessLevel = new EnumField<InstrumentAccessLevel>(accessLevel);
            this.key = key;
        }

        /// <summary>
        /// Changes Value on the existing EnumField, whereas Key's setter replaces its field object.
        /// </summary>
        public InstrumentAccessLevel AccessLevel { get { return accessLevel.Value; } set { accessLevel.Value = value; } }

        public TU32 Key { get { return key; } set { key = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { accessLevel, key };
    }

    /// <summary>
    /// Response of Supervisor.UnlockAccessLevel.
    /// </summary>
    [Response]
    internal class UnlockAccessLevel_Response : FieldResponse<UnlockAccessLevel_Response>
    {
        /// <summary>
        /// Declares no fields and no Fields override; only the interface and UnlockAccessLevel
        /// function ids reach the base.
        /// </summary>
        public UnlockAccessLevel_Response() : base(InterfaceId.Supervisor, FunctionId.UnlockAccessLevel)
        {
        }
    }
}
