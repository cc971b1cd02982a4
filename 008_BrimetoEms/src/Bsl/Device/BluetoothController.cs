/*
 * Wraps the device's default Bluetooth adapter as a lazily created, process-wide singleton. Its
 * constructor subscribes to a BluetoothMonitor for scan results, single found devices and adapter
 * on/off changes, and re-raises the state changes to callers. Discover starts an adapter scan,
 * stores a per-device callback and returns a task. That task is completed by the monitor's
 * scan-result event with the collected device descriptions, or marked canceled through the token.
 * The socket methods build RFCOMM server and client sockets, bonding with the peer first unless
 * told not to. _lock guards the device callback, which Discover sets and the monitor's handler
 * reads.
 */
using System;
using Java.Util;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using System.Threading.Tasks;
using Java.Lang;
using Brimeto.Ems.Bsi.Device;
using System.Collections.Generic;
using System.Threading;
using Brimeto.Ems.Cross.Types;
using Brimeto.Ems.Cross;


namespace Brimeto.Ems.Bsl.Device
{
	[CodeAttribute(Developers.Lorrotro)]
	class BluetoothController
	{
		/// <summary>
		/// Default service id used by both socket methods when no uuid is given.
		/// </summary>
		public const string SPP_UUID = "00001101-0000-1000-8000-00805F9B34FB";

		//Added Singleton so that BluetoothAdapter is Singleton
		static volatile BluetoothController _instance = null;
		static readonly object _syncRoot = new object();

		BluetoothAdapter _adapter;
		BluetoothMonitor _monitor;

		TaskCompletionSource<IReadOnlyList<IBluetoothDeviceDesc>> _tcsScan;

		Action<IBluetoothDeviceDesc> _bluetoothDeviceFound;

		public event Action OnStateOn;
		public event Action OnStateOff;

		BluetoothController() : this(BluetoothAdapter.DefaultAdapter)
		{
		}

		object _lock = new object();

		BluetoothController(BluetoothAdapter adapter)
		{
			_adapter = adapter;

			_monitor = new BluetoothMonitor();
			_monitor.OnScanResultAvailable += OnScanResultAvailable;
			_monitor.OnDeviceFound += OnDeviceFound;            
			_monitor.OnStateOn += StateOn;
			_monitor.OnStateOff += StateOff;
			// Handlers are attached before Start, so events raised once monitoring begins reach
			// this controller.
			_monitor.Start();
		}


		~BluetoothController()
		{
			// When the instance is finalized, the monitor is stopped first, then the monitor and
			// adapter are released.
			_monitor.Stop();
			_monitor.Dispose();
			_adapter.Dispose();
		}

		/// <summary>
		/// return Singleton instance of BluetoothController
		/// </summary>
		public static BluetoothController Instance
		{
			get
			{
				// Double-checked locking: the volatile field plus the second check under _syncRoot
				// ensure that only one controller, and so one monitor, is created even when
				// threads race on first access.
				if (_instance == null)
				{
					lock (_syncRoot)
					{
						if (_instance == null)
						{
							_instance = new BluetoothController();
						}
					}
				}
				return _instance;
			}

		}

		public string AdapterName { get { return _adapter.Name; } }
		//This is to check whether bluetooth is on/off
		public bool State { get { return _adapter.IsEnabled; } }

		// This is to turn on the bt device. Returns true if the device was already enabled, false if the controller disallows it.
		public bool Enable()
		{
			if (State)
				return true;
			return _adapter.Enable();
		}

		//This is to turn off the bt device.
		public void Disable()
		{
			if (!State)
				return;
			_adapter.Disable();
		}

		void StateOn()
		{
			OnStateOn?.Invoke();
		}

		void StateOff()
		{
			OnStateOff?.Invoke();
		}

