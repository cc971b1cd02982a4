namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for WhiteBalanceMode.
    /// </summary>
    internal enum WhiteBalanceMode
    {
        /// <summary>
        /// unknown type Enum for WhiteBalanceMode.
        /// </summary>
        unknown = 0,

        /// <summary>
        /// mode_1 Enum for WhiteBalanceMode.
        /// </summary>
        mode_1 = 1,

        /// <summary>
        /// mode_2 Enum for WhiteBalanceMode.
        /// </summary>
        mode_2 = 2,

        /// <summary>
        /// mode_3 Enum for WhiteBalanceMode.
        /// </summary>
        mode_3 = 3,

        /// <summary>
        /// mode_4 Enum for WhiteBalanceMode.
        /// </summary>
        mode_4 = 4,

        /// <summary>
        /// mode_5 Enum for WhiteBalanceMode.
        /// </summary>
        mode_5 = 5
    }
}
