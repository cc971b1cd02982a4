/*
 * Interop enums: Cirronet carrier detect methods and the result codes of native client calls.
 */
namespace Brimeto.Xnp.XnpClient.Interop
{
    internal enum XnpClientCirronetCarrierDetectMethod
    {
        DCD = 0,
        RING = 1
    }
	
	internal enum XnpClientResult
	{
		Ok = 0,                  // = 0
		Error = 1,               // = 1
		InvalidPointer = 2,      // = 2
		InvalidLink = 3,         // = 3
		NotConnected = 4,        // = 4
		InvalidParameter = 5,    // = 5
		Exception = 6,           // = 6
		WrongAddress = 7,        // = 7
		AllocationError = 8,     // = 8
		/// <summary>
		/// Alias of Ok, so both names compare equal.
		/// </summary>
		XNP_ESUCCESS = Ok        // the native name of Ok
	}
}
