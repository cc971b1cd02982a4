/* Generated File. Do not modify. */

namespace Brimeto.Core.CmdMgr
{
    // MetaEnumInternal
    internal enum QueryStatus : uint
    {
        /// <summary>
        /// None = 0 is the default of an unset field. Completed, Closed and Failed are end states.
        /// InProgress means the query has to be asked again.
        /// </summary>
        None = 0,
        Completed = 1,
        InProgress = 2,
        Closed = 3,
        Failed = 4
    }
}
