/*
 * Reports a request's outcome: success flag, status, error details and command handle.
 */
using Brimeto.Core.XnpProtocol;

namespace Brimeto.Xnp.Wrapper
{
	internal interface IRequestInfo
	{
		bool IsOk { get; }

		RequestStatus Status { get; }

		GenericError ErrorInfo { get; }

		byte CommandHandle { get; }
	}
}
