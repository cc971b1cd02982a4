using Brimeto.Core.Battery;

namespace Brimeto.Xnp.Common.Models
{
	/// <summary>Defines the properties that we expose to the view.</summary>
	internal interface IBatteryModel
	{
		/// <summary>
		/// Gets and sets the battery status.
		/// </summary>
		BatteryStatus Status { get; set; }

		/// <summary>
		/// Occurs when the battery Status has changed with event arguments specified as <see cref="BatteryStatusEventArgs" />
		/// </summary>
		event System.EventHandler<BatteryStatusEventArgs> BatteryStatusChanged;

		/// <summary>
		/// Gets or sets the value for automatically fetching power change events.
		/// </summary>
		bool SubscribeToPowerChangeEvents { get; set; }

		/// <summary>
		/// Occurs when <see cref="SubscribeToPowerChangeEvents"/> has changed.
		/// </summary>
		event System.EventHandler<SubscribeToPowerChangeEventsEventArgs> SubscribeToPowerChangeEventsChanged;
	}
}
