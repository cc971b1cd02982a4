/*
 * Tracks the Bluetooth devices found during discovery in a map keyed by address and offers bonding
 * and RFCOMM socket creation for them. It also raises events when a new device appears, when
 * discovery finishes, and when the adapter completes turning on or off. OnReceive is the only
 * writer of the map after construction: a discovery-start broadcast empties it and each found
 * device with a name and address is added once. The address-based methods copy the map's values
 * under the lock and search the copy, so a device can be bonded or given a socket by address only
 * after it has been found in the current discovery round. BluetoothDeviceDesc is a separate,
 * immutable record of a name, an address and a bonded flag.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;


namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// Broadcast receiver that owns the discovered-device map and turns Bluetooth broadcasts into
    /// the events below.
    /// </summary>
    [BroadcastReceiver]
    [Code(Developers.Drameto)]
    internal class BluetoothMonitor : BroadcastReceiverMonitor
    {
        #region Fields and Events

        /// <summary>
        /// Holds the devices reported since the last discovery start, keyed by their address
        /// string. Each address is stored once: the first device object seen for it is kept.
        /// </summary>
        private Dictionary<string, BluetoothDevice> _bluetoothDeviceMap;

        /// <summary>
        /// Guards every read and write of the device map; events are raised only after the lock is
        /// released.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothMonitor"/> class.
        /// </summary>
        public BluetoothMonitor()
        {
            _bluetoothDeviceMap = new Dictionary<string, BluetoothDevice>();
        }

        /// <summary>
        /// Occurs when on scan result available.
        /// </summary>
        public event EventHandler<EventArgs<IEnumerable<BluetoothDevice>>> OnScanResultAvailable;

        /// <summary>
        /// Occurs when a new device is found.
        /// </summary>
        public event EventHandler<EventArgs<BluetoothDevice>> OnDeviceFound;
        /// <summary>
        /// Raised only for a completed transition: the new state must be On and the previous state
        /// TurningOn. OnStateOff likewise needs Off after TurningOff.
        /// </summary>
        public event Action OnStateOn;
        public event Action OnStateOff;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that the Android runtime binding uses when it wraps an existing Java-side
        /// receiver object.
        /// </summary>
        protected BluetoothMonitor(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false for a null or default address, or for an address not in the current
        /// discovery map. Returns true without any call when the device is already bonded or
        /// bonding. Otherwise the result is whatever the Java createBond call returns, or false if
        /// the call throws.
        /// </summary>
        public bool BondDevice(String address)
        {
            if (address == null || Defaults.IsDefaultValue(address))
                return false;

            List<BluetoothDevice> tmpBluetoothDevicesLookup = null;

            // The copy lets the search and the Java calls run without holding the lock while
            // OnReceive may clear or extend the map.
            lock (_lock)
            {
                tmpBluetoothDevicesLookup = new List<BluetoothDevice>(_bluetoothDeviceMap.Values);
            }

            foreach (var device in tmpBluetoothDevicesLookup)
            {
                // Exact, case-sensitive string match, so "aa:bb:…" will not find a device stored
                // as "AA:BB:…".
                if (device.Address.Equals(address))
                {
                    if (device.BondState == Bond.Bonded || device.BondState == Bond.Bonding)
                        return true;
                    else
                    {
                        try
                        {
                            // Passing null as the parameter types finds the no-argument createBond
                            // through Java reflection. Any failure in the lookup, the invoke or
                            // the cast to bool lands in the catch and yields false.
                            return (bool)device.Class.GetMethod("createBond", null).Invoke(device, null);
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same lookup as BondDevice(string). A device whose bond state is None counts as
        /// success without removeBond being called, and an unknown address gives false.
        /// </summary>
        public bool UnBondDevice(String address)
        {
            if (address == null || Defaults.IsDefaultValue(address))
                return false;

            List<BluetoothDevice> tmpBluetoothDevicesLookup = null;

            lock (_lock)
            {
                tmpBluetoothDevicesLookup = new List<BluetoothDevice>(_bluetoothDeviceMap.Values);
            }

            foreach (var device in tmpBluetoothDevicesLookup)
            {
                if (device.Address.Equals(address))
                {
                    if (device.BondState == Bond.None)
                        return true;
                    else
                    {
                        try
                        {
                            return (bool)device.Class.GetMethod("removeBond", null).Invoke(device, null);
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Acts on the given device directly, so it works for devices that never entered the
        /// discovery map. The device must not be null, because its bond state is read before the
        /// try.
        /// </summary>
        public bool BondDevice(BluetoothDevice device)
        {
            if (device.BondState == Bond.Bonded || device.BondState == Bond.Bonding)
                return true;
            else
            {
                try
                {
                    return (bool)device.Class.GetMethod("createBond", null).Invoke(device, null);
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Unlike the address overload, this calls removeBond even when the device is not bonded
        /// and returns that call's result.
        /// </summary>
        public bool UnBondDevice(BluetoothDevice device)
        {
            try
            {
                return (bool)device.Class.GetMethod("removeBond", null).Invoke(device, null);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the bluetooth device socket client.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="uuid">The uuid.</param>
        /// <param name="insecure">insecure.</param>
        /// <param name="rf">rf.</param>
        /// <returns></returns>
        public BluetoothSocket CreateBluetoothDeviceSocketClient(BluetoothDevice device, string uuid, bool insecure = false, bool rf = false)
        {
            // The UUID is parsed before the rf branch, so an invalid UUID string throws even
            // though the rf path never uses it.
            var deviceUuid = Java.Util.UUID.FromString(uuid);
            if (rf)
            {
                // Looks up createRfcommSocket(int) through JNI and calls it with channel 1. The
                // signature string describes one int parameter and a BluetoothSocket return.
                var methodId = JNIEnv.GetMethodID(device.Class.Handle, "createRfcommSocket",
                    "(I)Landroid/bluetooth/BluetoothSocket;");
                // TransferLocalRef hands the new local JNI reference to the managed wrapper.
                return GetObject<BluetoothSocket>(JNIEnv.CallObjectMethod(device.Handle, methodId,
                    new JValue(1)), JniHandleOwnership.TransferLocalRef);
            }

            // rf takes precedence over insecure. When neither is set, the socket is created with
            // the secure service-record call for the given UUID.
            if (insecure)
                return device.CreateInsecureRfcommSocketToServiceRecord(deviceUuid);
            return device.CreateRfcommSocketToServiceRecord(deviceUuid);
        }

        /// <summary>
        /// Builds a socket only for a device found in the current discovery round that is already
        /// bonded. Returns null if the address is unknown or the device is not bonded, whereas the
        /// device overload does not check the bond state at all.
        /// </summary>
        public BluetoothSocket CreateBluetoothDeviceSocketClient(string bluetoothDeviceAddress, string uuid, bool insecure = false, bool rf = false)
        {
            List<BluetoothDevice> tmpBluetoothDevicesLookup = null;

            lock (_lock)
            {
                tmpBluetoothDevicesLookup = new List<BluetoothDevice>(_bluetoothDeviceMap.Values);
            }

            foreach (var device in tmpBluetoothDevicesLookup)
            {
                if (device.Address.Equals(bluetoothDeviceAddress))
                {
                    //if the device is not paired yet, no socket is created
                    if (device.BondState != Bond.Bonded)
                    {
                        return null;
                    }
                    else
                    {
                        var deviceUuid = Java.Util.UUID.FromString(uuid);
                        if (rf)
                        {
                            var methodId = JNIEnv.GetMethodID(device.Class.Handle, "createRfcommSocket",
                                "(I)Landroid/bluetooth/BluetoothSocket;");
                            return GetObject<BluetoothSocket>(JNIEnv.CallObjectMethod(device.Handle, methodId,
                                new JValue(1)), JniHandleOwnership.TransferLocalRef);
                        }

                        if (insecure)
                            return device.CreateInsecureRfcommSocketToServiceRecord(deviceUuid);
                        return device.CreateRfcommSocketToServiceRecord(deviceUuid);
                    }
                }
            }
            return null;
        }

        #endregion

        #region Overriden from BroadcastReceiverMonitor

        /// <summary>
        /// Bond-state and connection-state broadcasts are subscribed here, but they match no branch
        /// in OnReceive and have no effect.
        /// </summary>
        protected override IntentFilter Filter
        {
            get
            {
                var filter = new IntentFilter();
                filter.AddAction(BluetoothDevice.ActionFound);
                filter.AddAction(BluetoothDevice.ActionBondStateChanged);
                filter.AddAction(BluetoothAdapter.ActionDiscoveryStarted);
                filter.AddAction(BluetoothAdapter.ActionDiscoveryFinished);
                filter.AddAction(BluetoothAdapter.ActionStateChanged);
                filter.AddAction(BluetoothAdapter.ActionConnectionStateChanged);

                return filter;
            }
        }

        /// <summary>
        /// Called when on receive.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="intent">The intent.</param>
        public override void OnReceive(Context context, Intent intent)
        {
            string action = intent.Action;
            // Read for every action. Adapter-level broadcasts carry no device extra, so the value
            // is null for them.
            BluetoothDevice device = intent.GetParcelableExtra(BluetoothDevice.ExtraDevice) as BluetoothDevice;

            if (action == BluetoothAdapter.ActionDiscoveryStarted)
            {
                lock (_lock)
                {
                    // Starting each discovery round with an empty map means lookups by address
                    // fail until the device is reported again.
                    _bluetoothDeviceMap.Clear();
                }
            }
            else if (action == BluetoothAdapter.ActionDiscoveryFinished)
            {
                List<BluetoothDevice> tmpBluetoothDevicesLookup = null;

                lock (_lock)
                {
                    // Handlers receive a copy, so a later discovery round that clears or fills the
                    // map does not change the list they hold.
                    tmpBluetoothDevicesLookup = new List<BluetoothDevice>(_bluetoothDeviceMap.Values);
                }

                OnScanResultAvailable?.Invoke(this, new EventArgs<IEnumerable<BluetoothDevice>>(tmpBluetoothDevicesLookup));
            }
            else if (action == BluetoothDevice.ActionFound)
            {
                // Devices without a name are ignored, so they never enter the map and cannot be
                // bonded or connected by address.
                if (device != null && device.Name != null && device.Address != null)
                {
                    bool fire = false;
                    lock (_lock)
                    {
                        //if address is already there..dont fire again
                        if (!_bluetoothDeviceMap.ContainsKey(device.Address))
                        {
                            _bluetoothDeviceMap.Add(device.Address, device);
                            fire = true;
                        }
                    }

                    // The event is raised outside the lock so handlers run without holding the map
                    // lock, and only for an address not seen before in this round.
                    if (fire)
                        OnDeviceFound?.Invoke(this, new EventArgs<BluetoothDevice>(device));
                }
            }

            else if (action == BluetoothAdapter.ActionStateChanged)
            {
                // A missing extra falls back to BluetoothAdapter.Error, which matches neither
                // branch below, so no event is raised.
                var state = intent.GetIntExtra(BluetoothAdapter.ExtraState, BluetoothAdapter.Error);
                var oldState = intent.GetIntExtra(BluetoothAdapter.ExtraPreviousState, BluetoothAdapter.Error);

                // For example, state On with previous state TurningOn raises OnStateOn, while On
                // with any other previous state raises nothing.
                if (state == (int)State.On && oldState == (int)State.TurningOn)
                {
                    OnStateOn?.Invoke();
                }
                else if (state == (int)State.Off && oldState == (int)State.TurningOff)
                {
                    OnStateOff?.Invoke();
                }
            }
        }

        #endregion


    }

    /// <summary>
    /// Plain immutable description of a Bluetooth device. The values are set only in the
    /// constructor and keep no link to any BluetoothDevice.
    /// </summary>
    [Code(Developers.Drameto)]
    internal class BluetoothDeviceDesc : IBluetoothDeviceDesc
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothDeviceDesc"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="address">The address.</param>
        /// <param name="bonded">Whether the device is bonded</param>
        public BluetoothDeviceDesc(string name, string address, bool bonded)
        {
            Name = name;
            Address = address;
            Bonded = bonded;
        }

        #endregion

        #region Implementation of IBluetoothDevice

        /// <summary>
        /// Gets the whether the device is bonded.
        /// </summary>
        public bool Bonded { get; private set; }

        #endregion

        #region Implementation of IBluetoothDeviceDesc

        /// <summary>
        /// Gets the device name.
        /// </summary>
        public string Name { get; private set; }


        /// <summary>
        /// Gets the device address.
        /// </summary>
        public string Address { get; private set; }

        #endregion
    }
}
