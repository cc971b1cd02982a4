// Stand-in for the instrument maker's SWIG-generated common driver-proxy wrapper (namespace
// Brimeto.Ssi.DriverProxy.Common.Wrapper): the native driver and sensor of a proxy driver and the
// feature interfaces a native sensor offers. The native library is not available: these are the
// declarations of its calls. Written from the callers in this repository (the proxy bridges).
using System;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.Common.Wrapper
{
    /// <summary>The feature interfaces a native sensor can offer.</summary>
    public enum SsiInterfaceTypeProxy
    {
        SsiCalibrationInterface,
        SsiCommunicationQualityInterfaceBeta,
        SsiCorrectionValuesInterface,
        SsiDisplayInterfaceBeta,
        SsiFaceInterface,
        SsiHorizontalAngleAdjustmentInterface,
        SsiIdleAnglesInterface,
        SsiJoystickInterface,
        SsiLaserPlummetInterface,
        SsiMeasurePointsInterface,
        SsiMeasurementInterface,
        SsiMultiTargetSearchInterface,
        SsiPpmCorrectionParameterInterface,
        SsiPressureInterface,
        SsiRadioConfigurationTSInterface,
        SsiReticleInterface,
        SsiScannerInterface,
        SsiSearchInterface,
        SsiServiceInfoInterface,
        SsiServoFocusInterface,
        SsiServoInterface,
        SsiStatusLightInterface,
        SsiTargetAimingInterfaceBeta,
        SsiTargetIdScanningInterface,
        SsiTargetsInterface,
        SsiTiltCompensatorInterface,
        SsiTiltInterface,
        SsiTrackLightInterface,
        SsiTrackingInterface,
        SsiVisionInterface
    }

    public class SsiInterfaceTypeVector : CommonVector<SsiInterfaceTypeProxy>
    {
        public SsiInterfaceTypeVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected override uint Size() { return DriverInterop.SsiInterfaceTypeVector_size(Ptr(this)); }

        protected override SsiInterfaceTypeProxy Item(int index) { return (SsiInterfaceTypeProxy)DriverInterop.SsiInterfaceTypeVector_getitem(Ptr(this), index); }
    }

    /// <summary>Connection types as the native library numbers them (those of Brimeto.Ssi.Connection).</summary>
    public class ConnectionTypeVector : CommonVector<int>
    {
        public ConnectionTypeVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected override uint Size() { return DriverInterop.ConnectionTypeVector_size(Ptr(this)); }

        protected override int Item(int index) { return DriverInterop.ConnectionTypeVector_getitem(Ptr(this), index); }
    }

    /// <summary>The native driver of a proxy driver, loaded from its library.</summary>
    public class IDriverProxy : CommonProxy
    {
        public IDriverProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(IDriverProxy obj) { return Ptr(obj); }

        /// <summary>The driver of the given native library.</summary>
        public static IDriverProxy createDriver(string libraryName)
        {
            IntPtr cPtr = DriverInterop.IDriverProxy_createDriver(libraryName);
            return (cPtr == IntPtr.Zero) ? null : new IDriverProxy(cPtr, true);
        }

        public string getBrimetoId() { return DriverInterop.IDriverProxy_getBrimetoId(Ptr(this)); }

        public ISensorProxy createSensor()
        {
            IntPtr cPtr = DriverInterop.IDriverProxy_createSensor(Ptr(this));
            return (cPtr == IntPtr.Zero) ? null : new ISensorProxy(cPtr, true);
        }
    }

    /// <summary>The native sensor: its connection and the feature interfaces it offers.</summary>
    public class ISensorProxy : CommonProxy
    {
        public ISensorProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public static HandleRef getCPtr(ISensorProxy obj) { return Ptr(obj); }

        public ConnectionTypeVector listSupportedConnectionTypes()
        {
            return new ConnectionTypeVector(DriverInterop.ISensorProxy_listSupportedConnectionTypes(Ptr(this)), true);
        }

        public void connect(int connectionType, string address) { DriverInterop.ISensorProxy_connect(Ptr(this), connectionType, address); }

        public void cancelConnect() { DriverInterop.ISensorProxy_cancelConnect(Ptr(this)); }

        public void disconnect() { DriverInterop.ISensorProxy_disconnect(Ptr(this)); }

        public SsiInterfaceTypeVector listSupportedInterfaceTypes()
        {
            return new SsiInterfaceTypeVector(DriverInterop.ISensorProxy_listSupportedInterfaceTypes(Ptr(this)), true);
        }

        public ISsiInterfaceProxy getInterface(SsiInterfaceTypeProxy interfaceType)
        {
            IntPtr cPtr = DriverInterop.ISensorProxy_getInterface(Ptr(this), (int)interfaceType);
            return (cPtr == IntPtr.Zero) ? null : new ISsiInterfaceProxy(cPtr, false);
        }
    }

    internal static class DriverInterop
    {
        private const string Library = "Brimeto.Ssi.CSWrapped.Common";

        [DllImport(Library)]
        public static extern uint SsiInterfaceTypeVector_size(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int SsiInterfaceTypeVector_getitem(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern uint ConnectionTypeVector_size(HandleRef jarg1);

        [DllImport(Library)]
        public static extern int ConnectionTypeVector_getitem(HandleRef jarg1, int jarg2);

        [DllImport(Library)]
        public static extern IntPtr IDriverProxy_createDriver(string jarg1);

        [DllImport(Library)]
        public static extern string IDriverProxy_getBrimetoId(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr IDriverProxy_createSensor(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ISensorProxy_listSupportedConnectionTypes(HandleRef jarg1);

        [DllImport(Library)]
        public static extern void ISensorProxy_connect(HandleRef jarg1, int jarg2, string jarg3);

        [DllImport(Library)]
        public static extern void ISensorProxy_cancelConnect(HandleRef jarg1);

        [DllImport(Library)]
        public static extern void ISensorProxy_disconnect(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ISensorProxy_listSupportedInterfaceTypes(HandleRef jarg1);

        [DllImport(Library)]
        public static extern IntPtr ISensorProxy_getInterface(HandleRef jarg1, int jarg2);
    }
}
