using System;

namespace Brimeto.Types
{
	partial class BrimetoConverter
	{
		/// <summary>
		/// True for the typed driver values listed in ks.
		/// </summary>
		private bool is_BrimetoType(Type type)
		{
			return Array.IndexOf(ks, type) >= 0;
		}
	}
}
