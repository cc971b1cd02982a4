/*
 * Pairs a device instance with an array of TransitionError records under type id 68, and moves the
 * pair to and from a binary stream. ToBinaryStream writes the instance and then the array.
 * ParseBinaryStream reads them back in the same order and sets Parsed to Complete or Failed.
 * Equality compares the instance and the array field by field.
 */
using Brimeto.Core.Supervisor;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System;
using System.IO;

namespace Brimeto.Core.CommonTypes
{
    [Data]
    class DeviceTransitionErrors : DeviceValueType
    {
        private DeviceInstance deviceInstance;
        private TArray<TransitionError> transitionErrors;
        public const ushort TypeId = 68;
        public DeviceTransitionErrors()
        {
            deviceInstance = new DeviceInstance();
            transitionErrors = new TArray<TransitionError>();
        }
        public DeviceTransitionErrors(DeviceInstance deviceInstance, TArray<TransitionError> transitionErrors)
        {
            this.deviceInstance = deviceInstance;
            this.transitionErrors = transitionErrors;
        }
        public DeviceInstance DeviceInstance
        {
            get { return deviceInstance; }
            set { deviceInstance = value; }
        }
        /// <summary>
        /// Exposes the stored TArray as a plain TransitionError array through the explicit
        /// conversions, and converts back the same way; setting it replaces the whole list.
        /// </summary>
        public TransitionError[] TransitionErrors
        {
            get { return (TransitionError[])transitionErrors; }
            set { transitionErrors = (TArray<TransitionError>)value; }
        }
        public override ushort Type_Id
        {
            get { return TypeId; }
        }
        public override int GetHashCode()
        {
            return 0;
        }
        public override bool Equals(Object obj)
        {
            if (null == obj)
            {
                return (false);
            }

            if (obj.GetType() != typeof(DeviceTransitionErrors))
            {
                // Objects of any other exact runtime type fall back to the base comparison.
                return base.Equals(obj);
            }
            else
            {
                DeviceTransitionErrors a = (DeviceTransitionErrors)obj;
                if (!deviceInstance.Equals(a.deviceInstance))
                    return false;
                // Comparison of the error lists is left to TArray's own Equals.
                if (!transitionErrors.Equals(a.transitionErrors))
                    return false;
                return true;
            }
        }
        public static bool operator ==(DeviceTransitionErrors a, DeviceTransitionErrors b)
        {
            if (null == (object)a && null == (object)b) return true;
            if (null != (object)a) return a.Equals(b);
            return false;
        }
        public static bool operator !=(DeviceTransitionErrors a, DeviceTransitionErrors b)
        {
            return !(a == b);
        }
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The write order must match the read order in ParseBinaryStream: instance first,
                // then the array.
                deviceInstance.ToBinaryStream(writer);
                transitionErrors.ToBinaryStream(writer);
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
                Globals.UnPack(reader, out deviceInstance);
                Globals.UnPack(reader, out transitionErrors);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is recorded before the rethrow, so callers can see that the fields may be
                // only partly filled.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
