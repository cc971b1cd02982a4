using System;

namespace Brimeto.Xnp.Common.HelpClasses
{
	/// <summary>
	/// LogFormat enum class <see cref=" LogFormat" /> 
	/// </summary>
	internal enum LogFormat
	{
		/// <summary>
		/// String for status strings of last command sent failed
		/// </summary>
		Failed,

		/// <summary>
		/// String for status strings of last command sent OK
		/// </summary>
		OK,

		/// <summary>
		/// None
		/// </summary>
		None,

		/// <summary>
		/// String for status strings of connected
		/// </summary>
		Connected,

		/// <summary>
		/// String for status strings of disconnected
		/// </summary>
		Disconnected,

		/// <summary>
		/// String for log message of last xnp transport command sent
		/// </summary>
		CurrentXnpType
	}
}
