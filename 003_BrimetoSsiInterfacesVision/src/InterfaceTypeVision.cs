using Brimeto.Ssi;

namespace Brimeto.Ssi.Interfaces.Vision
{
    /// <summary>
    /// List of supported Vision interface types.
    /// </summary>
    public class InterfaceTypeVision : InterfaceType
    {
        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        protected InterfaceTypeVision(string name) : base (name)
        {
        }
        #endregion

        #region Operations
        /// <summary>
        /// Vision interface.
        /// </summary>
        public static readonly InterfaceType<ISsiVision> Vision = new InterfaceType<ISsiVision>("Vision");
        #endregion
    }
}
