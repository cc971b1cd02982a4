/*
 * Describes a process entry made of an enabled flag, a device type, a path, a main and an
 * alternative parameter list, a ProcessFailAct failure action and a TU32 hub chain value. It
 * supports field-by-field comparison and binary writing. ToBinaryStream writes the seven fields in
 * declaration order, with the failure action written through CalrivoSerializeRoot.WriteEnum, since
 * the enum has no wrapper type with its own ToBinaryStream.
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
    internal class LocalProcessInfo : DeviceValueType
    {
        private TBool _enabled;
        private TU8 _deviceType;
        private TStringA _path;
        private TArray<ProcessParameter> _parameters;
        private ProcessFailAct _failAction;
        private TArray<ProcessParameter> _alternativeParameters;
        private TU32 _hubChain;

        /// <summary>
        /// Defaults the failure action to ProcessFailAct.Nothing and each wrapper to a new empty
        /// instance, so no field is null before comparison or writing.
        /// </summary>
        public LocalProcessInfo()
        {
            _enabled = new TBool();
            _deviceType = new TU8();
            _path = new TStringA();
            _parameters = new TArray<ProcessParameter>();
            _failAction = ProcessFailAct.Nothing;
            _alternativeParameters = new TArray<ProcessParameter>();
            _hubChain = new TU32();
        }

        /// <summary>
        /// Takes the fields in serialization order; arguments are stored as given, and a null one
        /// makes Equals or ToBinaryStream throw NullReferenceException when reached.
        /// </summary>
        public LocalProcessInfo(TBool enabled, TU8 deviceType, TStringA path, TArray<ProcessParameter> parameters,
                                ProcessFailAct failAction, TArray<ProcessParameter> alternativeParameters, TU32 hubChain)
        {
            _enabled = enabled;
            _deviceType = deviceType;
            _path = path;
            _parameters = parameters;
            _failAction = failAction;
            _alternativeParameters = alternativeParameters;
            _hubChain = hubChain;
        }

        public TBool Enabled { get { return _enabled; } set { _enabled = value; } }

        public TU8 DeviceType { get { return _deviceType; } set { _deviceType = value; } }

        public TStringA Path { get { return _path; } set { _path = value; } }

        /// <summary>
        /// Both parameter lists are exposed as plain arrays by casting to and from TArray;
        /// assigning through the setter replaces the stored list.
        /// </summary>
        public ProcessParameter[] Parameters { get { return (ProcessParameter[])_parameters; } set { _parameters = (TArray<ProcessParameter>)value; } }

        public ProcessFailAct FailAction { get { return _failAction; } set { _failAction = value; } }

        public ProcessParameter[] AlternativeParameters { get { return (ProcessParameter[])_alternativeParameters; } set { _alternativeParameters = (TArray<ProcessParameter>)value; } }

        public TU32 HubChain { get { return _hubChain; } set { _hubChain = value; } }

        public override ushort Type_Id => TypeId;

        public const ushort TypeId = 0xFF06;

        #region Equality Override

        /// <summary>
        /// Every instance returns the same hash, which keeps it consistent with Equals for any two
        /// equal records.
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

            // Only an exact LocalProcessInfo is compared field by field; a subclass or other type
            // goes to the base Equals.
            if (obj.GetType() != typeof(LocalProcessInfo))
            {
                return base.Equals(obj);
            }
            var check = (LocalProcessInfo)obj;

            // Fields are checked in declaration order and the first mismatch returns false.
            if (!_enabled.Equals(check._enabled))
            {
                return false;
            }
            if (!_deviceType.Equals(check._deviceType))
            {
                return false;
            }
            if (!_path.Equals(check._path))
            {
                return false;
            }
            if (!_parameters.Equals(check._parameters))
            {
                return false;
            }
            if (!_failAction.Equals(check._failAction))
            {
                return false;
            }
            if (!_alternativeParameters.Equals(check._alternativeParameters))
            {
                return false;
            }
            if (!_hubChain.Equals(check._hubChain))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null left operand equals only a null right operand; otherwise the comparison is done
        /// by Equals, which returns false for a null right operand.
        /// </summary>
        public static bool operator ==(LocalProcessInfo a, LocalProcessInfo b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(LocalProcessInfo a, LocalProcessInfo b)
        {
            return !(a == b);
        }

        #endregion // Equality Override

        #region IBinarySerialize Members 

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                _enabled.ToBinaryStream(writer);
                _deviceType.ToBinaryStream(writer);
                _path.ToBinaryStream(writer);
                _parameters.ToBinaryStream(writer);
                // Written between the main and alternative parameter lists, so anything reading
                // this stream must expect the enum at exactly that position.
                CalrivoSerializeRoot.WriteEnum<ProcessFailAct>(_failAction, writer);
                _alternativeParameters.ToBinaryStream(writer);
                // Hub chain is written last, after both parameter lists.
                _hubChain.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion // IBinarySerialize Members
    }
}
