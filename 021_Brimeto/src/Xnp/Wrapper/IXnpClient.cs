/*
 * Extends the base client contract with connections that carry an instrument access level, and
 * with session management. Every connect and session call reports its outcome through an
 * IRequestInfo. The obsolete Connect overloads take a fixed key. The current ones take an
 * AccessLevelCallback, which receives the access level and a seed and returns the key, together
 * with a PinPukCallback.
 */
using System.Net;
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Supervisor;

namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// Defines the delegate for callback function which is returns access level key.
	/// </summary>
	internal delegate uint AccessLevelCallback(InstrumentAccessLevel accessLevel, uint seed);

	internal interface IXnpClient : IXnpClientBase
	{
		uint SessionId { get; }

		[System.Obsolete("Create a XnpTcpLinkInfo object and pass to Connect(XnpLinkInfo linkInfo)")]
		IRequestInfo Connect( IPEndPoint localEndpoint, IPEndPoint remoteEndpoint );

		[System.Obsolete("Method is deprecated, please use connect methods with PinPukCallback instead.")]
		IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, uint key);

		[System.Obsolete("Method is deprecated, please use connect methods with AccessLevelCallback instead.")]
		IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, uint key, PinPukCallback pinPukCallback);

		/// <summary>
		/// Preferred overload: the key is computed by the callback from a seed instead of being
		/// passed in.
		/// </summary>
		IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, AccessLevelCallback accessLevelCallback, PinPukCallback pinPukCallback);

		[System.Obsolete("Method is deprecated, please use connect methods with PinPukCallback instead.")]
		IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, uint key, StateId wantedState);

		[System.Obsolete("Method is deprecated, please use connect methods with AccessLevelCallback instead.")]
		IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, uint key, StateId wantedState, PinPukCallback pinPukCallback);

		/// <summary>
		/// Same as the callback overload above, but also takes the StateId wanted after connecting.
		/// </summary>
		IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, AccessLevelCallback accessLevelCallback, StateId wantedState, PinPukCallback pinPukCallback);

		IRequestInfo CreateSession(string sessionDescription);

		IRequestInfo CreateSession(string sessionDescription, uint sessionTimeout);

		IRequestInfo ResumeSession();

		/// <summary>
		/// Joins an existing session by id, whereas CreateSession starts one from a description.
		/// </summary>
		IRequestInfo JoinSession(uint sessionId);

		IRequestInfo JoinSession(uint sessionId, uint sessionTimeout);

		IRequestInfo AbandonSession(uint sessionId);
	}
}
