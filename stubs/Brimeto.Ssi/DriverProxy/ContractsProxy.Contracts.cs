// Stand-in for the instrument maker's SWIG-generated contracts proxy (namespace
// Brimeto.ContractsProxy.Contracts): the native camera contract properties that the vision proxy's
// image properties hand out (camera specs, intrinsic calibration, distortion, image window, camera and
// telescope placement), and the lens type of the spatial-imaging contracts (Brimeto.Contracts.SpatialImaging).
// The native library behind them is the device SDK and is not part of this build: these are the
// declarations of its calls. Written from the callers in this repository (028's image properties).
using System;
using System.Runtime.InteropServices;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;

namespace Brimeto.Contracts.SpatialImaging
{
    /// <summary>The lens model of a camera.</summary>
    public enum LensType
    {
        Unknown,
        Rectilinear,
        FTheta
    }
}

namespace Brimeto.ContractsProxy.Contracts
{
    using Brimeto.Contracts.SpatialImaging;

    public class CameraPropertyProxy : CommonProxy
    {
        public CameraPropertyProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public double getPixelSize() { return ContractsInterop.CameraPropertyProxy_getPixelSize(Ptr(this)); }
    }

    public class ExtrinsicCameraRelativeToTelescopePropertyProxy : CommonProxy
    {
        public ExtrinsicCameraRelativeToTelescopePropertyProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        /// <summary>The camera position (0-2: x, y, z) or rotation (3-5: x, y, z) value.</summary>
        public double getValue(int index) { return ContractsInterop.ExtrinsicCameraRelativeToTelescopePropertyProxy_getValue(Ptr(this), index); }
    }

    public class ExtrinsicTelescopeRelativeToInstrumentPropertyProxy : CommonProxy
    {
        public ExtrinsicTelescopeRelativeToInstrumentPropertyProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        /// <summary>The telescope position (0-2: x, y, z) or rotation (3-5: x, y, z) value.</summary>
        public double getValue(int index) { return ContractsInterop.ExtrinsicTelescopeRelativeToInstrumentPropertyProxy_getValue(Ptr(this), index); }
    }

    public class IntrinsicPropertyProxy : CommonProxy
    {
        public IntrinsicPropertyProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public int getWidthInPixel() { return ContractsInterop.IntrinsicPropertyProxy_getWidthInPixel(Ptr(this)); }

        public int getHeightInPixel() { return ContractsInterop.IntrinsicPropertyProxy_getHeightInPixel(Ptr(this)); }

        public double getPrincipalDistanceInPixel() { return ContractsInterop.IntrinsicPropertyProxy_getPrincipalDistanceInPixel(Ptr(this)); }

        public double getPrincipalPointColumnInPixel() { return ContractsInterop.IntrinsicPropertyProxy_getPrincipalPointColumnInPixel(Ptr(this)); }

        public double getPrincipalPointRowInPixel() { return ContractsInterop.IntrinsicPropertyProxy_getPrincipalPointRowInPixel(Ptr(this)); }
    }

    public class IntrinsicDistortionPropertyProxy : CommonProxy
    {
        public IntrinsicDistortionPropertyProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public LensType getLens() { return (LensType)ContractsInterop.IntrinsicDistortionPropertyProxy_getLens(Ptr(this)); }

        /// <summary>
        /// The distortion value: 0 angular magnification, 1-4 the symmetric terms 2, 4, 6 and 8,
        /// 5 the asymmetric row and 6 the asymmetric column term.
        /// </summary>
        public double getValue(int index) { return ContractsInterop.IntrinsicDistortionPropertyProxy_getValue(Ptr(this), index); }
    }

    public class ImagePropertyProxy : CommonProxy
    {
        public ImagePropertyProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        /// <summary>
        /// The image value in pixels: 0 width, 1 height, 2 source column, 3 source row,
        /// 4 source width, 5 source height.
        /// </summary>
        public int getValue(int index) { return ContractsInterop.ImagePropertyProxy_getValue(Ptr(this), index); }
    }

    internal static class ContractsInterop
    {
        private const string Library = "Brimeto.Ssi.CSWrapped.Contracts";

        [DllImport(Library)]
        public static extern double CameraPropertyProxy_getPixelSize(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double ExtrinsicCameraRelativeToTelescopePropertyProxy_getValue(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern double ExtrinsicTelescopeRelativeToInstrumentPropertyProxy_getValue(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern int IntrinsicPropertyProxy_getWidthInPixel(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int IntrinsicPropertyProxy_getHeightInPixel(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double IntrinsicPropertyProxy_getPrincipalDistanceInPixel(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double IntrinsicPropertyProxy_getPrincipalPointColumnInPixel(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double IntrinsicPropertyProxy_getPrincipalPointRowInPixel(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int IntrinsicDistortionPropertyProxy_getLens(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double IntrinsicDistortionPropertyProxy_getValue(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern int ImagePropertyProxy_getValue(HandleRef jarg1, int jarg2);
    }
}
