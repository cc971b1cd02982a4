/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum NetworkEventReason : byte
    {
        /// <summary>
        /// Reasons 1–6 come in register/unregister pairs; 7 and 8 are unassigned, and
        /// DeviceReachedInstrumentState takes 9.
        /// </summary>
        None = 0,
        DeviceRegisteredToSupervisor = 1,
        ClientRegisteredToSupervisor = 2,
        DeviceUnregisteredFromSupervisor = 3,
        ClientUnregisteredFromSupervisor = 4,
        ClientRegisteredToDevice = 5,
        ClientUnregisteredFromDevice = 6,
        DeviceReachedInstrumentState = 9
    }
}
