using System;
using Android.Content;

namespace Brimeto.Ems.Bsl.Util
{
    /// <summary>
    /// This class is an abstract class which defines the behaviors of
    /// a system service monitor.
    /// </summary>
    [Brimeto.Ems.Cross.Code(Brimeto.Ems.Cross.Developers.Ken)]
    public abstract class BroadcastReceiverMonitor :
        Android.Content.BroadcastReceiver, 
        /*// 实现我们的接口。*/
        Brimeto.Ems.Bsi.Util.IMonitor
    {
        /// <summary>
        /// Changed only through the Active setter, so OnActiveChanged stays in step with it.
        /// </summary>
        bool _active = false;

        /// <summary>
        /// A system event filter of this monitor
        /// </summary>
        protected abstract IntentFilter Filter { get; }

        public BroadcastReceiverMonitor()
        {

        }

        /// <summary>
        /// Called by Xamarin.Android when it wraps an existing Java receiver.
        /// </summary>
        protected BroadcastReceiverMonitor(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Property changed notification
        /// </summary>
        public event EventHandler<Cross.Types.EventArgs<bool>> OnActiveChanged;

        /// <summary>
        /// Notifiy if an exception happended
        /// </summary>
        public event EventHandler<Cross.Types.EventArgs<System.Exception>> OnException;

        /// <summary>
        /// The state of this monitor. True for state of care, false for not
        /// </summary>
        public virtual bool Active
        {
            get
            {
                return _active;
            }
            // The event fires only on a real change, so calling Start twice raises it only once.
            protected set
            {
                // 判断状态是否改变。
                if (_active != value)
                {
                    _active = value;
                    // 触发状态改变事件。
                    OnActiveChanged?.Invoke(this, new Cross.Types.EventArgs<bool>(_active));
                }
            }
        }

        /// <summary>
        /// Start this monitor
        /// </summary>
        public virtual bool Start()
        {
            // 注册广播接收者。
            Util.DroidUtils.RegisterReceiver(this, this.Filter);

            // Active is set only after registration returns, so a throwing registration leaves it
            // false. This always returns true.
            return this.Active = true;
        }

        /// <summary>
        /// Stop monitor
        /// </summary>
        public virtual void Stop()
        {
            // 解除即广播注册。
            Util.DroidUtils.UnregisterReceiver(this);

            // Android throws when unregistering a receiver that is not registered. Active is then
            // left unchanged.
            this.Active = false;
        }

        /// <summary>
        /// To report an exception
        /// </summary>
        /// <param name="exception"></param>
        protected void ReportException(Exception exception)
        {
            // For subclasses to report failures through the event instead of throwing from
            // OnReceive.
            OnException?.Invoke(this, new Cross.Types.EventArgs<Exception>(exception));
        }
    }
}
