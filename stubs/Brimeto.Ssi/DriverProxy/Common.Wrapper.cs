// Stand-in for the instrument maker's SWIG-generated common driver-proxy wrapper (namespace
// Brimeto.Ssi.DriverProxy.Common.Wrapper): the managed handles over the native common objects that
// the scanner, total-station and vision proxies derive from or hand on. The native library behind
// them (Brimeto.Ssi.CSWrapped.Common) is the device SDK and is not part of this build.
using System;
using System.Collections;
using System.Collections.Generic;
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
                        // This stub frees every proxy type through the one native
                        // delete_CommonProxy call, whatever the object's type; SWIG's generated
                        // proxies instead free each class through its own delete function, with
                        // each derived class overriding Dispose and then calling the base.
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

    /// <summary>A native list; the items are read from the native library on each enumeration.</summary>
    public abstract class CommonVector<T> : CommonProxy, IEnumerable<T>
    {
        protected CommonVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected abstract uint Size();

        protected abstract T Item(int index);

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Size(); i++)
                yield return Item(i);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A calibration the instrument runs, with its steps, parameters and requirements.</summary>
    public class ICalibrationContainerProxy : CommonProxy
    {
        public ICalibrationContainerProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ICalibrationContainerProxy obj) { return Ptr(obj); }

        public virtual CalibrationTypeProxy getType() { return (CalibrationTypeProxy)CommonInterop.ICalibrationContainerProxy_getType(Ptr(this)); }

        public virtual ICalibrationStepVector getSteps() { return new ICalibrationStepVector(CommonInterop.ICalibrationContainerProxy_getSteps(Ptr(this)), true); }

        public virtual ICalibrationParameterTypeVector listSupportedCalibrationParameterTypes()
        {
            return new ICalibrationParameterTypeVector(CommonInterop.ICalibrationContainerProxy_listSupportedCalibrationParameterTypes(Ptr(this)), true);
        }

        public virtual ICalibrationRequirementTypeVector listSupportedCalibrationRequirementTypes()
        {
            return new ICalibrationRequirementTypeVector(CommonInterop.ICalibrationContainerProxy_listSupportedCalibrationRequirementTypes(Ptr(this)), true);
        }

        public virtual ICalibrationParameterProxy createParameter(CalibrationParameterTypeProxy parameterType)
        {
            IntPtr cPtr = CommonInterop.ICalibrationContainerProxy_createParameter(Ptr(this), (int)parameterType);
            return (cPtr == IntPtr.Zero) ? null : new ICalibrationParameterProxy(cPtr, true);
        }

        public virtual ICalibrationRequirementProxy getCalibrationRequirement(CalibrationRequirementTypeProxy requirementType)
        {
            IntPtr cPtr = CommonInterop.ICalibrationContainerProxy_getCalibrationRequirement(Ptr(this), (int)requirementType);
            return (cPtr == IntPtr.Zero) ? null : new ICalibrationRequirementProxy(cPtr, false);
        }

        public virtual void runCalibrationBlocking(ICalibrationParameterVector parameters)
        {
            CommonInterop.ICalibrationContainerProxy_runCalibrationBlocking(Ptr(this), ICalibrationParameterVector.getCPtr(parameters));
        }
    }

    public class ICalibrationRequirementProxy : CommonProxy
    {
        public ICalibrationRequirementProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ICalibrationRequirementProxy obj) { return Ptr(obj); }

        public virtual CalibrationRequirementTypeProxy getType() { return (CalibrationRequirementTypeProxy)CommonInterop.ICalibrationRequirementProxy_getType(Ptr(this)); }
    }

    public class ICalibrationStepProxy : CommonProxy
    {
        public ICalibrationStepProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ICalibrationStepProxy obj) { return Ptr(obj); }

        public virtual CalibrationStepTypeProxy getType() { return (CalibrationStepTypeProxy)CommonInterop.ICalibrationStepProxy_getType(Ptr(this)); }

        /// <summary>Whether the user (0) or the instrument (1) carries out the step.</summary>
        public virtual int getStepKind() { return CommonInterop.ICalibrationStepProxy_getStepKind(Ptr(this)); }

        public virtual int getState() { return CommonInterop.ICalibrationStepProxy_getState(Ptr(this)); }

        public virtual ICalibrationResultVector getResults() { return new ICalibrationResultVector(CommonInterop.ICalibrationStepProxy_getResults(Ptr(this)), true); }
    }

    public class ICalibrationResultProxy : CommonProxy
    {
        public ICalibrationResultProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ICalibrationResultProxy obj) { return Ptr(obj); }

        public virtual CalibrationResultTypeProxy getCalibrationResultType() { return (CalibrationResultTypeProxy)CommonInterop.ICalibrationResultProxy_getCalibrationResultType(Ptr(this)); }
    }

    public class ICalibrationResultVector : CommonVector<ICalibrationResultProxy>
    {
        public ICalibrationResultVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected override uint Size() { return CommonInterop.ICalibrationResultVector_size(Ptr(this)); }

        protected override ICalibrationResultProxy Item(int index) { return new ICalibrationResultProxy(CommonInterop.ICalibrationResultVector_getitem(Ptr(this), index), false); }
    }

    public enum CalibrationResultTypeProxy
    {
        CALIBRATION_RESULT_TYPE_COLLIMATION_ERROR,
        CALIBRATION_RESULT_TYPE_TRUNNION_AXIS_ERROR,
        CALIBRATION_RESULT_TYPE_GHPL_COLLIMATION_ERROR
    }

    /// <summary>The native sensor's calibration interface: the calibrations it offers.</summary>
    public class ISsiCalibrationProxy : ISsiInterfaceProxy
    {
        public ISsiCalibrationProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static ISsiCalibrationProxy getSsiCalibration(ISsiInterfaceProxy iObj)
        {
            IntPtr cPtr = CommonInterop.ISsiCalibrationProxy_getSsiCalibration(Ptr(iObj));
            return (cPtr == IntPtr.Zero) ? null : new ISsiCalibrationProxy(cPtr, false);
        }

        public virtual ICalibrationContainerVector getCalibrations() { return new ICalibrationContainerVector(CommonInterop.ISsiCalibrationProxy_getCalibrations(Ptr(this)), true); }
    }

    public class ICalibrationContainerVector : CommonVector<ICalibrationContainerProxy>
    {
        public ICalibrationContainerVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected override uint Size() { return CommonInterop.ICalibrationContainerVector_size(Ptr(this)); }

        protected override ICalibrationContainerProxy Item(int index) { return new ICalibrationContainerProxy(CommonInterop.ICalibrationContainerVector_getitem(Ptr(this), index), false); }
    }

    /// <summary>
    /// A listener the native calibration calls with each step that changes; a managed subclass made
    /// with the parameterless constructor receives the calls in onCalibrationStepChanged.
    /// </summary>
    public class ICalibrationStepChangedListenerProxy : CommonProxy
    {
        internal delegate void StepCallback(IntPtr step);

        // Kept as a field so the native side's function pointer stays valid.
        private readonly StepCallback stepCallback;

        public ICalibrationStepChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected ICalibrationStepChangedListenerProxy() : base(CommonInterop.new_ICalibrationStepChangedListenerProxy(), true)
        {
            stepCallback = step => onCalibrationStepChanged(new ICalibrationStepProxy(step, false));
            // This stub connects the callback for every listener it builds, whether or not the
            // subclass overrides onCalibrationStepChanged. A SWIG director constructor connects a
            // delegate only for the methods the derived class overrides.
            CommonInterop.ICalibrationStepChangedListenerProxy_director_connect(Ptr(this), stepCallback);
        }

        public static HandleRef getCPtr(ICalibrationStepChangedListenerProxy obj) { return Ptr(obj); }

        public virtual void onCalibrationStepChanged(ICalibrationStepProxy step) { }
    }

    public class ICalibrationParameterProxy : CommonProxy
    {
        public ICalibrationParameterProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ICalibrationParameterProxy obj) { return Ptr(obj); }

        public virtual bool getIgnore() { return CommonInterop.ICalibrationParameterProxy_getIgnore(Ptr(this)); }

        public virtual void setIgnore(bool ignore) { CommonInterop.ICalibrationParameterProxy_setIgnore(Ptr(this), ignore); }
    }

    public class ICalibrationStepVector : CommonVector<ICalibrationStepProxy>
    {
        public ICalibrationStepVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected override uint Size() { return CommonInterop.ICalibrationStepVector_size(Ptr(this)); }

        protected override ICalibrationStepProxy Item(int index) { return new ICalibrationStepProxy(CommonInterop.ICalibrationStepVector_getitem(Ptr(this), index), false); }
    }

    public class ICalibrationParameterTypeVector : CommonVector<CalibrationParameterTypeProxy>
    {
        public ICalibrationParameterTypeVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected override uint Size() { return CommonInterop.ICalibrationParameterTypeVector_size(Ptr(this)); }

        protected override CalibrationParameterTypeProxy Item(int index) { return (CalibrationParameterTypeProxy)CommonInterop.ICalibrationParameterTypeVector_getitem(Ptr(this), index); }
    }

    public class ICalibrationRequirementTypeVector : CommonVector<CalibrationRequirementTypeProxy>
    {
        public ICalibrationRequirementTypeVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected override uint Size() { return CommonInterop.ICalibrationRequirementTypeVector_size(Ptr(this)); }

        protected override CalibrationRequirementTypeProxy Item(int index) { return (CalibrationRequirementTypeProxy)CommonInterop.ICalibrationRequirementTypeVector_getitem(Ptr(this), index); }
    }

    /// <summary>The parameters a calibration runs with; filled by the caller.</summary>
    public class ICalibrationParameterVector : CommonProxy
    {
        public ICalibrationParameterVector() : base(CommonInterop.new_ICalibrationParameterVector(), true) { }

        public static HandleRef getCPtr(ICalibrationParameterVector obj) { return Ptr(obj); }

        public void Add(ICalibrationParameterProxy parameter) { CommonInterop.ICalibrationParameterVector_Add(Ptr(this), ICalibrationParameterProxy.getCPtr(parameter)); }
    }

    public enum CalibrationTypeProxy
    {
        CT_AutolockCalibration,
        CT_AutolockAutomaticCalibration,
        CT_CollimationErrorCalibration,
        CT_TrunnionAxisErrorCalibration,
        CT_CollimationAndTrunnionAxisErrorCalibration,
        CT_TiltCompensatorCalibration,
        CT_GreenHighPowerLaserCalibration
    }

    public enum CalibrationRequirementTypeProxy
    {
        SlopeDistance,
        VerticalAngle
    }

    public enum CalibrationParameterTypeProxy
    {
        CPT_IgnoreWarning
    }

    public enum CalibrationStepTypeProxy
    {
        CST_SetTelescopeInDirectForwardPosition
    }

    /// <summary>
    /// A listener the native driver calls with each new streaming state; a managed subclass made
    /// with the parameterless constructor receives the calls in onStreamingStateChanged.
    /// </summary>
    public class IStreamingStateChangedListenerProxy : CommonProxy
    {
        internal delegate void StateCallback(int state);

        // Kept as a field so the native side's function pointer stays valid.
        private readonly StateCallback stateCallback;

        public IStreamingStateChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected IStreamingStateChangedListenerProxy() : base(CommonInterop.new_IStreamingStateChangedListenerProxy(), true)
        {
            stateCallback = state => onStreamingStateChanged((StreamingStateProxy)state);
            // This stub connects the callback unconditionally, as the calibration listener does.
            // SWIG passes a delegate only when the subclass overrides onStreamingStateChanged.
            CommonInterop.IStreamingStateChangedListenerProxy_director_connect(Ptr(this), stateCallback);
        }

        public static HandleRef getCPtr(IStreamingStateChangedListenerProxy obj) { return Ptr(obj); }

        public virtual void onStreamingStateChanged(StreamingStateProxy state) { }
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

        public FrameTypeProxy getFrameType()
        {
            return (FrameTypeProxy)CommonInterop.IFrameProxy_getFrameType(Ptr(this));
        }
    }

    public class I3DPointProxy : CommonProxy
    {
        public I3DPointProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(I3DPointProxy obj) { return Ptr(obj); }

        /// <summary>The point's Cartesian coordinates (a view the point keeps owning).</summary>
        public static Cartesian3DPointProxy getCartesian3DPoint(I3DPointProxy point)
        {
            IntPtr cPtr = CommonInterop.I3DPointProxy_getCartesian3DPoint(Ptr(point));
            return (cPtr == IntPtr.Zero) ? null : new Cartesian3DPointProxy(cPtr, false);
        }
    }

    /// <summary>The attributes of a point beside its coordinates: luminance and colour.</summary>
    public static class I2DPointProxy
    {
        public static ILuminanceProxy getLuminance(I3DPointProxy point)
        {
            IntPtr cPtr = CommonInterop.I2DPointProxy_getLuminance(I3DPointProxy.getCPtr(point));
            return (cPtr == IntPtr.Zero) ? null : new ILuminanceProxy(cPtr, false);
        }

        public static IColorProxy getColor(I3DPointProxy point)
        {
            IntPtr cPtr = CommonInterop.I2DPointProxy_getColor(I3DPointProxy.getCPtr(point));
            return (cPtr == IntPtr.Zero) ? null : new IColorProxy(cPtr, false);
        }
    }

    public class ILuminanceProxy : CommonProxy
    {
        public ILuminanceProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ILuminanceProxy obj) { return Ptr(obj); }

        public static OneByteLuminanceProxy getOneByteLuminance(ILuminanceProxy luminance)
        {
            IntPtr cPtr = CommonInterop.ILuminanceProxy_getOneByteLuminance(Ptr(luminance));
            return (cPtr == IntPtr.Zero) ? null : new OneByteLuminanceProxy(cPtr, false);
        }
    }

    public class OneByteLuminanceProxy : CommonProxy
    {
        public OneByteLuminanceProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public byte getLuminance() { return CommonInterop.OneByteLuminanceProxy_getLuminance(Ptr(this)); }
    }

    public class IColorProxy : CommonProxy
    {
        public IColorProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(IColorProxy obj) { return Ptr(obj); }

        public static IRGBColorModelProxy getRGBColorModel(IColorProxy color)
        {
            IntPtr cPtr = CommonInterop.IColorProxy_getRGBColorModel(Ptr(color));
            return (cPtr == IntPtr.Zero) ? null : new IRGBColorModelProxy(cPtr, false);
        }
    }

    public class Cartesian3DPointProxy : CommonProxy
    {
        public Cartesian3DPointProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(Cartesian3DPointProxy obj) { return Ptr(obj); }

        public double getX() { return CommonInterop.Cartesian3DPointProxy_getX(Ptr(this)); }

        public double getY() { return CommonInterop.Cartesian3DPointProxy_getY(Ptr(this)); }

        public double getZ() { return CommonInterop.Cartesian3DPointProxy_getZ(Ptr(this)); }
    }

    public class IRGBColorModelProxy : CommonProxy
    {
        public IRGBColorModelProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(IRGBColorModelProxy obj) { return Ptr(obj); }

        public byte getRed() { return CommonInterop.IRGBColorModelProxy_getRed(Ptr(this)); }

        public byte getGreen() { return CommonInterop.IRGBColorModelProxy_getGreen(Ptr(this)); }

        public byte getBlue() { return CommonInterop.IRGBColorModelProxy_getBlue(Ptr(this)); }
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
        FrameType_Rectangular,
        FrameType_RectangularComplementary,
        FrameType_Polygonal,
        FrameType_Full,
        FrameType_Ring,
        FrameType_Dome,
        FrameType_Planar
    }

    public enum StreamingStateProxy
    {
        SS_Unknown,
        SS_Idle,
        SS_Ready,
        SS_NoLink,
        SS_Starting,
        SS_Started,
        SS_Running,
        SS_Streaming,
        SS_Stopping,
        SS_Stopped
    }

    internal static class CommonInterop
    {
        private const string Library = "Brimeto.Ssi.CSWrapped.Common";

        [DllImport(Library)]
        public static extern void delete_CommonProxy(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr new_IStreamingStateChangedListenerProxy();

        [DllImport(Library)]
        public static extern void IStreamingStateChangedListenerProxy_director_connect(HandleRef jarg1, IStreamingStateChangedListenerProxy.StateCallback onStreamingStateChanged);

        [DllImport(Library)]
        public static extern IntPtr IFrameProxy_clone(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int IFrameProxy_getFrameType(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr I3DPointProxy_getCartesian3DPoint(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr I2DPointProxy_getLuminance(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr I2DPointProxy_getColor(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ILuminanceProxy_getOneByteLuminance(HandleRef jarg1);

        [DllImport(Library)]
        public static extern byte OneByteLuminanceProxy_getLuminance(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr IColorProxy_getRGBColorModel(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double Cartesian3DPointProxy_getX(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double Cartesian3DPointProxy_getY(HandleRef jarg1);

        [DllImport(Library)]
        public static extern double Cartesian3DPointProxy_getZ(HandleRef jarg1);

        [DllImport(Library)]
        public static extern byte IRGBColorModelProxy_getRed(HandleRef jarg1);

        [DllImport(Library)]
        public static extern byte IRGBColorModelProxy_getGreen(HandleRef jarg1);

        [DllImport(Library)]
        public static extern byte IRGBColorModelProxy_getBlue(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int ICalibrationContainerProxy_getType(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationContainerProxy_getSteps(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationContainerProxy_listSupportedCalibrationParameterTypes(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationContainerProxy_listSupportedCalibrationRequirementTypes(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationContainerProxy_createParameter(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationContainerProxy_getCalibrationRequirement(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern void ICalibrationContainerProxy_runCalibrationBlocking(HandleRef jarg1, HandleRef jarg2);

        [DllImport(Library)]
        public static extern int ICalibrationRequirementProxy_getType(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int ICalibrationStepProxy_getType(HandleRef jarg1);

        [DllImport(Library)]
        public static extern uint ICalibrationStepVector_size(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationStepVector_getitem(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern uint ICalibrationParameterTypeVector_size(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int ICalibrationParameterTypeVector_getitem(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern uint ICalibrationRequirementTypeVector_size(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int ICalibrationRequirementTypeVector_getitem(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern IntPtr new_ICalibrationParameterVector();

        [DllImport(Library)]
        public static extern void ICalibrationParameterVector_Add(HandleRef jarg1, HandleRef jarg2);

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

        [DllImport(Library)]
        public static extern int ICalibrationStepProxy_getStepKind(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int ICalibrationStepProxy_getState(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationStepProxy_getResults(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int ICalibrationResultProxy_getCalibrationResultType(HandleRef jarg1);

        [DllImport(Library)]
        public static extern uint ICalibrationResultVector_size(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationResultVector_getitem(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern IntPtr ISsiCalibrationProxy_getSsiCalibration(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ISsiCalibrationProxy_getCalibrations(HandleRef jarg1);

        [DllImport(Library)]
        public static extern uint ICalibrationContainerVector_size(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ICalibrationContainerVector_getitem(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern IntPtr new_ICalibrationStepChangedListenerProxy();

        [DllImport(Library)]
        public static extern void ICalibrationStepChangedListenerProxy_director_connect(HandleRef jarg1, ICalibrationStepChangedListenerProxy.StepCallback onCalibrationStepChanged);

        [DllImport(Library)]
        public static extern bool ICalibrationParameterProxy_getIgnore(HandleRef jarg1);

        [DllImport(Library)]
        public static extern void ICalibrationParameterProxy_setIgnore(HandleRef jarg1, bool jarg2);
    }
}
