/*
 * Holds the current battery status and a flag for whether to subscribe to power-change events.
 * Each property setter raises an event that carries the new value in its arguments. Handlers run
 * synchronously inside the setter call, on the caller's thread.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Brimeto.Core.Battery;

namespace Brimeto.Xnp.Common.Models
{
    internal class BatteryModel : IBatteryModel
    {
        #region Private fields

        private BatteryStatus _batteryStatus;
        private bool _subscribeToPowerChangeEvents;

        #endregion

        #region Events

        public event EventHandler<BatteryStatusEventArgs> BatteryStatusChanged;
        public event EventHandler<SubscribeToPowerChangeEventsEventArgs> SubscribeToPowerChangeEventsChanged;

        #endregion

        #region Properties

	    public BatteryStatus Status
        {
	        get { return _batteryStatus; }
	        // Raises BatteryStatusChanged on every assignment, even when the new status equals the
	        // old one, so listeners may see repeats.
	        set
	        {
	            _batteryStatus = value;
                OnBatteryStatusChanged();
            }
        }

        public bool SubscribeToPowerChangeEvents
		{
			get { return _subscribeToPowerChangeEvents; }
			set
			{
				// Only a real change raises the event: setting true twice in a row raises it once.
				if (_subscribeToPowerChangeEvents != value)
				{
					_subscribeToPowerChangeEvents = value;
					OnSubscribeToPowerChangeEventsChanged();
				}
			}
		}

		#endregion

        #region Event calls

        private void OnBatteryStatusChanged()
        {
            if (BatteryStatusChanged != null)
            {
                // Passes the field that was just assigned, so the arguments carry the value set in
                // Status.
                BatteryStatusChanged(this, new BatteryStatusEventArgs(_batteryStatus));
            }
        }

        private void OnSubscribeToPowerChangeEventsChanged()
        {
            if (SubscribeToPowerChangeEventsChanged != null)
            {
#pragma warning disable CCN0015 // Using var keyword: never 
                SubscribeToPowerChangeEventsChanged(this, new SubscribeToPowerChangeEventsEventArgs(_subscribeToPowerChangeEvents));
#pragma warning restore CCN0015 // Using var keyword: error
            }
        }
        #endregion
    }
}
