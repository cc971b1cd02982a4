/*
 * Adapts System.Threading.Timer to the ITimer interface. Every Change overload ends in the wrapped
 * timer's Change; the long and uint forms first convert milliseconds to a TimeSpan. Dispose
 * releases the wrapped timer.
 */
using System;

using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Cross;
using static Brimeto.Ems.Cross.CrossMethods;

namespace Brimeto.Ems.Platform
{
    [CodeAttribute(Developers.ServiceAssistedPositioning)]
    internal class PlatTimer : ITimer
    {
        private System.Threading.Timer timer;

        public PlatTimer(System.Threading.Timer timer)
        {
            this.timer = timer;
        }

        public void Change(int dueTime, int period)
        {
            timer.Change(dueTime, period);
        }

        public void Change(long dueTime, long period)
        {
            // Example: -1 becomes a TimeSpan of -1 ms, which Timer treats as infinite, so passing
            // it for dueTime stops the timer.
            Change(TimeSpan.FromMilliseconds(dueTime), TimeSpan.FromMilliseconds(period));
        }

        public void Change(TimeSpan dueTime, TimeSpan period)
        {
            timer.Change(dueTime, period);
        }

        public void Change(uint dueTime, uint period)
        {
            Change(TimeSpan.FromMilliseconds(dueTime), TimeSpan.FromMilliseconds(period));
        }

        /// <summary>
        /// Nulling the field makes any later Dispose call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
    }
}
