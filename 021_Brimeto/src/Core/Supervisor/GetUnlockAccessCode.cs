// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetUnlockAccessCode.
    /// </summary>
    [Request]
    internal class GetUnlockAccessCode_Request : FieldRequest<GetUnlockAccessCode_Request>
    {
        /// <summary>
        /// A request made with the parameterless constructor keeps this fresh EnumField, so it
        /// carries whatever value that field starts with until AccessLevel is assigned.
        /// </summary>
        private EnumField<InstrumentAccessLevel> accessLevel = new EnumField<InstrumentAccessLevel>();

        public GetUnlockAccessCode_Request() : base(InterfaceId.Supervisor, FunctionId.GetUnlockAccessCode)
        {
        }

        /// <summary>
        /// Chaining to this() gives the base the Supervisor interface and GetUnlockAccessCode
        /// function ids; the body then swaps the initializer's EnumField for one holding the
        /// argument.
        /// </summary>
        public GetUnlockAccessCode_Request(InstrumentAccessLevel accessLevel) : this()
        {
            this.accessLevel = new EnumField<InstrumentAccessLevel>(accessLevel);
        }

        /// <summary>
        /// The setter changes Value on the current field object instead of replacing the object as
        /// the constructor does.
        /// </summary>
        public InstrumentAccessLevel AccessLevel { get { return accessLevel.Value; } set { accessLevel.Value = value; } }

        /// <summary>
        /// A new array is built on each read from whatever field objects are current at that
        /// moment.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { accessLevel };
    }

    /// <summary>
    /// Response of Supervisor.GetUnlockAccessCode.
    /// </summary>
    [Response]
    internal class GetUnlockAccessCode_Response : FieldResponse<GetUnlockAccessCode_Response>
    {
        private TU32 code = new TU32();

        /// <summary>
        /// Uses the same interface and function id as the request.
        /// </summary>
        public GetUnlockAccessCode_Response() : base(InterfaceId.Supervisor, FunctionId.GetUnlockAccessCode)
        {
        }

        /// <summary>
        /// The setter replaces the field object, and the next read of Fields returns the new one.
        /// </summary>
        public TU32 Code { get { return code; } set { code = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { code };
    }
}
