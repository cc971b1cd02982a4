/*
 * Test entry points that expose the connection steps one at a time: link connect and disconnect,
 * XNP connection setup, supervisor registration, and a test connect with access level callbacks.
 */
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Supervisor;

namespace Brimeto.Xnp.Wrapper
{
	internal interface IXnpClientTest
	{
		void ConnectLink(XnpLinkInfo connectionInfo);

		void DisconnectLink();

		void SetupXnpConnection(uint deviceAddress);

		IRequestInfo RegisterClientToSupervisor(out RegisterClientToSupervisor2_Response response);

		IRequestInfo RegisterClientToSupervisor(uint flags, out RegisterClientToSupervisor2_Response response);

		IRequestInfo ConnectTestConnection(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, Wrapper.AccessLevelCallback accessLevelCallback, PinPukCallback pinPukCallback);
	}
}
