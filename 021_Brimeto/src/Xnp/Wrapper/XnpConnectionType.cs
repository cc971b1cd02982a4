/*
 * Kinds of link a client connection can use.
 */
namespace Brimeto.Xnp.Wrapper
{
	internal enum XnpConnectionType
	{
		NotDefined = 0,

		Loopback,

		Usb,

		WiFi,

		Cirronet
	}
}
