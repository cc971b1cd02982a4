/* Generated File. Do not modify. */

namespace Brimeto.Core.SupervisorDiagnostic
{
    // MetaEnumInternal
    internal enum TestAction : uint
    {
        /// <summary>
        /// None = 0 performs no action.
        /// </summary>
        None = 0,
        SimulateBatteryCritical = 1
    }
}
