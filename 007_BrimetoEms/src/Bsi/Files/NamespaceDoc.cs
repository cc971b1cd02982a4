/*
 * An empty internal class with no members in the Brimeto.Ems.Bsi.Files namespace.
 */
using System.Runtime.CompilerServices;

namespace Brimeto.Ems.Bsi.Files
{
	[CompilerGenerated]
	class NamespaceDoc
	{
	}
}
