/*
 * Sequential-layout struct that marshals an RTD message header. It starts with fixed byte arrays
 * for the identifier, reserved bytes and both ellipsoid names, then single-byte indicators.
 * Doubles follow for the valid area, the seven-parameter shift, the Molodensky-Badekas point and
 * the ellipsoid axes. An embedded residuals block comes last. Field order is the byte layout, so
 * reordering or resizing a field changes how bytes map.
 */
namespace Brimeto.Ems.IoImpl.Rtd
{
    /// <summary>
    /// Pack = 0 keeps the platform's default alignment, so padding can sit before the int and the
    /// doubles; RtdHeaderEx packs to one byte instead.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 0)]
    public struct RtdHeader
    {
        /// <summary>
        /// ByValArray with SizeConst marshals this as an inline 21-byte run, not as a pointer.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] identifier;
        public byte version;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] _res0;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] sourceEllipsoid;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] targetEllipsoid;
        public int messageNumber;

        public byte systemID;
        public byte invTransformMsgs;
        public byte plateNumber;
        public byte compIndicator;
        public byte heightIndicator;
        public double validAreaLatOrigin;
        public double validAreaLonOrigin;
        public double validAreaLatExtents;
        public double validAreaLonExtents;
        public double dX;
        public double dY;
        public double dZ;
        public double rX;
        public double rY;
        public double rZ;
        public double SF;
        public double moloBadekasX;
        public double moloBadekasY;
        public double moloBadekasZ;
        public double sourceSemiMajorAxis;
        public double sourceSemiMinorAxis;
        public double targetSemiMajorAxis;
        public double targetSemiMinorAxis;
        public byte horz7PQualityIndicator;
        public byte vert7PQualityIndicator;
        /// <summary>
        /// Laid out inline, in RTDResiduals field order, including that struct's trailing 23-byte
        /// reserved array.
        /// </summary>
        public RTDResiduals residuals;
    }
}
