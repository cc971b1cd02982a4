/*
 * Holds a single wait time as a supervisor variable with a fixed identifier, defaulting to 20. It
 * writes that one value to a binary stream and reads it back. Equality compares only the wait
 * time, and the == operator handles nulls first.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    [Variable]
    internal class RegisteringDevicesWaitTime : VariableType
    {
        private TU8 du;

        public const UInt16 VariableId = 65282;

        public RegisteringDevicesWaitTime()
        {
            // The literal is cast to byte before being passed, so the default is handed over as a
            // byte, which limits it to 0 through 255.
            du = new TU8((byte)20);
        }

        public RegisteringDevicesWaitTime(TU8 waitTime)
        {
            du = waitTime;
        }

        public TU8 WaitTime
        {
            get => du;
            set => du = value;
        }

        public override UInt16 Variable_Id => VariableId;

        public override UInt16 Category => 2;

        public override byte Func_InterfaceId => 255;

        public override int GetHashCode()
        {
            // A constant hash keeps equal instances hashing alike even after WaitTime is
            // reassigned.
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Objects of any other exact type are compared by the base class instead of by wait
            // time.
            if (obj.GetType() != typeof(RegisteringDevicesWaitTime))
            {
                return base.Equals(obj);
            }
            RegisteringDevicesWaitTime registeringDevicesWaitTime = (RegisteringDevicesWaitTime)obj;
            return du.Equals(registeringDevicesWaitTime.du);
        }

        public static bool operator ==(RegisteringDevicesWaitTime a, RegisteringDevicesWaitTime b)
        {
            if ((object)a == null)
            {
                return (object)b == null;
            }
            return a.Equals((object)b);
        }

        public static bool operator !=(RegisteringDevicesWaitTime a, RegisteringDevicesWaitTime b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                du.ToBinaryStream(writer);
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
                Globals.UnPack(reader, out du);
                // Parsed is set to Complete only after the wait time is read. An exception sets
                // Failed and is rethrown.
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
