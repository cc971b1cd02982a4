using System;

namespace Brimeto.Types
{
	/// <summary>
	/// The side a message may originate from.
	/// </summary>
	[Flags]
	internal enum CalrivoOriginSource
	{
		/// <summary>
		/// Flags enum: Any equals Client | Server (1 | 2 = 3), so test membership with HasFlag or a
		/// mask, not equality.
		/// </summary>
		None = 0,

		Client = 1,

		Server = 2,

		Any = 3
	}
}
