namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// The XnpConnectionState is describing a state of the the XnpConnectionClient.
	/// </summary>
	internal enum XnpConnectionState
	{
		/// <summary>
		/// Zero is the default, so a state that was never set reads as NotDefined.
		/// </summary>
		NotDefined = 0,

		Disconnected,

		Connected,

		LinkDown
	}
}
