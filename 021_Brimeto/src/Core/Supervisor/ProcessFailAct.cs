/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum ProcessFailAct : byte
    {
        /// <summary>
        /// Nothing = 0 is the default when no action is set.
        /// </summary>
        Nothing = 0,
        Restart = 1,
        AlternativeParams = 2
    }
}