		public Task<IReadOnlyList<IBluetoothDeviceDesc>> Discover(Action<IBluetoothDeviceDesc> deviceFound, CancellationToken ct)
		{
			// Each call replaces the pending scan source. The local copy lets the cancellation
			// callback act on this scan's task even if a later Discover replaces the field.
			_tcsScan = new TaskCompletionSource<IReadOnlyList<IBluetoothDeviceDesc>>();
			var tcsScan = _tcsScan;

			ct.Register(() =>
			{
				if (!tcsScan.Task.IsCompleted)
				{
					_adapter.CancelDiscovery();
					tcsScan.TrySetCanceled();
				}
			});

			// An ongoing discovery is canceled before the new one is started.
			if (_adapter.IsDiscovering)
			{
				_adapter.CancelDiscovery();
			}

			lock (_lock)
			{
				_bluetoothDeviceFound = deviceFound;
			}

			// Returns false if discovery could not start.
			if (!_adapter.StartDiscovery())
			{
				// On failure the scan state is cleared and an already completed empty list is
				// returned, so the caller never waits on a scan that never ran.
				_tcsScan = null;
				lock (_lock)
				{
					_bluetoothDeviceFound = null;
				}
				return Task.FromResult<IReadOnlyList<IBluetoothDeviceDesc>>(new List<IBluetoothDeviceDesc>());
			}

			return _tcsScan.Task;
		}

		public BluetoothServerSocket CreateBluetoothDeviceSocketServer(string name, string uuid = SPP_UUID)
		{
			var id = UUID.FromString(uuid);
			return _adapter.ListenUsingRfcommWithServiceRecord(name, id);
		}


		/// <summary>
		/// Create the BT Socket to communicate with the peripheral device.
		/// </summary>
		/// <param name="bluetoothAddress">HardWare Address of the Peripheral.</param>
		/// <param name="uuid">Services of Peripheral devices.</param>
		/// <returns>bluetoothSocket.</returns>
		public BluetoothSocket CreateBluetoothDeviceSocketClient(
			string bluetoothAddress,
			string uuid = SPP_UUID,
			bool insecure = false,
			bool check_bond = true,
			bool rf = false)
		{
			try
			{

			BluetoothDevice peripheral = _adapter.GetRemoteDevice(bluetoothAddress);
			// With check_bond set, the peer must first bond through the monitor. A failed bond,
			// like any exception in this block, returns null instead of a socket.
			if(check_bond)
			{
				if(!_monitor.BondDevice(peripheral))
				{
					return null;
				}
			}
			return _monitor.CreateBluetoothDeviceSocketClient(peripheral, uuid, insecure,rf);

			}
			catch (System.Exception)
			{
				return null;
			}
		}



		void OnScanResultAvailable(object sender, EventArgs<IEnumerable<BluetoothDevice>> e)
		{
			// Scan results complete only a pending Discover task, and TrySetResult ignores results
			// that arrive after it was completed or canceled. A null device sequence still
			// completes the task, with an empty list.
			if (_tcsScan != null)
			{
				var devicesList = new List<IBluetoothDeviceDesc>();
				if (e.Value != null)
				{
					var devices = e.Value.GetEnumerator();
					while (devices.MoveNext())
					{
						devicesList.Add(new BluetoothDeviceDesc(devices.Current.Name, devices.Current.Address, (devices.Current.BondState == Bond.Bonded)));
					}
					_tcsScan.TrySetResult(devicesList);
				}
				else
				{
					_tcsScan.TrySetResult(devicesList);
				}
			}
		}
		void OnDeviceFound(object sender, EventArgs<BluetoothDevice> e)
		{
			// The callback runs under _lock, so Discover cannot swap it mid-call. Its exceptions
			// are discarded so that a failing callback does not escape into the monitor's event.
			lock (_lock)
			{
				if (_bluetoothDeviceFound != null)
				{
					try
					{
						_bluetoothDeviceFound(new BluetoothDeviceDesc(e.Value.Name, e.Value.Address, (e.Value.BondState == Bond.Bonded)));
					}
					catch (System.Exception)
					{
					}
				}
			}
		}
	}
}
