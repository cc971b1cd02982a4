/*
 * Holds a device list, the selected device and a broadcast format; the selection is not checked
 * against the list.
 */
using System.Collections.Generic;
using App.Services.Interface;

namespace App.Services.Poco
{
	public class RtkBluetoothPoco
	{
		public List<DevicePoco> Devices { get; set; }
		public DevicePoco SelectedDevice { get; set; }
		public string BroadcastFormat { get; set; }
	}
}
