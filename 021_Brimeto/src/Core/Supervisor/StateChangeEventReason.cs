/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum StateChangeEventReason : uint
    {
        /// <summary>
        /// A change can be sent as a leave followed by an enter, each with its own reason value.
        /// </summary>
        LeftFromState = 1,
        EnteredToState = 2
    }
}
