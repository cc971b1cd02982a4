using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using System.Collections.Generic;
namespace Brimeto.Ems.Bsi.Communication
{
    /// <summary>
    /// Platform USB hub contract. Call AddUSBEventWatcher before relying on StatusChanged, and pair
    /// it with RemoveUSBEventWatcher so the watcher does not keep running.
    /// </summary>
    [Code(Developers.Jianlin)]
    public interface IUsbHub
    {
        /// <summary>
        /// This event will raise when USB status changes
        /// <seealso cref="USBStatus"/>
        /// </summary>
        event EventHandler<EventArgs<USBStatus>> StatusChanged;
        /// <summary>
        /// Add watcher to detect USB status, please call RemoveUSBEventWatcher method if no need listen usb event, or to being cause battery consumption.
        /// Async call will affect that immediately call QueryDevice or TCPForward method issue, so need call them after thirty seconds.
        /// </summary>
        /// <param name="withinInterval">Within this interval, a SYNC message also called as "magic packet" (from SP80 GS and data collector) on a controller will be detected. The recommendation value is 30 seconds.</param>
        bool AddUSBEventWatcher(TimeSpan withinInterval);
        /// <summary>
        /// Remove watcher that listen USB events, this is recommendation method to call when you no need receive usb event.
        /// </summary>
        void RemoveUSBEventWatcher();
        /// <summary>
        /// Support Android 3.2 and above, iOS is not support functionality
        /// </summary>
        /// <param name="originalPort">The original port is equal to port that using on SP80, like 54321 or 54322, Dual Port is 8888 and 9999.</param>
        /// <param name="forwardPort">The ActiveSync Port is 990</param>
        void TCPForward(int originalPort, int forwardPort);
        /// <summary>
        /// Returns identifiers of attached USB devices. Per the AddUSBEventWatcher note, wait about
        /// thirty seconds after adding a watcher before calling this.
        /// </summary>
        IEnumerable<string> QueryDevice();

    }
    
}
