/*
 * An empty internal class with no members in the Brimeto.Ems.Bsi.Communication namespace.
 */
using System.Runtime.CompilerServices;

namespace Brimeto.Ems.Bsi.Communication
{
	[CompilerGenerated]
	class NamespaceDoc
	{
	}
}
