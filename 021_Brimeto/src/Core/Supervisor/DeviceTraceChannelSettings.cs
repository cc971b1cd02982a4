/*
 * Pairs one device with a list of trace channel settings as a single record that can be compared
 * field by field and written to or read from a binary stream. Writing puts the device first and
 * the settings list second, and parsing reads them back in that same order, so the two methods
 * must change together. Parsing also sets the Parsed status held by the base type.
 */
using System;
using System.IO;
using Brimeto.Core.CommonTypes;
using Brimeto.Core.DeviceCommon;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    [Data]
    internal class DeviceTraceChannelSettings : DeviceValueType
    {
        private DeviceInstance _device;
        private TArray<TraceChannelSetting> _traceChannelSettings;

        /// <summary>
        /// Starts with empty wrappers so Equals and ToBinaryStream can run on a fresh instance
        /// without meeting a null field.
        /// </summary>
        public DeviceTraceChannelSettings()
        {
            _device = new DeviceInstance();
            _traceChannelSettings = new TArray<TraceChannelSetting>();
        }

        /// <summary>
        /// Stores the arguments as given; a null device or list makes Equals and ToBinaryStream
        /// throw NullReferenceException when they reach it.
        /// </summary>
        public DeviceTraceChannelSettings(DeviceInstance device, TArray<TraceChannelSetting> traceChannelSettings)
        {
            _device = device;
            _traceChannelSettings = traceChannelSettings;
        }

        public DeviceInstance Device { get { return _device; } set { _device = value; } }

        /// <summary>
        /// Exposes the stored list as a plain array by casting in both directions, so callers never
        /// handle the TArray wrapper directly.
        /// </summary>
        public TraceChannelSetting[] TraceChannelSettings { get { return (TraceChannelSetting[])_traceChannelSettings; } set { _traceChannelSettings = (TArray<TraceChannelSetting>)value; } }

        public override ushort Type_Id => TypeId;

        public const ushort TypeId = 0xFF08;

        #region Equality Override

        /// <summary>
        /// Every instance returns the same hash, which stays consistent with Equals because two
        /// equal records always share it.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Only an exact DeviceTraceChannelSettings is compared field by field; any other type,
            // including a subclass, goes to the base Equals.
            if (obj.GetType() != typeof(DeviceTraceChannelSettings))
            {
                return base.Equals(obj);
            }
            var check = (DeviceTraceChannelSettings)obj;

            if (!_device.Equals(check._device))
            {
                return false;
            }
            if (!_traceChannelSettings.Equals(check._traceChannelSettings))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(DeviceTraceChannelSettings a, DeviceTraceChannelSettings b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(DeviceTraceChannelSettings a, DeviceTraceChannelSettings b)
        {
            return !(a == b);
        }

        #endregion // Equality Override

        #region IBinarySerialize Members 

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                _device.ToBinaryStream(writer);
                _traceChannelSettings.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion // IBinarySerialize Members

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // Reads in the order ToBinaryStream writes, device then list; Parsed becomes
                // Complete only if both reads succeed, otherwise Failed before the exception
                // propagates.
                Globals.UnPack(reader, out _device);
                Globals.UnPack(reader, out _traceChannelSettings);

                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
