namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// Constrain flags
    /// </summary>
    public class CalibratorConst
    {

        /// <summary>
        /// Constrain x translation
        /// </summary>
        public static readonly byte CLC7PRM_CONSTRAIN_DX = 1 << 0;
        /// <summary>
        /// Constrain y translation
        /// </summary>
        public static readonly byte CLC7PRM_CONSTRAIN_DY = 1 << 1;
        /// <summary>
        /// Constrain z translation
        /// </summary>
        public static readonly byte CLC7PRM_CONSTRAIN_DZ = 1 << 2;
        /// <summary>
        /// Constrain x rotation
        /// </summary>
        public static readonly byte CLC7PRM_CONSTRAIN_RX = 1 << 3;
        /// <summary>
        /// Constrains y rotation
        /// </summary>
        public static readonly byte CLC7PRM_CONSTRAIN_RY = 1 << 4;
        /// <summary>
        /// Constrain z rotation
        /// </summary>
        public static readonly byte CLC7PRM_CONSTRAIN_RZ = 1 << 5;
        /// <summary>
        /// Constrain scale factor
        /// </summary>
        public static readonly byte CLC7PRM_CONSTRAIN_SF = 1 << 6;

        /// <summary>
        /// Weight added to held parameters; large enough that the constraint outweighs any point
        /// data.
        /// </summary>
        public static readonly double BIG_NUMBER = 1e70;
    }
}
