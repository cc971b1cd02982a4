using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.XnpInternal;
using Brimeto.Core.XnpProtocol;

namespace Brimeto.Core.SupervisorDiagnostic
{
    ///<summary>
    ///  Data for a GetTestModeStatus response.
    ///</summary>
    [Data]
    internal class TestModeInfo : DeviceValueType
    {
        //Primary fields
        ///<summary>
        ///  Device type.<br />
        ///</summary>
        TU8 _deviceType = new TU8();
        ///<summary>
        ///  Device serial number.<br />
        ///</summary>
        TU32 _deviceSerial = new TU32();
        ///<summary>
        ///  Bitmask to indicate the test mode currently active.<br />
        ///  Parameter can have a value of Power Down Mode, Power Supply Turn On Mode, Decode Unit Only Mode, All System Active Mode, Cap Sense Drift Compensation Mode, or LED Mode defined by the TestMode enumeration.<br />
        ///</summary>
        TU32 _testMode = new TU32();

        /*
         * ID of type: SupervisorDiagnostic.TestModeInfo
         */
        public const ushort TypeId = 65028;

        public TestModeInfo() : base() {}

        public TestModeInfo(
            TU8 deviceType,
            TU32 deviceSerial,
            TU32 testMode)
        {
            _deviceType = deviceType;
            _deviceSerial = deviceSerial;
            _testMode = testMode;
        }

        public TU8 DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }

        public TU32 DeviceSerial
        {
            get { return _deviceSerial; }
            set { _deviceSerial = value; }
        }

        public TU32 TestMode
        {
            get { return _testMode; }
            set { _testMode = value; }
        }

        /*
         * gets the type identifier
         */
        public override ushort Type_Id
        {
            get { return TypeId; }
        }


        /*
         * computes the hash code for this PDU object
         */
        public override int GetHashCode()
        {
            // Constant hash keeps equal instances hashing alike, since Equals compares field
            // values that may change after insertion.
            return(0);
        }

        /*
         * indicates whether or not another object equals this one, to the extent relevant for protocols
         */
        public override bool Equals(object obj)
        {
            if (obj == null) return(false);
            // Only an exact TestModeInfo is compared field by field; anything else, subclasses
            // included, falls back to the base comparison.
            if (obj.GetType() != typeof(TestModeInfo)) return(base.Equals(obj));
            TestModeInfo          rhs;

            rhs = (TestModeInfo) obj;
            return
                _deviceType.Equals(rhs._deviceType) &&
                _deviceSerial.Equals(rhs._deviceSerial) &&
                _testMode.Equals(rhs._testMode) &&
                true;
        }

        /*
         * overloaded compare equals
         */
        public static bool operator ==(TestModeInfo a, TestModeInfo b)
        {
            if ((object)a == null && (object)b == null) return(true);
            // Object casts avoid recursing into this operator; a null left side with a non-null
            // right side is unequal.
            if ((object)a == null) return(false);
            return a.Equals(b);
        }

        /*
         * overloaded compare not equals
         */
        public static bool operator !=(TestModeInfo a, TestModeInfo b)
        {
            return !(a == b); 
        }

        /*
         * stream this instance to a binary stream
         */
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // primary members
                _deviceType.ToBinaryStream(writer);
                // Wire layout is device type, serial, then test mode, in this order;
                // ParseBinaryStream reads the same three fields in the same sequence, so a change
                // to one must be made to both.
                _deviceSerial.ToBinaryStream(writer);
                _testMode.ToBinaryStream(writer);
            }
            catch (Exception ex) 
            {
                throw;
            }
        }

        /*
         * parse this instance from a binary stream
         */
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // primary members
                Globals.UnPack(reader, out _deviceType);
                // The count argument is not consulted, so exactly these three fields are read
                // whatever length the caller passes.
                Globals.UnPack(reader, out _deviceSerial);
                Globals.UnPack(reader, out _testMode);

                // Complete is set only after all three fields have been read; a failed read leaves
                // fields already unpacked in place.
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception ex) 
            {
                // Marks the instance Failed before rethrowing so callers catching the exception
                // can see the parse did not finish.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
