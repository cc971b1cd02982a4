/*
 * An empty internal class with no members in the Brimeto.Ems.Bsi.Device namespace.
 */
using System.Runtime.CompilerServices;

namespace Brimeto.Ems.Bsi.Device
{
	[CompilerGenerated]
	class NamespaceDoc
	{
	}
}
