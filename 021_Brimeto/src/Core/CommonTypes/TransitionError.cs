/*
 * Describes one failed state change, under type id 67: a TStringA error message and the TU8 states
 * the transition went from and to. DeviceTransitionErrors holds these records in an array. The
 * type can write itself to a binary stream, and two instances are equal when all three fields
 * match.
 */
using Brimeto.Core.Supervisor;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System;
using System.IO;

namespace Brimeto.Core.CommonTypes
{
    [Data]
    class TransitionError : DeviceValueType
    {
        private TStringA errorInfo;
        private TU8 fromState;
        private TU8 toState;
        public const ushort TypeId = 67;
        /// <summary>
        /// The defaults give every field a non-null value, which Equals relies on when it calls
        /// Equals on each field.
        /// </summary>
        public TransitionError()
        {
            errorInfo = new TStringA();
            fromState = new TU8();
            toState = new TU8();
        }
        public TransitionError(TStringA errorInfo, TU8 fromState, TU8 toState)
        {
            this.errorInfo = errorInfo;
            this.fromState = fromState;
            this.toState = toState;
        }
        public TStringA ErrorInfo
        {
            get { return errorInfo; }
            set { errorInfo = value; }
        }
        public TU8 FromState
        {
            get { return fromState; }
            set { fromState = value; }
        }
        public TU8 ToState
        {
            get { return toState; }
            set { toState = value; }
        }
        public override ushort Type_Id
        {
            get { return TypeId; }
        }
        public override int GetHashCode()
        {
            // Returning a constant keeps the hash consistent with the field-wise Equals for any
            // values.
            return 0;
        }
        public override bool Equals(Object obj)
        {
            if (null == obj)
            {
                return (false);
            }

            if (obj.GetType() != typeof(TransitionError))
            {
                return base.Equals(obj);
            }
            else
            {
                TransitionError a = (TransitionError)obj;
                if (!errorInfo.Equals(a.errorInfo))
                    return false;
                if (!fromState.Equals(a.fromState))
                    return false;
                if (!toState.Equals(a.toState))
                    return false;
                return true;
            }
        }
        public static bool operator ==(TransitionError a, TransitionError b)
        {
            // Null on both sides is equal; otherwise the left side must be non-null, and its
            // Equals decides.
            if (null == (object)a && null == (object)b) return true;
            if (null != (object)a) return a.Equals(b);
            return false;
        }
        public static bool operator !=(TransitionError a, TransitionError b)
        {
            return !(a == b);
        }
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // Fields go out as message, from-state, to-state; a reader must consume them in
                // this order.
                errorInfo.ToBinaryStream(writer);
                fromState.ToBinaryStream(writer);
                toState.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
