namespace Brimeto.Ems.IoImpl.Rtd
{
    /// <summary>
    /// Byte-for-byte packed counterpart of RtdHeader. Use this one when field offsets must match a
    /// tightly packed buffer.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct RtdHeaderEx
    {
        /// <summary>
        /// Marshalled as an inline block of exactly 21 bytes. This block and those below fix the
        /// offsets of all later fields.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] identifier;
        //!< First message flag, See Note 3 below.
        public byte version; //!< Message version number, currently 1.0

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] _res0; //!< Reserved

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] sourceEllipsoid; //!< Source Ellipsoid Name

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] targetEllipsoid; //!< Target Ellipsoid Name

        public int messageNumber; //!< RTD message number for this grid

        public byte systemID; //!< 1 = NAD_27 CONUS
                              //!< 2 = NAD_27 Alaska
                              //!< 3 = NAD_27 Hawaii
                              //!< 4 = NAD_27 Bahamas
                              //!< 5 = NAD_83 CONUS
                              //!< 6 = NAD_83 Alaska
                              //!< 7 = NAD_83 Hawaii

        public byte invTransformMsgs;
        //!< This region intended to be applied to coordinates in target system
        //!< 1 = Inverse transformation message - the refining transform is in the 
        //!< reverse direction of the base transformation
        //!< else = Standard transformation message - the refining transform is in the 
        //!< same (forward) direction as the base transformation

        public byte plateNumber;

        public byte compIndicator; //!< 1 = valid area plus polygon
        //!< 2 = valid area polygon
        //!< 3 = valid area within another region

        public byte heightIndicator;

        public double validAreaLatOrigin; //!< Latitude of valid transformation area

        public double validAreaLonOrigin; //!< Longitude of valid transformation area

        public double validAreaLatExtents; //!< Latitude extents of valid transformation area

        public double validAreaLonExtents; //!< Longitude extents of valid transformation area

        public double dX; //!< Delta X

        public double dY; //!< Delta Y

        public double dZ; //!< Delta Z

        public double rX; //!< Rotation about X axis

        public double rY; //!< Rotation about Y axis

        public double rZ; //!< Rotation about Z axis

        public double SF; //!< Scale factor

        public double moloBadekasX; //!< Reference Coordinate X for Molodensky Badekas parameters

        public double moloBadekasY; //!< Reference Coordinate Y for Molodensky Badekas parameters

        public double moloBadekasZ; //!< Reference Coordinael Z for Molodensky Badekas parameters

        public double sourceSemiMajorAxis; //!< Semi_major axis of source ellipsoid in meters

        public double sourceSemiMinorAxis; //!< Semi_minor axis of source ellipsoid in meters

        public double targetSemiMajorAxis; //!< Semi_major axis of target ellipsoid in meters

        public double targetSemiMinorAxis; //!< Semi_minor axis of target ellipsoid in meters

        public byte horz7PQualityIndicator;
        //!< 7 Parameter Transformation quality indicator: '0' no 7 parameter file 
        //!< '1' - preliminary 
        //!< '2' - final

        public byte vert7PQualityIndicator;
        //!< 7 Parameter Transformation quality indicator: '1' - preliminary 
        //!< '2' - final

        public RTDResidualsEx residuals;
    }
}
