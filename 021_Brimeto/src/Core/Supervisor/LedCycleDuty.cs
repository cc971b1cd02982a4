/*
 * Holds three TU32 values, total cycle, duty cycle and LED id, as one record that can be compared,
 * written to a binary stream and parsed back. ToBinaryStream writes total cycle, duty cycle, then
 * LED id, and ParseBinaryStream reads them in that same order, so the stream layout is fixed by
 * the order of those calls. Parsing records its outcome in the Parsed status held by the base
 * type.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    [Data]
    internal class LedCycleDuty : DeviceValueType
    {
        private TU32 _totalCycle;
        private TU32 _dutyCycle;
        private TU32 _ledId;

        /// <summary>
        /// Each field gets its own new TU32, so no field is null and no two fields share an
        /// instance on a fresh record.
        /// </summary>
        public LedCycleDuty()
        {
            _totalCycle = new TU32();
            _dutyCycle = new TU32();
            _ledId = new TU32();
        }

        /// <summary>
        /// Stores the three values as given; a null argument makes Equals or ToBinaryStream throw
        /// NullReferenceException when that field is reached.
        /// </summary>
        public LedCycleDuty(TU32 totalCycle, TU32 dutyCycle, TU32 ledId)
        {
            _totalCycle = totalCycle;
            _dutyCycle = dutyCycle;
            _ledId = ledId;
        }

        public TU32 TotalCycle { get { return _totalCycle; } set { _totalCycle = value; } }

        public TU32 DutyCycle { get { return _dutyCycle; } set { _dutyCycle = value; } }

        public TU32 LedId { get { return _ledId; } set { _ledId = value; } }

        public override ushort Type_Id => TypeId;

        public const ushort TypeId = 0xFF01;

        #region Equality Override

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

            // An exact type match is required; a subclass or any other type falls back to the base
            // Equals instead of returning false.
            if (obj.GetType() != typeof(LedCycleDuty))
            {
                return base.Equals(obj);
            }
            var check = (LedCycleDuty)obj;

            // Fields are compared in the order they are serialized, and the first mismatch returns
            // false without checking the rest.
            if (!TotalCycle.Equals(check.TotalCycle))
            {
                return false;
            }
            if (!DutyCycle.Equals(check.DutyCycle))
            {
                return false;
            }
            if (!LedId.Equals(check.LedId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null left operand equals only a null right operand; a non-null left with a null right
        /// goes to Equals, which returns false.
        /// </summary>
        public static bool operator ==(LedCycleDuty a, LedCycleDuty b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(LedCycleDuty a, LedCycleDuty b)
        {
            return !(a == b);
        }

        #endregion // Equality Override

        #region IBinarySerialize Members 

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                TotalCycle.ToBinaryStream(writer);
                DutyCycle.ToBinaryStream(writer);
                LedId.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace; fields already written stay in the
                // writer.
                throw;
            }
        }
        #endregion // IBinarySerialize Members

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out _totalCycle);
                Globals.UnPack(reader, out _dutyCycle);
                Globals.UnPack(reader, out _ledId);

                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // The record is marked Failed before the exception propagates, so callers can tell
                // that some fields may hold newly read values and others old ones.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
