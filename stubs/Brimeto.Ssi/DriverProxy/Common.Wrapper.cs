// Stand-in for the instrument maker's SWIG-generated common driver-proxy wrapper (namespace
// Brimeto.Ssi.DriverProxy.Common.Wrapper): the managed handles over the native common objects that
// the scanner, total-station and vision proxies derive from or hand on. The native library behind
// them (Brimeto.Ssi.CSWrapped.Common) is the device SDK and is not part of this build.
using System;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.Common.Wrapper
{
    /// <summary>
    /// Holds the native pointer of a proxy; the pointer is deleted natively only when this proxy
    /// owns it.
    /// </summary>
    public abstract class CommonProxy : IDisposable
    {
        private HandleRef swigCPtr;
        protected bool swigCMemOwn;

        protected CommonProxy(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        ~CommonProxy()
        {
            Dispose();
        }

        protected static HandleRef Ptr(CommonProxy obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        public virtual void Dispose()
        {
            lock (this)
            {
                if (swigCPtr.Handle != IntPtr.Zero)
                {
                    if (swigCMemOwn)
                    {
                        swigCMemOwn = false;
                        CommonInterop.delete_CommonProxy(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }
    }

    public class ISsiInterfaceProxy : CommonProxy
    {
        public ISsiInterfaceProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ISsiInterfaceProxy obj) { return Ptr(obj); }
    }

    public class SsiExceptionProxy : CommonProxy
    {
        public SsiExceptionProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(SsiExceptionProxy obj) { return Ptr(obj); }
    }

    public class ICalibrationContainerProxy : CommonProxy
    {
        public ICalibrationContainerProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ICalibrationContainerProxy obj) { return Ptr(obj); }
    }

    public class ICalibrationRequirementProxy : CommonProxy
    {
        public ICalibrationRequirementProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ICalibrationRequirementProxy obj) { return Ptr(obj); }
    }

    public class IStreamingStateChangedListenerProxy : CommonProxy
    {
        public IStreamingStateChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(IStreamingStateChangedListenerProxy obj) { return Ptr(obj); }
    }

    public class IFrameProxy : CommonProxy
    {
        public IFrameProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(IFrameProxy obj) { return Ptr(obj); }

        /// <summary>A copy of this frame that the caller owns.</summary>
        public IFrameProxy clone()
        {
            IntPtr cPtr = CommonInterop.IFrameProxy_clone(Ptr(this));
            return (cPtr == IntPtr.Zero) ? null : new IFrameProxy(cPtr, true);
        }
    }

    public class I3DPointProxy : CommonProxy
    {
        public I3DPointProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(I3DPointProxy obj) { return Ptr(obj); }
    }

    public class Cartesian3DPointProxy : CommonProxy
    {
        public Cartesian3DPointProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(Cartesian3DPointProxy obj) { return Ptr(obj); }
    }

    public class IRGBColorModelProxy : CommonProxy
    {
        public IRGBColorModelProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(IRGBColorModelProxy obj) { return Ptr(obj); }
    }

    /// <summary>A horizontal and a vertical angle held by the native library.</summary>
    public class SphericalAnglesProxy : CommonProxy
    {
        public SphericalAnglesProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public SphericalAnglesProxy(double horizontalAngle, double verticalAngle)
            : this(CommonInterop.new_SphericalAnglesProxy(horizontalAngle, verticalAngle), true) { }

        public static HandleRef getCPtr(SphericalAnglesProxy obj) { return Ptr(obj); }

        public double getHorizontalAngle() { return CommonInterop.SphericalAnglesProxy_getHorizontalAngle(Ptr(this)); }

        public double getVerticalAngle() { return CommonInterop.SphericalAnglesProxy_getVerticalAngle(Ptr(this)); }
    }

    /// <summary>Elapsed, remaining and predicted time of an operation, in seconds.</summary>
    public class TimeEstimateProxy : CommonProxy
    {
        public TimeEstimateProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(TimeEstimateProxy obj) { return Ptr(obj); }

        public double getTimeElapsed() { return CommonInterop.TimeEstimateProxy_getTimeElapsed(Ptr(this)); }

        public double getTimeRemaining() { return CommonInterop.TimeEstimateProxy_getTimeRemaining(Ptr(this)); }

        public double getPredictedDuration() { return CommonInterop.TimeEstimateProxy_getPredictedDuration(Ptr(this)); }
    }

    public enum FrameTypeProxy
    {
    }

    public enum StreamingStateProxy
    {
    }

    internal static class CommonInterop
    {
        private const string Library = "Brimeto.Ssi.CSWrapped.Common";

        [DllImport(Library)]
        public static extern void delete_CommonProxy(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr IFrameProxy_clone(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr new_SphericalAnglesProxy(double jarg1, double jarg2);

        [DllImport(Library)]
        public static extern double SphericalAnglesProxy_getHorizontalAngle(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double SphericalAnglesProxy_getVerticalAngle(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double TimeEstimateProxy_getTimeElapsed(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double TimeEstimateProxy_getTimeRemaining(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double TimeEstimateProxy_getPredictedDuration(HandleRef jarg1);
    }
}
