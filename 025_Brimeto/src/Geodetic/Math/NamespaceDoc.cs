using System;

namespace Brimeto.Geodetic.Math
{
	/// <summary>
	/// A namespace of basic number objects.
	/// </summary>
	/// <remarks>
	/// This namespace includes base <code>Matrix</code> class and it's derived classes used in Survey applications.
	/// </remarks>
	public class NamespaceDoc
	{
	}
}
