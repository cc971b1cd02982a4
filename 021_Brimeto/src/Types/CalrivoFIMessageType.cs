namespace Brimeto.Types
{
	/// <summary>
	/// The kind of message carried in a function interface frame.
	/// </summary>
	internal enum CalrivoFIMessageType
	{
		/// <summary>
		/// Zero is the default of the enum, so a frame whose type was never set reads as Unknown
		/// rather than as a request.
		/// </summary>
		Unknown = 0,

		Request = 1,

		Response = 2,

		Event = 3,

		ValueType = 4
	}
}
