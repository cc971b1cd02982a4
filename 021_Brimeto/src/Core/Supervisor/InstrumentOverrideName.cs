/*
 * Wraps a single wide-string custom name for an instrument as a supervisor variable with a fixed
 * identifier and category 16. It writes that one field to a binary stream and reads it back.
 * Equality reduces to comparing the name, and the == operator checks for nulls before calling
 * Equals.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    [Variable]
    internal class InstrumentOverrideName : VariableType
    {
        private TStringW dw;

        public const UInt16 VariableId = 65284;

        public InstrumentOverrideName()
        {
            // The default is a fresh wide string rather than an unset field, so Equals and
            // serialization have a value to act on.
            dw = new TStringW();
        }

        public InstrumentOverrideName(TStringW customName)
        {
            dw = customName;
        }

        public TStringW CustomName
        {
            get => dw;
            set => dw = value;
        }

        public override UInt16 Variable_Id => VariableId;

        public override UInt16 Category => 16;

        public override byte Func_InterfaceId => 255;

        public override int GetHashCode()
        {
            // Every instance hashes alike, which keeps the hash consistent with Equals when
            // CustomName is reassigned.
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() != typeof(InstrumentOverrideName))
            {
                return base.Equals(obj);
            }
            InstrumentOverrideName instrumentOverrideName = (InstrumentOverrideName)obj;
            // Two instances of exactly this type are equal when their names compare equal.
            return dw.Equals(instrumentOverrideName.dw);
        }

        public static bool operator ==(InstrumentOverrideName a, InstrumentOverrideName b)
        {
            if ((object)a == null)
            {
                return (object)b == null;
            }
            return a.Equals((object)b);
        }

        public static bool operator !=(InstrumentOverrideName a, InstrumentOverrideName b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                dw.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out dw);
                // Parsed becomes Complete only after the name is read. A failure records Failed
                // and rethrows the original exception.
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
