#region Imports

using System.Collections.Generic;
using Brimeto.Types.Devices;

#endregion

namespace Brimeto.Xnp.Wrapper.Reflection
{
	/// <summary>
	/// Helper class to map a function Id to a function type.
	/// Key is a uint built of interface Id (ushort) and function Id (ushort).
	/// So the function cannot be found by knowing the function Id only.
	/// This is the reason why the interface Id is necessary in the request.
	/// </summary>
	class FunctionMap : Dictionary<uint, DeviceFuncBase>
	{
        #region Public Static Methods

        /// <summary>
        /// Interface Id fills the high 16 bits and function Id the low 16, e.g. interface 0x0002
        /// with function 0x0005 gives key 0x00020005.
        /// </summary>
        public static uint GetKey(ushort interfaceId, ushort functionId)
        {
            return (uint)(interfaceId << 16 | functionId);
        }

        /// <summary>
        /// Inverse of GetKey: 0x00020005 yields interface 0x0002.
        /// </summary>
        public static ushort GetInterfaceId(uint key)
        {
            return (ushort)((key & 0xFFFF0000) >> 16);
        }

        /// <summary>
        /// Inverse of GetKey: 0x00020005 yields function 0x0005.
        /// </summary>
        public static ushort GetFunctionId(uint key)
        {
            return (ushort)(key & 0x0000FFFF);
        }

        #endregion
	}
}
