/*
 * Holds one device handler's details as a [Data] value type with type id 69: a device instance, a
 * TU32 address and a TU8 state. ParseBinaryStream fills the three fields from a reader in a fixed
 * order and records the outcome in Parsed. Two instances are equal when all three fields match.
 */
using Brimeto.Core.Supervisor;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System;
using System.IO;

namespace Brimeto.Core.CommonTypes
{
    [Data]
    class DeviceHandlerInfo : DeviceValueType
    {
        private DeviceInstance deviceHandlerInstance;
        private TU32 deviceHandlerAddress;
        private TU8 currentState;
        /// <summary>
        /// Returned by Type_Id; TransitionError and DeviceTransitionErrors use 67 and 68.
        /// </summary>
        public const ushort TypeId = 69;
        public DeviceHandlerInfo()
        {
            deviceHandlerInstance = new DeviceInstance();
            deviceHandlerAddress = new TU32();
            currentState = new TU8();
        }
        public DeviceHandlerInfo(DeviceInstance deviceHandlerInstance, TU32 deviceHandlerAddress, TU8 currentState)
        {
            this.deviceHandlerInstance = deviceHandlerInstance;
            this.deviceHandlerAddress = deviceHandlerAddress;
            this.currentState = currentState;
        }
        public DeviceInstance DeviceHandlerInstance
        {
            get { return deviceHandlerInstance; }
            set { deviceHandlerInstance = value; }
        }
        public TU32 DeviceHandlerAddress
        {
            get { return deviceHandlerAddress; }
            set { deviceHandlerAddress = value; }
        }
        public TU8 CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }
        public override ushort Type_Id
        {
            get { return TypeId; }
        }
        public override int GetHashCode()
        {
            // A constant hash agrees with the field-wise Equals whatever the field values, since
            // equal objects must hash alike.
            return 0;
        }
        public override bool Equals(Object obj)
        {
            if (null == obj)
            {
                return (false);
            }

            // An exact type test, so any other runtime type, a subclass included, goes to the base
            // comparison instead of the field-by-field one.
            if (obj.GetType() != typeof(DeviceHandlerInfo))
            {
                return base.Equals(obj);
            }
            else
            {
                DeviceHandlerInfo a = (DeviceHandlerInfo)obj;
                if (!deviceHandlerInstance.Equals(a.deviceHandlerInstance))
                    return false;
                if (!deviceHandlerAddress.Equals(a.deviceHandlerAddress))
                    return false;
                if (!currentState.Equals(a.currentState))
                    return false;
                return true;
            }
        }
        public static bool operator ==(DeviceHandlerInfo a, DeviceHandlerInfo b)
        {
            // Two nulls are equal, and a null left side against a non-null right side gives false;
            // otherwise Equals decides, and it returns false for a null right side.
            if (null == (object)a && null == (object)b) return true;
            if (null != (object)a) return a.Equals(b);
            return false;
        }
        public static bool operator !=(DeviceHandlerInfo a, DeviceHandlerInfo b)
        {
            return !(a == b);
        }
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // Read order is instance, address, state; whatever writes the stream must use the
                // same order.
                Globals.UnPack(reader, out deviceHandlerInstance);
                Globals.UnPack(reader, out deviceHandlerAddress);
                Globals.UnPack(reader, out currentState);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is set before the rethrow, so a caller that catches the exception can see
                // that the fields may be only partly read.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
