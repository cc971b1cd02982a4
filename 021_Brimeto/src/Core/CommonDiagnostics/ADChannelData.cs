/*
 * Holds one analog-to-digital channel reading as eight typed device fields, reported under type id
 * 4354. An instance starts either empty, with a fresh default wrapper per field, or from eight
 * supplied values. Properties then read or replace those fields. Equality compares all eight
 * fields in declaration order, and the operators wrap that comparison with null handling.
 */
using System;

using Brimeto.Types;
using Brimeto.Types.Data;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonDiagnostics
{
    [Data]
    internal class AdChannelData : DeviceValueType
    {
        private Brimeto.Types.TU16 _hwCapability;
        private Brimeto.Types.TU16 _channel;
        private Brimeto.Types.TStringA _name;
        private Brimeto.Types.TStringA _unitLabel;
        private Brimeto.Types.TBool _alertedHigh;
        private Brimeto.Types.TBool _alertedLow;
        private Brimeto.Types.TU16 _rawValue;
        private Brimeto.Types.TD64 _value;

        /// <summary>
        /// Must stay equal to the literal returned by Type_Id, since both give the same id.
        /// </summary>
        public const ushort TypeId = 4354;

        public AdChannelData()
        {
            // Each field gets its own default wrapper so that Equals on an empty instance can call
            // Equals on every field.
            _hwCapability = new TU16();
            _channel = new TU16();
            _name = new TStringA();
            _unitLabel = new TStringA();
            _alertedHigh = new TBool();
            _alertedLow = new TBool();
            _rawValue = new TU16();
            _value = new TD64();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref = "AdChannelData" />  class.
        /// </summary>
        /// <param name="hwCapability">Hw Capability</param>
        /// <param name="channel">Channel</param>
        /// <param name="name">Channel Name</param>
        /// <param name="unitLabel">Label to identify units</param>
        /// <param name="alertedHigh">Alerted High</param>
        /// <param name="alertedLow">Alerted Low</param>
        /// <param name="rawValue">Raw A/D Value</param>
        /// <param name="value">Value</param>
        public AdChannelData(Brimeto.Types.TU16 hwCapability, Brimeto.Types.TU16 channel, Brimeto.Types.TStringA name, Brimeto.Types.TStringA unitLabel, Brimeto.Types.TBool alertedHigh, Brimeto.Types.TBool alertedLow, Brimeto.Types.TU16 rawValue, Brimeto.Types.TD64 value)
        {
            // Arguments are stored as given with no check, so callers must pass non-null values
            // for Equals to work on this instance.
            _hwCapability = hwCapability;
            _channel = channel;
            _name = name;
            _unitLabel = unitLabel;
            _alertedHigh = alertedHigh;
            _alertedLow = alertedLow;
            _rawValue = rawValue;
            _value = value;
        }

        public Brimeto.Types.TU16 HwCapability { get { return _hwCapability; } set { _hwCapability = value; } }
        public Brimeto.Types.TU16 Channel { get { return _channel; } set { _channel = value; } }
        public Brimeto.Types.TStringA Name { get { return _name; } set { _name = value; } }
        public Brimeto.Types.TStringA UnitLabel { get { return _unitLabel; } set { _unitLabel = value; } }
        public Brimeto.Types.TBool AlertedHigh { get { return _alertedHigh; } set { _alertedHigh = value; } }
        public Brimeto.Types.TBool AlertedLow { get { return _alertedLow; } set { _alertedLow = value; } }
        public Brimeto.Types.TU16 RawValue { get { return _rawValue; } set { _rawValue = value; } }
        public Brimeto.Types.TD64 Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// Returns the same literal as TypeId; change both together.
        /// </summary>
        public override ushort Type_Id { get { return 4354; } }

        public override int GetHashCode()
        {
            // A constant hash keeps equal instances hashing alike even though every field is
            // settable, at the cost of putting all instances in one bucket.
            return 0;
        }

        public override bool Equals(Object obj)
        {
            //Check for null and compare run-time types.
            if (obj == null) return false;
            // Any other runtime type, subclasses included, falls back to base equality instead of
            // returning false.
            if (obj.GetType() != typeof(AdChannelData)) return base.Equals(obj);

            AdChannelData p = (AdChannelData)obj;
            // Checks stop at the first mismatch; two channels that differ only in _value pass
            // seven checks and return false at the last.
            if (!_hwCapability.Equals(p._hwCapability)) return false;
            if (!_channel.Equals(p._channel)) return false;
            if (!_name.Equals(p._name)) return false;
            if (!_unitLabel.Equals(p._unitLabel)) return false;
            if (!_alertedHigh.Equals(p._alertedHigh)) return false;
            if (!_alertedLow.Equals(p._alertedLow)) return false;
            if (!_rawValue.Equals(p._rawValue)) return false;
            if (!_value.Equals(p._value)) return false;
            return true;
        }

        /// <summary>
        /// Both operands are cast to object in the null checks so they don't call this operator
        /// again and recurse.
        /// </summary>
        public static bool operator ==(AdChannelData a, AdChannelData b)
        {
            // If both are null, return true.
            if (((object)a == null) && ((object)b == null))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.Equals(b);
        }

        public static bool operator !=(AdChannelData a, AdChannelData b)
        {
            // Defined as the negation of == so the two operators always agree, including on nulls.
            return !(a == b);
        }
    }
}
