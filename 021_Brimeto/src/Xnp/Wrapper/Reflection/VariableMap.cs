using System.Collections.Generic;
using Brimeto.Types.Devices;

namespace Brimeto.Xnp.Wrapper.Reflection
{
	/// <summary>
	/// Helper class to manange variable Ids and types
	/// </summary>
	class VariableMap : Dictionary<ushort, VariableType>
	{
        public VariableMap() { }

        /// <summary>
        /// Copies entries one by one, so later changes to either map do not affect the other; the
        /// values themselves are shared.
        /// </summary>
        public VariableMap(VariableMap variableMap)
        {
            foreach (var kv in variableMap)
                Add(kv.Key, kv.Value);
        }
	}
}
