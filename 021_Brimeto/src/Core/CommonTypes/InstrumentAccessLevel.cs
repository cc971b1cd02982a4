/* Generated File. Do not modify. */

namespace Brimeto.Core.CommonTypes
{
    // MetaEnumInternal
    internal enum InstrumentAccessLevel : byte
    {
        /// <summary>
        /// Levels are spaced apart (0, 1, 20, 50, 80, 100), so a numeric comparison such as level
        /// &gt;= Service orders them. The gaps leave room for new levels in between.
        /// </summary>
        Locked = 0,
        User = 1,
        Trace = 20,
        Service = 50,
        Device = 80,
        Admin = 100
    }
}
