/*
 * An empty internal class with no members in the Brimeto.Ems.Bsi.Data namespace.
 */
using System.Runtime.CompilerServices;

namespace Brimeto.Ems.Bsi.Data
{
	[CompilerGenerated]
	class NamespaceDoc
	{
	}
}
