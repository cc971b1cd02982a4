/*
 * Carries an instrument's serial number, model type name and model type number as a supervisor
 * variable with a fixed identifier. It writes them to a binary stream in that order and compares
 * instances field by field. The == operator treats two nulls as equal and otherwise calls Equals
 * on the left side.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    [Variable]
    internal partial class InstrumentDisplayData : VariableType
    {
        private TU32 dx;

        private TStringW dy;

        private TU16 dz;

        public const UInt16 VariableId = 65285;

        public InstrumentDisplayData()
        {
            // Fresh field values keep Equals and ToBinaryStream from calling into an unset field.
            dx = new TU32();
            dy = new TStringW();
            dz = new TU16();
        }

        public InstrumentDisplayData(TU32 instrumentSerialNumber, TStringW modelTypeName, TU16 modelTypeNumber)
        {
            dx = instrumentSerialNumber;
            dy = modelTypeName;
            dz = modelTypeNumber;
        }

        public TU32 InstrumentSerialNumber
        {
            get => dx;
            set => dx = value;
        }

        public TStringW ModelTypeName
        {
            get => dy;
            set => dy = value;
        }

        public TU16 ModelTypeNumber
        {
            get => dz;
            set => dz = value;
        }

        public override UInt16 Variable_Id => VariableId;

        public override UInt16 Category => 2;

        public override byte Func_InterfaceId => 255;

        public override int GetHashCode()
        {
            // A constant hash for all instances stays consistent with the field-based Equals,
            // since every field can be reassigned through its setter after the object is stored.
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Only an exact InstrumentDisplayData is compared by its fields; any other type,
            // subclasses included, falls back to the base comparison.
            if (obj.GetType() != typeof(InstrumentDisplayData))
            {
                return base.Equals(obj);
            }
            InstrumentDisplayData instrumentDisplayData = (InstrumentDisplayData)obj;
            // The fields are compared in declaration order, and the first one that differs ends
            // the check with false.
            if (!dx.Equals(instrumentDisplayData.dx))
            {
                return false;
            }
            if (!dy.Equals(instrumentDisplayData.dy))
            {
                return false;
            }
            if (!dz.Equals(instrumentDisplayData.dz))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(InstrumentDisplayData a, InstrumentDisplayData b)
        {
            if ((object)a == null)
            {
                return (object)b == null;
            }
            return a.Equals((object)b);
        }

        public static bool operator !=(InstrumentDisplayData a, InstrumentDisplayData b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The serial number comes first, then the model name, then the model number, and
                // anything reading this variable back must expect that order.
                dx.ToBinaryStream(writer);
                dy.ToBinaryStream(writer);
                dz.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
