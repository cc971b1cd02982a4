using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.XnpInternal;
using Brimeto.Core.XnpProtocol;

namespace Brimeto.Core.SupervisorDiagnostic
{
	///<summary>
	///  Data for a SetState response.
	///</summary>
	[Data]
	internal class StateTransitionResult : DeviceValueType
	{
		//Primary fields
		///<summary>
		///  The new device power state. The value should be that of the requested state.
		///</summary>
		DevicePowerState _stateId = DevicePowerState.None;
		///<summary>
		///  Return code for the SetState operation. Ok if the operation was successful, 
		///  and Failed if it was not.
		///</summary>
		RequestStatus _requestStatus = RequestStatus.Ok;
		///<summary>
		///  Generic error record.
		///</summary>
		GenericError _genericError = new GenericError();

		/*
		 * ID of type: SupervisorDiagnostic.StateTransitionResult
		 */
		public const ushort  TypeId = 65027;

		public StateTransitionResult() : base() {}

		public StateTransitionResult(
			DevicePowerState stateId,
			RequestStatus requestStatus,
			GenericError genericError)
		{
			_stateId = stateId;
			_requestStatus = requestStatus;
			_genericError = genericError;
		}

		public DevicePowerState StateId
		{
			get { return _stateId; }
			set { _stateId = value; }
		}

		public RequestStatus RequestStatus
		{
			get { return _requestStatus; }
			set { _requestStatus = value; }
		}

		public GenericError GenericError
		{
			get { return _genericError; }
			set { _genericError = value; }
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
			// Every instance hashes to the same bucket, so Equals alone decides matches in
			// hash-based collections; any real hash must use only the fields compared in Equals.
			return(0);
		}

		/*
		 * indicates whether or not another object equals this one, to the extent relevant for protocols
		 */
		public override bool Equals(object obj)
		{
			if (obj == null) return(false);
			// Exact-type check, so a subclass instance is handed to the base comparison instead of
			// being compared field by field.
			if (obj.GetType() != typeof(StateTransitionResult)) return(base.Equals(obj));
			StateTransitionResult          rhs;

			rhs = (StateTransitionResult) obj;
			return
				_stateId.Equals(rhs._stateId) &&
				_requestStatus.Equals(rhs._requestStatus) &&
				_genericError.Equals(rhs._genericError) &&
				true;
		}

		/*
		 * overloaded compare equals
		 */
		public static bool operator ==(StateTransitionResult a, StateTransitionResult b)
		{
			// Casts to object keep these null tests from calling this operator again.
			if ((object)a == null && (object)b == null) return(true);
			// A null left side against a non-null right side is unequal; a non-null left side goes
			// to Equals, which returns false for null.
			if ((object)a == null) return(false);
			return a.Equals(b);
		}

		/*
		 * overloaded compare not equals
		 */
		public static bool operator !=(StateTransitionResult a, StateTransitionResult b)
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
                CalrivoSerializeRoot.WriteEnum<DevicePowerState>(_stateId, writer);
                // Field order here is the wire order: state, then status, then the error record; a
                // reader must consume them in the same sequence.
                CalrivoSerializeRoot.WriteEnum<RequestStatus>(_requestStatus, writer);
                // Throws if the error record was set to null through the property or constructor.
                _genericError.ToBinaryStream(writer);
            }
			catch (Exception ex) 
			{
              throw;
			}
		}
	}
}
