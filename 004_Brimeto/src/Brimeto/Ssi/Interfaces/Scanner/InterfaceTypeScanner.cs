using Brimeto.Ssi;

namespace Brimeto.Ssi.Interfaces.Scanner
{
    /// <summary>
    /// One of the defined interface types (see <see cref="InterfaceType"/> and <see cref="Brimeto.Ssi.Interfaces.InterfaceTypeEX">InterfaceTypeEX</see> for information on the other types).
    /// See <see cref="ISsiScanner"/> for support on this given interface type, or <see cref="InterfaceTypeConstants"/> for name-constants.
    /// <para>
    /// This class/type is the interface type '<see cref="Scanner"/>'.
    /// </para>
    /// </summary>
    public class InterfaceTypeScanner : InterfaceType
    {
        /// <summary>
        /// Identifies a scanner. See <see cref="InterfaceTypeConstants.Scanner"/> for the same.
        /// <para>
        /// Type of interface the registered plugin declares on supports: <see cref="ISsiScanner"/>.
        /// </para>
        /// </summary>
        public static readonly InterfaceType<ISsiScanner> Scanner = new InterfaceType<ISsiScanner>("Scanner");

        /// <summary>
        /// Creates an interface type with the given <paramref name="name"/>.
        /// </summary>
        /// <param name="name">Name of the interface type</param>
        protected InterfaceTypeScanner(string name)
            : base(name)
        {
        }
    }
}
