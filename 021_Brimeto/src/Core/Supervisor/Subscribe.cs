// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.Subscribe.
    /// </summary>
    [Request]
    internal class Subscribe_Request : FieldRequest<Subscribe_Request>
    {
        /// <summary>
        /// command is the only field wrapped in an EnumField; type and the three arguments are
        /// stored as given.
        /// </summary>
        private EnumField<SubscriptionCommand> command = new EnumField<SubscriptionCommand>();
        private TU8 type = new TU8();
        private TU8 argument1 = new TU8();
        private TU16 argument2 = new TU16();
        private TU32 argument3 = new TU32();

        public Subscribe_Request() : base(InterfaceId.Supervisor, FunctionId.Subscribe)
        {
        }

        /// <summary>
        /// Parameter order matches Fields; the command is wrapped in a new EnumField, while the
        /// other four replace their fields directly.
        /// </summary>
        public Subscribe_Request(SubscriptionCommand command, TU8 type, TU8 argument1, TU16 argument2, TU32 argument3) : this()
        {
            this.command = new EnumField<SubscriptionCommand>(command);
            this.type = type;
            this.argument1 = argument1;
            this.argument2 = argument2;
            this.argument3 = argument3;
        }

        /// <summary>
        /// Writes Value on the current command field rather than swapping the field.
        /// </summary>
        public SubscriptionCommand Command { get { return command.Value; } set { command.Value = value; } }

        /// <summary>
        /// Type and the three Argument properties each return and replace their field object as a
        /// whole.
        /// </summary>
        public TU8 Type { get { return type; } set { type = value; } }

        public TU8 Argument1 { get { return argument1; } set { argument1 = value; } }

        public TU16 Argument2 { get { return argument2; } set { argument2 = value; } }

        public TU32 Argument3 { get { return argument3; } set { argument3 = value; } }

        /// <summary>
        /// There are five entries in a fixed order; leaving one out here would drop it from the
        /// message even though its property can still be set.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { command, type, argument1, argument2, argument3 };
    }

    /// <summary>
    /// Response of Supervisor.Subscribe.
    /// </summary>
    [Response]
    internal class Subscribe_Response : FieldResponse<Subscribe_Response>
    {
        /// <summary>
        /// Declares no fields and no Fields override; the constructor only passes the Supervisor
        /// interface and Subscribe function ids.
        /// </summary>
        public Subscribe_Response() : base(InterfaceId.Supervisor, FunctionId.Subscribe)
        {
        }
    }
}
