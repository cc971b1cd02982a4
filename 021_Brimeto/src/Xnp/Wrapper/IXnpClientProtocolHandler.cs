using System.Collections.Generic;
using System.Reflection;

namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// Finds and loads the assemblies holding device definitions and helpers.
	/// </summary>
	internal interface IXnpClientProtocolHandler
	{
		#region properties
		// Paths where we can add device definition and helper libraries
		List<string> AdditionalAssemblyPaths { get; }

		// The search filter we use when looking trough the paths for additional assemblies
		List<string> AdditionalAssemblySearchPatterns { get; }

		/// <summary>
		/// Assemblies loaded so far, from the extra paths or through LoadAssembly.
		/// </summary>
		List<Assembly> LoadedAssemblies { get; }
		#endregion

		#region methods
		/// <summary>
		/// Searches AdditionalAssemblyPaths again with AdditionalAssemblySearchPatterns.
		/// </summary>
		void ReloadAssemblies();

		List<Assembly> FindProtocolAssemblies(List<string> paths, string searchPattern);

		void LoadAssembly(Assembly assembly);
		#endregion
	}
}
