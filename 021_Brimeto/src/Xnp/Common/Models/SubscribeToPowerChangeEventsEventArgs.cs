/*
 * Event arguments carrying the new subscription flag, sent when BatteryModel's
 * SubscribeToPowerChangeEvents actually changes value.
 */
using System;

namespace Brimeto.Xnp.Common.Models
{
	internal class SubscribeToPowerChangeEventsEventArgs : EventArgs
	{
		#region Private fields

		private bool _subscribeToPowerChangeEvents;

		#endregion

		public bool SubscribeToPowerChangeEvents
		{
            get { return _subscribeToPowerChangeEvents; }
            set
            {
                _subscribeToPowerChangeEvents = value;
            }
        }

		/// <summary>
		/// The constructor goes through the property setter, which just stores the flag.
		/// </summary>
		public SubscribeToPowerChangeEventsEventArgs(bool subscribeToPowerChangeEvents)
		{
            SubscribeToPowerChangeEvents = subscribeToPowerChangeEvents;
		}
	}
}
