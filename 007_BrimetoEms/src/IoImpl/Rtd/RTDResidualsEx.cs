namespace Brimeto.Ems.IoImpl.Rtd
{
    /// <summary>
    /// Pack = 1 removes all padding, so the doubles follow the bytes directly. For example,
    /// gridAreaLatSpacing starts at offset 2 here, but at offset 8 in RTDResiduals.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct RTDResidualsEx
    {
        public byte horizontalShiftIndicator;
        //!< Horizontal shift grid indicator for this region (i.e. Target - Source) 
        //!< '1' horiz grids exist (meters) 
        //!< '2' horiz grids exist (degrees) 
        //!< '-1' horiz negative grids exist (meters) 
        //!< '-2' horiz negative grids exist (degrees)

        public byte verticalShiftIndicator;
        //!< Vertical (ellipsoidal heights) shift grid indicator for this region (i.e. Target - Source) 
        //!< '1' vertical grids exist (meters) 
        //!< '-1' vertical negative grids exist (meters)

        public double gridAreaLatSpacing;
        //!< Vertical shift or horizontal shift grid latitude spacing in (fractional) minutes (N9.3)

        public double gridAreaLonSpacing;
        //!< Horizontal shift grid latitude spacing in (fractional) minutes (N9.3)

        public byte horzInterpolationMethod;
        //!< Horizontal shift Grid Interpolation Method 
        //!< '0' planar

        public byte vertInterpolationMethod;
        //!< Vertical shift Grid Interpolation Method 
        //!< '0' planar

        public byte horzGridQualityIndicator;
        //!< Horizontal shift quality indicator: 
        //!< '1' - preliminary 
        //!< '2' - final/good

        public byte vertGridQualityIndicator;
        //!< Vertical shift quality indicator: 
        //!< '1' - preliminary 
        //!< '2' - final/good

        public int modifiedJulianDate;
        //!< Modified Julian Date of grid file generation(I6)

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 23)]
        public byte[] _res1; //!< Reserved (23 blanks)
    }
}
