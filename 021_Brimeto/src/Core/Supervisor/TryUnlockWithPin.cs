// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.TryUnlockWithPin.
    /// </summary>
    [Request]
    internal class TryUnlockWithPin_Request : FieldRequest<TryUnlockWithPin_Request>
    {
        /// <summary>
        /// The pin is held as a TStringA and is the request's only field.
        /// </summary>
        private TStringA pin = new TStringA();

        public TryUnlockWithPin_Request() : base(InterfaceId.Supervisor, FunctionId.TryUnlockWithPin)
        {
        }

        /// <summary>
        /// After this() sets the base ids, the caller's TStringA replaces the fresh one from the
        /// initializer.
        /// </summary>
        public TryUnlockWithPin_Request(TStringA pin) : this()
        {
            this.pin = pin;
        }

        public TStringA Pin { get { return pin; } set { pin = value; } }

        /// <summary>
        /// With one entry, the request body is just the pin.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { pin };
    }

    /// <summary>
    /// Response of Supervisor.TryUnlockWithPin.
    /// </summary>
    [Response]
    internal class TryUnlockWithPin_Response : FieldResponse<TryUnlockWithPin_Response>
    {
        /// <summary>
        /// The reply is a single TBool, read back as UnlockSuccessful.
        /// </summary>
        private TBool unlockSuccessful = new TBool();

        public TryUnlockWithPin_Response() : base(InterfaceId.Supervisor, FunctionId.TryUnlockWithPin)
        {
        }

        /// <summary>
        /// The setter swaps the TBool object; Fields, rebuilt on each read, returns whichever one
        /// is current.
        /// </summary>
        public TBool UnlockSuccessful { get { return unlockSuccessful; } set { unlockSuccessful = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { unlockSuccessful };
    }
}
