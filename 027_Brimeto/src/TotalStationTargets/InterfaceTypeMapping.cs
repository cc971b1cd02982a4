/*
 * Subclasses InterfaceTypeMap without adding behavior and exposes one shared internal Instance.
 */
using Brimeto.Ssi.DriverProxy.Common.Bridge;

namespace TotalStationTargets {
    internal class InterfaceTypeMapping : InterfaceTypeMap {

        public InterfaceTypeMapping() {
        }

        internal static readonly InterfaceTypeMapping Instance = new InterfaceTypeMapping();

    }

}
