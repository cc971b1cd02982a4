/* Generated File. Do not modify. */

namespace Brimeto.Core.InstrumentConnect
{
    // MetaEnumInternal
    internal enum PrepareStatus : byte
    {
        None = 0,
        Ok = 1,
        AnotherSessionInUse = 2,
        InProgress = 3,
        MissingDevice = 4,
        /// <summary>
        /// Codes 5–7 are unassigned; Unknown takes 255, the top byte value.
        /// </summary>
        DeviceRegistrationFailed = 8,
        Unknown = 255
    }
}
