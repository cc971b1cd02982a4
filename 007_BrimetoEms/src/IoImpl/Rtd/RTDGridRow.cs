namespace Brimeto.Ems.IoImpl.Rtd
{
    /// <summary>
    /// The values are the grid numbers stored in RTDGridRow.gridNumber.
    /// </summary>
    public enum GridNumbers
    {
        LatitudeGrid = 1,
        LongitudeGrid = 2,
        HeightGrid = 3
    }

    /// <summary>
    /// Pack = 0 means default packing, so these four doubles form 32 bytes with no padding.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 0)]
    public struct RTDGridRow
    {
        public double gridNumber;
        //!< Grid number (either 1, 2, or 3)
        public double firstIndex;
        //!< first grid index for lon or lat
        public double lastIndex;
        //!< last grid index for lon or lat
        public double rowNumber; //!< 1-origin row number that corresponds
    };
}
