/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum CapabilityStatusType : byte
    {
        /// <summary>
        /// None = 0 is unset. The other values tell where a capability's status comes from.
        /// </summary>
        None = 0,
        Valid = 1,
        FactoryCalibration = 2,
        UserCalibration = 3
    }
}
