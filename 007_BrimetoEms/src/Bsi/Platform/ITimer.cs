/*
 * Disposable timer whose due time and period are reset through Change, which has Int32, Int64,
 * TimeSpan and UInt32 overloads.
 */
using System;
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Platform
{
    [Code(Developers.Peter)]
    public interface ITimer : IDisposable
    {
        void Change(Int32 dueTime, Int32 period);
        void Change(Int64 dueTime, Int64 period);
        void Change(TimeSpan dueTime, TimeSpan period);
        void Change(UInt32 dueTime, UInt32 period);
    }
}
