/*
 * Holds a single 16-bit timeout value as a supervisor variable with a fixed identifier, defaulting
 * to 300 when built without arguments. The value is written to and read from a binary stream on
 * its own, and equality compares just that value.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// The attribute makes the compiler warn at every use of this type.
    /// </summary>
    [Obsolete]
    [Variable]
    internal class LastClientDisconnectedTimeout : VariableType
    {
        private TU16 dv;

        public const UInt16 VariableId = 65283;

        public LastClientDisconnectedTimeout()
        {
            // 300 is what a default-constructed instance carries and serializes until TimeoutValue
            // is set.
            dv = new TU16(300);
        }

        public LastClientDisconnectedTimeout(TU16 timeoutValue)
        {
            dv = timeoutValue;
        }

        public TU16 TimeoutValue
        {
            get => dv;
            set => dv = value;
        }

        public override UInt16 Variable_Id => VariableId;

        public override UInt16 Category => 2;

        public override byte Func_InterfaceId => 255;

        public override int GetHashCode()
        {
            // The same hash for every instance stays valid even though TimeoutValue can be
            // reassigned.
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() != typeof(LastClientDisconnectedTimeout))
            {
                return base.Equals(obj);
            }
            LastClientDisconnectedTimeout lastClientDisconnectedTimeout = (LastClientDisconnectedTimeout)obj;
            return dv.Equals(lastClientDisconnectedTimeout.dv);
        }

        public static bool operator ==(LastClientDisconnectedTimeout a, LastClientDisconnectedTimeout b)
        {
            if ((object)a == null)
            {
                // A null left operand is equal only to a null right operand; otherwise Equals
                // decides.
                return (object)b == null;
            }
            return a.Equals((object)b);
        }

        public static bool operator !=(LastClientDisconnectedTimeout a, LastClientDisconnectedTimeout b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                dv.ToBinaryStream(writer);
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
                Globals.UnPack(reader, out dv);
                // Complete is recorded only once the value is read. On failure the status becomes
                // Failed and the exception propagates.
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
