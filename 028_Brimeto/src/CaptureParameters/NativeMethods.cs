// The P/Invoke entry points of the instrument maker's native Brimeto.Ssi.CSWrapped.Vision library, declared from the
// SWIG proxies that call them. The library itself is the device SDK and is not part of this build.
namespace CaptureParameters {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Internal, so its entry points are not part of the assembly's public surface. The proxies reach
/// them through the global::CaptureParameters prefix. All members are static, and the only state is
/// the per-thread pending error.
/// </summary>
internal class NativeMethods {

  /// <summary>
  /// Holds the error the native library reported on this thread until the proxy that made the
  /// call throws it.
  /// </summary>
  public class NativeExceptionHelper {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error stored during a call on one thread
    /// is seen only by Pending on that thread. The field has no initializer, so it starts null on
    /// every thread.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException;

    /// <summary>
    /// True while an error is stored for the current thread. The proxies check it after each native
    /// call and before returning or using the result.
    /// </summary>
    public static bool Pending {
      get { return pendingException != null; }
    }

    /// <summary>
    /// Reads and clears in one step, so a stored exception is thrown only once. With nothing stored
    /// it returns null, and throwing null raises NullReferenceException, so callers test Pending
    /// first.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  /// <summary>
  /// Every entry names the library Brimeto.Ssi.CSWrapped.Vision. The runtime loads it on the first
  /// call to any entry, so a missing library surfaces as DllNotFoundException and a missing symbol
  /// as EntryPointNotFoundException at that call, not at startup.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="CameraInformationVector_getitem")]
  public static extern int CameraInformationVector_getitem(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Size entries return uint. An int index compared with a uint, as in ImageFormatTypeVector, is
  /// evaluated by C# in long arithmetic, so the comparison itself cannot overflow.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="CameraInformationVector_size")]
  public static extern uint CameraInformationVector_size(HandleRef jarg1);

  /// <summary>
  /// Vector elements of enum type cross as int. The wrapper does the cast, as ImageFormatTypeVector
  /// does with ImageFormatTypeProxy, without a range check.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="CaptureParameterTypeVector_getitem")]
  public static extern int CaptureParameterTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="CaptureParameterTypeVector_size")]
  public static extern uint CaptureParameterTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// No entry sets CallingConvention or CharSet, so the DllImport defaults apply to all of them:
  /// CallingConvention.Winapi and CharSet.Ansi.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="FocusStateChangedEventProxy_getState")]
  public static extern int FocusStateChangedEventProxy_getState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="FrameRateVector_getitem")]
  public static extern int FrameRateVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="FrameRateVector_size")]
  public static extern uint FrameRateVector_size(HandleRef jarg1);

  /// <summary>
  /// Same handle-plus-index shape as the other vectors. The index is an int even though the
  /// matching size entry returns uint.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="FrameTypeVector_getitem")]
  public static extern int FrameTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="FrameTypeVector_size")]
  public static extern uint FrameTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// Upcast entries take and return a raw IntPtr instead of a HandleRef. Derived proxies call them
  /// inside the base-constructor argument, before any HandleRef for the new object exists.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureImageProxy_SWIGUpcast")]
  public static extern IntPtr ICameraFeatureImageProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The __SWIG_0 and __SWIG_1 suffixes distinguish two overloads of one native method, here one
  /// with no extra argument and one with an extra handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureImageProxy_captureImage__SWIG_0")]
  public static extern IntPtr ICameraFeatureImageProxy_captureImage__SWIG_0(HandleRef jarg1);

  /// <summary>
  /// The second handle is passed as its bare pointer. A HandleRef built for a null wrapper carries
  /// a zero pointer into native code.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureImageProxy_captureImage__SWIG_1")]
  public static extern IntPtr ICameraFeatureImageProxy_captureImage__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_SWIGUpcast")]
  public static extern IntPtr ICameraFeaturePanoramaProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The add and remove entries for each listener kind share one signature: a feature handle, a
  /// listener handle and no return value. A failure can reach managed code only through the
  /// pending-error slot.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_addPanoramaImageListener")]
  public static extern void ICameraFeaturePanoramaProxy_addPanoramaImageListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_addPanoramaStateListener")]
  public static extern void ICameraFeaturePanoramaProxy_addPanoramaStateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_addPanoramaStatusListener")]
  public static extern void ICameraFeaturePanoramaProxy_addPanoramaStatusListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Pointer results carry no ownership marker. Each wrapper decides through the cMemoryOwn flag it
  /// is given, as getTimeEstimate passes true and the typed cast getters pass false.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_estimatePanorama")]
  public static extern IntPtr ICameraFeaturePanoramaProxy_estimatePanorama(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// State comes back as an int, the same representation the enum-returning getters in these
  /// proxies cast to their enum types.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_getPanoramaState")]
  public static extern int ICameraFeaturePanoramaProxy_getPanoramaState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_removePanoramaImageListener")]
  public static extern void ICameraFeaturePanoramaProxy_removePanoramaImageListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_removePanoramaStateListener")]
  public static extern void ICameraFeaturePanoramaProxy_removePanoramaStateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_removePanoramaStatusListener")]
  public static extern void ICameraFeaturePanoramaProxy_removePanoramaStatusListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// startPanorama takes a second handle. Only its pointer crosses, and the wrapper behind it is
  /// kept reachable just for the call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_startPanorama")]
  public static extern void ICameraFeaturePanoramaProxy_startPanorama(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeaturePanoramaProxy_stopPanorama")]
  public static extern void ICameraFeaturePanoramaProxy_stopPanorama(HandleRef jarg1);

  /// <summary>
  /// createCaptureParameter takes an int selector and returns a raw pointer. Which values are valid
  /// is decided on the native side; nothing checks them here.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureProxy_createCaptureParameter")]
  public static extern IntPtr ICameraFeatureProxy_createCaptureParameter(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The three feature getters return raw pointers in the same way. A wrapper must take each one on
  /// with an explicit ownership flag.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureProxy_getCameraFeatureImage")]
  public static extern IntPtr ICameraFeatureProxy_getCameraFeatureImage(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureProxy_getCameraFeaturePanorama")]
  public static extern IntPtr ICameraFeatureProxy_getCameraFeaturePanorama(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureProxy_getCameraFeatureVideo")]
  public static extern IntPtr ICameraFeatureProxy_getCameraFeatureVideo(HandleRef jarg1);

  /// <summary>
  /// bool results use the default marshaling, which reads a 4-byte Win32 BOOL, so any non-zero
  /// value becomes true.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureProxy_isSupported")]
  public static extern bool ICameraFeatureProxy_isSupported(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns a pointer to a native vector. A wrapper such as ImageFormatTypeVector decides by its
  /// flag whether disposing it deletes the vector.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureProxy_listSupportedCaptureParameterTypes")]
  public static extern IntPtr ICameraFeatureProxy_listSupportedCaptureParameterTypes(HandleRef jarg1);

  /// <summary>
  /// Upcast for the video feature; same raw-pointer form as the other upcasts, for use inside a
  /// base-constructor call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_SWIGUpcast")]
  public static extern IntPtr ICameraFeatureVideoProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Video listeners follow the same add and remove pairing as the panorama listeners: feature
  /// handle, listener handle, no result.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_addStreamingStateChangedListener")]
  public static extern void ICameraFeatureVideoProxy_addStreamingStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_addVideoStreamingUpdateListener")]
  public static extern void ICameraFeatureVideoProxy_addVideoStreamingUpdateListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// changeVideo and startVideo pass a second wrapper's handle. HandleRef keeps that wrapper
  /// reachable until the call returns, not afterwards.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_changeVideo")]
  public static extern void ICameraFeatureVideoProxy_changeVideo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Streaming state returns as an int, to be cast by the caller to its enum.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_getVideoStreamingState")]
  public static extern int ICameraFeatureVideoProxy_getVideoStreamingState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_removeStreamingStateChangedListener")]
  public static extern void ICameraFeatureVideoProxy_removeStreamingStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_removeVideoStreamingUpdateListener")]
  public static extern void ICameraFeatureVideoProxy_removeVideoStreamingUpdateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_startVideo")]
  public static extern void ICameraFeatureVideoProxy_startVideo(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_stopVideo")]
  public static extern void ICameraFeatureVideoProxy_stopVideo(HandleRef jarg1);

  /// <summary>
  /// getCameraInfo returns an int, the same element type that CameraInformationVector_getitem
  /// returns.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraProxy_getCameraInfo")]
  public static extern int ICameraProxy_getCameraInfo(HandleRef jarg1);

  /// <summary>
  /// getFeature and getProperty take an int key and return a raw pointer that a wrapper must take
  /// on with an ownership flag.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraProxy_getFeature")]
  public static extern IntPtr ICameraProxy_getFeature(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraProxy_getProperty")]
  public static extern IntPtr ICameraProxy_getProperty(HandleRef jarg1, int jarg2);

  /// <summary>
  /// hasFeature and hasProperty take an int like getFeature and getProperty, and use the same
  /// 4-byte BOOL return.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraProxy_hasFeature")]
  public static extern bool ICameraProxy_hasFeature(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraProxy_hasProperty")]
  public static extern bool ICameraProxy_hasProperty(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Brightness getters and setter pass plain ints. Minimum and maximum are separate calls, so
  /// nothing on this side bounds the value given to setBrightness.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterBrightnessProxy_getBrightness")]
  public static extern int ICaptureParameterBrightnessProxy_getBrightness(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterBrightnessProxy_getMaxBrightness")]
  public static extern int ICaptureParameterBrightnessProxy_getMaxBrightness(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterBrightnessProxy_getMinBrightness")]
  public static extern int ICaptureParameterBrightnessProxy_getMinBrightness(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterBrightnessProxy_setBrightness")]
  public static extern void ICaptureParameterBrightnessProxy_setBrightness(HandleRef jarg1, int jarg2);

  /// <summary>
  /// createFrame takes an int and returns a new pointer. The frame getters also return pointers,
  /// and setFrame passes a frame wrapper's handle back.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameProxy_createFrame")]
  public static extern IntPtr ICaptureParameterFrameProxy_createFrame(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameProxy_getDefaultFrame")]
  public static extern IntPtr ICaptureParameterFrameProxy_getDefaultFrame(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameProxy_getFrame")]
  public static extern IntPtr ICaptureParameterFrameProxy_getFrame(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameProxy_listAllFrameTypes")]
  public static extern IntPtr ICaptureParameterFrameProxy_listAllFrameTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameProxy_setFrame")]
  public static extern void ICaptureParameterFrameProxy_setFrame(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The frame-rate entries pass rates as int in both directions. isSupported takes the same int
  /// type and answers with a 4-byte BOOL.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameRateMaximumProxy_getFrameRateMaximum")]
  public static extern int ICaptureParameterFrameRateMaximumProxy_getFrameRateMaximum(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameRateMaximumProxy_isSupported")]
  public static extern bool ICaptureParameterFrameRateMaximumProxy_isSupported(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns a vector pointer whose elements are read through FrameRateVector_getitem and
  /// FrameRateVector_size.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameRateMaximumProxy_listSupportedFrameRates")]
  public static extern IntPtr ICaptureParameterFrameRateMaximumProxy_listSupportedFrameRates(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterFrameRateMaximumProxy_setFrameRateMaximum")]
  public static extern void ICaptureParameterFrameRateMaximumProxy_setFrameRateMaximum(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The image-format entries return pointers with no ownership marker. setImageFormat takes a
  /// format wrapper's handle, which is a zero pointer when getCPtr was given null.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageFormatProxy_createImageFormat")]
  public static extern IntPtr ICaptureParameterImageFormatProxy_createImageFormat(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageFormatProxy_getDefaultImageFormat")]
  public static extern IntPtr ICaptureParameterImageFormatProxy_getDefaultImageFormat(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageFormatProxy_getImageFormat")]
  public static extern IntPtr ICaptureParameterImageFormatProxy_getImageFormat(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageFormatProxy_isSupported")]
  public static extern bool ICaptureParameterImageFormatProxy_isSupported(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns an ImageFormatTypeVector pointer; ImageFormatTypeVector reads it through
  /// ImageFormatTypeVector_size and ImageFormatTypeVector_getitem.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageFormatProxy_listSupportedImageFormatTypes")]
  public static extern IntPtr ICaptureParameterImageFormatProxy_listSupportedImageFormatTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageFormatProxy_setImageFormat")]
  public static extern void ICaptureParameterImageFormatProxy_setImageFormat(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Resolution values are ints. listSupportedResolutions returns a vector pointer whose elements
  /// ResolutionVector_getitem returns as int.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageResolutionProxy_getResolution")]
  public static extern int ICaptureParameterImageResolutionProxy_getResolution(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageResolutionProxy_isSupported")]
  public static extern bool ICaptureParameterImageResolutionProxy_isSupported(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageResolutionProxy_listSupportedResolutions")]
  public static extern IntPtr ICaptureParameterImageResolutionProxy_listSupportedResolutions(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterImageResolutionProxy_setResolution")]
  public static extern void ICaptureParameterImageResolutionProxy_setResolution(HandleRef jarg1, int jarg2);

  /// <summary>
  /// getMagnification takes a handle and an int and returns a double. The int is passed by value
  /// with no check on this side.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterOpticalZoomProxy_getMagnification")]
  public static extern double ICaptureParameterOpticalZoomProxy_getMagnification(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterOpticalZoomProxy_getNumberOfSteps")]
  public static extern int ICaptureParameterOpticalZoomProxy_getNumberOfSteps(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterOpticalZoomProxy_getZoomStep")]
  public static extern int ICaptureParameterOpticalZoomProxy_getZoomStep(HandleRef jarg1);

  /// <summary>
  /// setZoomStep passes an int by value. The number of steps is a separate call, so no bound is
  /// applied on the managed side.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterOpticalZoomProxy_setZoomStep")]
  public static extern void ICaptureParameterOpticalZoomProxy_setZoomStep(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Overlap crosses as an int in both directions.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterPanoramaOverlapProxy_getOverlap")]
  public static extern int ICaptureParameterPanoramaOverlapProxy_getOverlap(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterPanoramaOverlapProxy_setOverlap")]
  public static extern void ICaptureParameterPanoramaOverlapProxy_setOverlap(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The ICaptureParameterProxy_get entries have the same shape as the IImagingPropertyProxy cast
  /// entries, whose wrappers turn a zero result into null and anything else into an unowned proxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterBrightness")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterBrightness(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterFrame")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterFrame(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterFrameRateMaximum")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterFrameRateMaximum(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterImageFormat")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterImageFormat(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterImageResolution")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterImageResolution(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterOpticalZoom")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterOpticalZoom(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterPanoramaOverlap")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterPanoramaOverlap(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterSharpness")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterSharpness(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterVideoDigitalZoom")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterVideoDigitalZoom(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterVideoQuality")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterVideoQuality(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterVideoResolution")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterVideoResolution(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterVideoStreamMode")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterVideoStreamMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getCaptureParameterWhiteBalance")]
  public static extern IntPtr ICaptureParameterProxy_getCaptureParameterWhiteBalance(HandleRef jarg1);

  /// <summary>
  /// getType returns an int, the representation these proxies cast to their enum types.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterProxy_getType")]
  public static extern int ICaptureParameterProxy_getType(HandleRef jarg1);

  /// <summary>
  /// Sharpness maximum and modifier are ints. The setter passes its int by value with no bound
  /// applied on this side.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterSharpnessProxy_getMaxSharpnessValue")]
  public static extern int ICaptureParameterSharpnessProxy_getMaxSharpnessValue(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterSharpnessProxy_getSharpnessModifier")]
  public static extern int ICaptureParameterSharpnessProxy_getSharpnessModifier(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterSharpnessProxy_setSharpnessModifier")]
  public static extern void ICaptureParameterSharpnessProxy_setSharpnessModifier(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Add passes two handles. The vector receives only the element's pointer, so HandleRef keeps the
  /// element wrapper reachable during the call only.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterVector_Add")]
  public static extern void ICaptureParameterVector_Add(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same shape as the optical zoom entries: a handle and an int in, a double out.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterVideoDigitalZoomProxy_getMagnification")]
  public static extern double ICaptureParameterVideoDigitalZoomProxy_getMagnification(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterVideoDigitalZoomProxy_getNumberOfSteps")]
  public static extern int ICaptureParameterVideoDigitalZoomProxy_getNumberOfSteps(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterVideoDigitalZoomProxy_getZoomStep")]
  public static extern int ICaptureParameterVideoDigitalZoomProxy_getZoomStep(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterVideoDigitalZoomProxy_setZoomStep")]
  public static extern void ICaptureParameterVideoDigitalZoomProxy_setZoomStep(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Video quality crosses as a double in both directions, like the JPEG quality entries.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterVideoQualityProxy_getVideoQuality")]
  public static extern double ICaptureParameterVideoQualityProxy_getVideoQuality(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICaptureParameterVideoQualityProxy_setVideoQuality")]
  public static extern void ICaptureParameterVideoQualityProxy_setVideoQuality(HandleRef jarg1, double jarg2);

  /// <summary>
  /// director_connect hands a managed delegate to native code as a function pointer. The marshaler
  /// keeps the delegate reachable only for this call, so managed code must hold a reference for as
  /// long as native code may call back.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IFocusStateChangedListenerProxy_director_connect")]
  public static extern void IFocusStateChangedListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.Vision.Wrapper.IFocusStateChangedListenerProxy.SwigDelegateIFocusStateChangedListenerProxy_0 jarg2);

  /// <summary>
  /// Takes the listener handle and a second handle. Only the bare pointers cross.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IFocusStateChangedListenerProxy_focusStateChanged")]
  public static extern void IFocusStateChangedListenerProxy_focusStateChanged(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// CloseDecoder and Type take only the decoder handle; InitDecoder adds two ints passed by value.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IFrameDecoderProxy_CloseDecoder")]
  public static extern void IFrameDecoderProxy_CloseDecoder(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IFrameDecoderProxy_InitDecoder")]
  public static extern void IFrameDecoderProxy_InitDecoder(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IFrameDecoderProxy_Type")]
  public static extern int IFrameDecoderProxy_Type(HandleRef jarg1);

  /// <summary>
  /// Upcast for the image capture parameter; raw IntPtr in and out like the other upcasts.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureParameterProxy_SWIGUpcast")]
  public static extern IntPtr IImageCaptureParameterProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Vectors of wrapper types return pointers from getitem instead of ints, so each element needs
  /// its own wrapper and ownership flag.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureParameterVector_getitem")]
  public static extern IntPtr IImageCaptureParameterVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureParameterVector_size")]
  public static extern uint IImageCaptureParameterVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_SWIGUpcast")]
  public static extern IntPtr IImageCaptureProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// clone returns a raw pointer. Whether it is deleted depends on the cMemoryOwn the wrapping code
  /// passes, as IImageFormatProxy.clone passes true for its own clone.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_clone")]
  public static extern IntPtr IImageCaptureProxy_clone(HandleRef jarg1);

  /// <summary>
  /// getFormat returns an int, the same representation IImageFormatProxy_getFormatType uses for
  /// ImageFormatTypeProxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_getFormat")]
  public static extern int IImageCaptureProxy_getFormat(HandleRef jarg1);

  /// <summary>
  /// Width and height are uint. A product of two uints is computed in uint and, in unchecked code,
  /// wraps above 4,294,967,295; 70000 × 70000 already wraps.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_getHeight")]
  public static extern uint IImageCaptureProxy_getHeight(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_getIImageCapture")]
  public static extern IntPtr IImageCaptureProxy_getIImageCapture(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_getProperty")]
  public static extern IntPtr IImageCaptureProxy_getProperty(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The array is pinned and passed as a bare pointer with no length. It must already hold as many
  /// bytes as native code writes, and the int result is returned as is.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_getStream")]
  public static extern int IImageCaptureProxy_getStream(HandleRef jarg1, byte[] jarg2);

  /// <summary>
  /// The length crosses as an int, so a value above int.MaxValue cannot be represented.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_getStreamLength")]
  public static extern int IImageCaptureProxy_getStreamLength(HandleRef jarg1);

  /// <summary>
  /// The timestamp crosses as a double.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_getTimeStamp")]
  public static extern double IImageCaptureProxy_getTimeStamp(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_getWidth")]
  public static extern uint IImageCaptureProxy_getWidth(HandleRef jarg1);

  /// <summary>
  /// hasProperty takes the same int type as getProperty and returns a 4-byte BOOL.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageCaptureProxy_hasProperty")]
  public static extern bool IImageCaptureProxy_hasProperty(HandleRef jarg1, int jarg2);

  /// <summary>
  /// IImageFormatJpegProxy's constructor passes its pointer through this upcast before handing it
  /// to the base.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageFormatJpegProxy_SWIGUpcast")]
  public static extern IntPtr IImageFormatJpegProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Quality crosses as a double in both directions. setQuality applies no range on the managed
  /// side.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageFormatJpegProxy_getQuality")]
  public static extern double IImageFormatJpegProxy_getQuality(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageFormatJpegProxy_setQuality")]
  public static extern void IImageFormatJpegProxy_setQuality(HandleRef jarg1, double jarg2);

  /// <summary>
  /// clone returns a new pointer that IImageFormatProxy.clone wraps with cMemoryOwn true.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageFormatProxy_clone")]
  public static extern IntPtr IImageFormatProxy_clone(HandleRef jarg1);

  /// <summary>
  /// IImageFormatProxy casts this int to ImageFormatTypeProxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageFormatProxy_getFormatType")]
  public static extern int IImageFormatProxy_getFormatType(HandleRef jarg1);

  /// <summary>
  /// IImagePropertyWhiteBalanceProxy casts this int to WhiteBalanceTypeProxy without a range check.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyWhiteBalanceProxy_getWhiteBalanceType")]
  public static extern int IImagePropertyWhiteBalanceProxy_getWhiteBalanceType(HandleRef jarg1);

  /// <summary>
  /// IImagingPropertyProxy casts this int to ImagingPropertyTypeProxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagingPropertyType")]
  public static extern int IImagingPropertyProxy_getImagingPropertyType(HandleRef jarg1);

  /// <summary>
  /// Both counts return int, and IPanoramaEstimateProxy returns them unchanged.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaEstimateProxy_getImagesCompleted")]
  public static extern int IPanoramaEstimateProxy_getImagesCompleted(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaEstimateProxy_getImagesTotal")]
  public static extern int IPanoramaEstimateProxy_getImagesTotal(HandleRef jarg1);

  /// <summary>
  /// IPanoramaEstimateProxy.getTimeEstimate wraps this pointer as owned, so the wrapper deletes it
  /// when disposed or finalized.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaEstimateProxy_getTimeEstimate")]
  public static extern IntPtr IPanoramaEstimateProxy_getTimeEstimate(HandleRef jarg1);

  /// <summary>
  /// Like the focus listener, these connect entries pass delegates that must stay referenced while
  /// native code can call them. The status listener's delegate type is StatusCallback, while the
  /// others use the SwigDelegate name form.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaImageListenerProxy_director_connect")]
  public static extern void IPanoramaImageListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.Vision.Wrapper.IPanoramaImageListenerProxy.SwigDelegateIPanoramaImageListenerProxy_0 jarg2);

  /// <summary>
  /// onPanoramaUpdate passes two bare pointers; HandleRef keeps both wrappers reachable for the
  /// call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaImageListenerProxy_onPanoramaUpdate")]
  public static extern void IPanoramaImageListenerProxy_onPanoramaUpdate(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaStateListenerProxy_director_connect")]
  public static extern void IPanoramaStateListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.Vision.Wrapper.IPanoramaStateListenerProxy.SwigDelegateIPanoramaStateListenerProxy_0 jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaStateListenerProxy_onPanoramaStateChange")]
  public static extern void IPanoramaStateListenerProxy_onPanoramaStateChange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaStatusListenerProxy_director_connect")]
  public static extern void IPanoramaStatusListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.Vision.Wrapper.IPanoramaStatusListenerProxy.StatusCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramaStatusListenerProxy_onPanoramaStatusChange")]
  public static extern void IPanoramaStatusListenerProxy_onPanoramaStatusChange(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Upcast for the panoramic capture parameter; raw IntPtr in and out.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramicCaptureParameterProxy_SWIGUpcast")]
  public static extern IntPtr IPanoramicCaptureParameterProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Element pointers come back raw, as with the other wrapper-type vectors.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramicCaptureParameterVector_getitem")]
  public static extern IntPtr IPanoramicCaptureParameterVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IPanoramicCaptureParameterVector_size")]
  public static extern uint IPanoramicCaptureParameterVector_size(HandleRef jarg1);

  /// <summary>
  /// CreateFrameDecoder takes an int and returns a raw pointer that a wrapper must take on with an
  /// ownership flag.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ISsiVisionProxy_CreateFrameDecoder")]
  public static extern IntPtr ISsiVisionProxy_CreateFrameDecoder(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ISsiVisionProxy_SWIGUpcast")]
  public static extern IntPtr ISsiVisionProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// getCamera and hasCamera take an int. listAvailableCameras returns a vector pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ISsiVisionProxy_getCamera")]
  public static extern IntPtr ISsiVisionProxy_getCamera(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ISsiVisionProxy_hasCamera")]
  public static extern bool ISsiVisionProxy_hasCamera(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ISsiVisionProxy_listAvailableCameras")]
  public static extern IntPtr ISsiVisionProxy_listAvailableCameras(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IVideoCaptureParameterProxy_SWIGUpcast")]
  public static extern IntPtr IVideoCaptureParameterProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IVideoCaptureParameterVector_getitem")]
  public static extern IntPtr IVideoCaptureParameterVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IVideoCaptureParameterVector_size")]
  public static extern uint IVideoCaptureParameterVector_size(HandleRef jarg1);

  /// <summary>
  /// Another director_connect. The delegate passed here has the same lifetime rule: native code
  /// holds only a function pointer, not a reference.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IVideoStreamingUpdateListenerProxy_director_connect")]
  public static extern void IVideoStreamingUpdateListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.Vision.Wrapper.IVideoStreamingUpdateListenerProxy.SwigDelegateIVideoStreamingUpdateListenerProxy_0 jarg2);

  /// <summary>
  /// EntryPoint strings are matched exactly against the library's exports, so this one must be kept
  /// exactly as written.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IVideoStreamingUpdateListenerProxy_videoStreamigUpdate")]
  public static extern void IVideoStreamingUpdateListenerProxy_videoStreamigUpdate(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Used by ImageFormatTypeVector: size is read on every enumeration step, and getitem once per
  /// element.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ImageFormatTypeVector_getitem")]
  public static extern int ImageFormatTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ImageFormatTypeVector_size")]
  public static extern uint ImageFormatTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// Event getters return their payload as an int or as a raw pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="PanoramaStateUpdateEventProxy_getState")]
  public static extern int PanoramaStateUpdateEventProxy_getState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="PanoramaStatusUpdateEventProxy_getEstimate")]
  public static extern IntPtr PanoramaStatusUpdateEventProxy_getEstimate(HandleRef jarg1);

  /// <summary>
  /// getCapture returns a raw pointer; getImageIndex returns an int.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="PanoramaUpdateEventProxy_getCapture")]
  public static extern IntPtr PanoramaUpdateEventProxy_getCapture(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="PanoramaUpdateEventProxy_getImageIndex")]
  public static extern int PanoramaUpdateEventProxy_getImageIndex(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ResolutionVector_getitem")]
  public static extern int ResolutionVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ResolutionVector_size")]
  public static extern uint ResolutionVector_size(HandleRef jarg1);

  /// <summary>
  /// Returns a string. The marshaler copies the native characters as ANSI and then frees the
  /// returned buffer with CoTaskMemFree.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="StringVectorVision_getitem")]
  public static extern string StringVectorVision_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="StringVectorVision_size")]
  public static extern uint StringVectorVision_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="VideoStreamModeVector_getitem")]
  public static extern int VideoStreamModeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="VideoStreamModeVector_size")]
  public static extern uint VideoStreamModeVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="VideoStreamingUpdateEventProxy_getImageCapture")]
  public static extern IntPtr VideoStreamingUpdateEventProxy_getImageCapture(HandleRef jarg1);

  /// <summary>
  /// Same int-element vector shape as the other enum vectors.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="WhiteBalanceTypeVector_getitem")]
  public static extern int WhiteBalanceTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="WhiteBalanceTypeVector_size")]
  public static extern uint WhiteBalanceTypeVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="cz")]
  public static extern void cz(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="da")]
  public static extern int da(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="db")]
  public static extern void db(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="dc")]
  public static extern void dc(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="dd")]
  public static extern double dd(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="de")]
  public static extern double de(HandleRef jarg1);

  /// <summary>
  /// delete_ entries take a handle and free the native object. The proxies here call them only from
  /// Dispose, only while they own the object, and clear the flag first.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_CameraInformationVector")]
  public static extern void delete_CameraInformationVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_CaptureParameterTypeVector")]
  public static extern void delete_CaptureParameterTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_FocusStateChangedEventProxy")]
  public static extern void delete_FocusStateChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_FrameRateVector")]
  public static extern void delete_FrameRateVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_FrameTypeVector")]
  public static extern void delete_FrameTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICameraFeatureImageProxy")]
  public static extern void delete_ICameraFeatureImageProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICameraFeaturePanoramaProxy")]
  public static extern void delete_ICameraFeaturePanoramaProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICameraFeatureProxy")]
  public static extern void delete_ICameraFeatureProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICameraFeatureVideoProxy")]
  public static extern void delete_ICameraFeatureVideoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICameraProxy")]
  public static extern void delete_ICameraProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterBrightnessProxy")]
  public static extern void delete_ICaptureParameterBrightnessProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterFrameProxy")]
  public static extern void delete_ICaptureParameterFrameProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterFrameRateMaximumProxy")]
  public static extern void delete_ICaptureParameterFrameRateMaximumProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterImageFormatProxy")]
  public static extern void delete_ICaptureParameterImageFormatProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterImageResolutionProxy")]
  public static extern void delete_ICaptureParameterImageResolutionProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterOpticalZoomProxy")]
  public static extern void delete_ICaptureParameterOpticalZoomProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterPanoramaOverlapProxy")]
  public static extern void delete_ICaptureParameterPanoramaOverlapProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterProxy")]
  public static extern void delete_ICaptureParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterSharpnessProxy")]
  public static extern void delete_ICaptureParameterSharpnessProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterVector")]
  public static extern void delete_ICaptureParameterVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterVideoDigitalZoomProxy")]
  public static extern void delete_ICaptureParameterVideoDigitalZoomProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ICaptureParameterVideoQualityProxy")]
  public static extern void delete_ICaptureParameterVideoQualityProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IFocusStateChangedListenerProxy")]
  public static extern void delete_IFocusStateChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IFrameDecoderProxy")]
  public static extern void delete_IFrameDecoderProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IImageCaptureParameterProxy")]
  public static extern void delete_IImageCaptureParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IImageCaptureParameterVector")]
  public static extern void delete_IImageCaptureParameterVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IImageCaptureProxy")]
  public static extern void delete_IImageCaptureProxy(HandleRef jarg1);

  /// <summary>
  /// IImageFormatJpegProxy.Dispose calls this entry and then its base Dispose. Since the shared
  /// flag is cleared before this call, the base never reaches delete_IImageFormatProxy for a JPEG
  /// proxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IImageFormatJpegProxy")]
  public static extern void delete_IImageFormatJpegProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IImageFormatProxy")]
  public static extern void delete_IImageFormatProxy(HandleRef jarg1);

  /// <summary>
  /// Reached from IImagingPropertyProxy.Dispose for every typed image-property proxy, since those
  /// have no Dispose of their own. It runs only for wrappers created owned.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IImagingPropertyProxy")]
  public static extern void delete_IImagingPropertyProxy(HandleRef jarg1);

  /// <summary>
  /// Called by IPanoramaEstimateProxy.Dispose only while that wrapper owns the estimate.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IPanoramaEstimateProxy")]
  public static extern void delete_IPanoramaEstimateProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IPanoramaImageListenerProxy")]
  public static extern void delete_IPanoramaImageListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IPanoramaStateListenerProxy")]
  public static extern void delete_IPanoramaStateListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IPanoramaStatusListenerProxy")]
  public static extern void delete_IPanoramaStatusListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IPanoramicCaptureParameterProxy")]
  public static extern void delete_IPanoramicCaptureParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IPanoramicCaptureParameterVector")]
  public static extern void delete_IPanoramicCaptureParameterVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ISsiVisionProxy")]
  public static extern void delete_ISsiVisionProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IVideoCaptureParameterProxy")]
  public static extern void delete_IVideoCaptureParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IVideoCaptureParameterVector")]
  public static extern void delete_IVideoCaptureParameterVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_IVideoStreamingUpdateListenerProxy")]
  public static extern void delete_IVideoStreamingUpdateListenerProxy(HandleRef jarg1);

  /// <summary>
  /// Called by ImageFormatTypeVector.Dispose only while that wrapper owns the list.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ImageFormatTypeVector")]
  public static extern void delete_ImageFormatTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_PanoramaStateUpdateEventProxy")]
  public static extern void delete_PanoramaStateUpdateEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_PanoramaStatusUpdateEventProxy")]
  public static extern void delete_PanoramaStatusUpdateEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_PanoramaUpdateEventProxy")]
  public static extern void delete_PanoramaUpdateEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_ResolutionVector")]
  public static extern void delete_ResolutionVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_StringVectorVision")]
  public static extern void delete_StringVectorVision(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_VideoStreamModeVector")]
  public static extern void delete_VideoStreamModeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_VideoStreamingUpdateEventProxy")]
  public static extern void delete_VideoStreamingUpdateEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="delete_WhiteBalanceTypeVector")]
  public static extern void delete_WhiteBalanceTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="df")]
  public static extern double df(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="dg")]
  public static extern void dg(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="fl")]
  public static extern void fl(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="fm")]
  public static extern int fm(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="fn")]
  public static extern IntPtr fn(HandleRef jarg1);

  /// <summary>
  /// getSsiVision takes a handle and returns a raw pointer, with ownership left to whichever
  /// wrapper receives it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="getSsiVision")]
  public static extern IntPtr getSsiVision(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ig")]
  public static extern void ig(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ih")]
  public static extern IntPtr ih(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ii")]
  public static extern bool ii(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ij")]
  public static extern int ij(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ik")]
  public static extern void ik(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="jr")]
  public static extern void jr(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="js")]
  public static extern IntPtr js(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="jt")]
  public static extern bool jt(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ju")]
  public static extern int ju(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="jv")]
  public static extern void jv(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="jw")]
  public static extern void jw(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="jx")]
  public static extern IntPtr jx(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="jy")]
  public static extern bool jy(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="jz")]
  public static extern int jz(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ka")]
  public static extern void ka(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ml")]
  public static extern IntPtr ml(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="mm")]
  public static extern IntPtr mm(IntPtr jarg1);

  /// <summary>
  /// new_ entries return raw pointers to new native objects. A wrapper built from one with
  /// cMemoryOwn true is what later calls the corresponding delete_ entry from Dispose.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_CameraInformationVector")]
  public static extern IntPtr new_CameraInformationVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_CaptureParameterTypeVector")]
  public static extern IntPtr new_CaptureParameterTypeVector();

  /// <summary>
  /// Event constructors take their payload by value as an int, or as a handle. The handle form
  /// receives only the pointer, so the argument wrapper is kept reachable during the call only.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_FocusStateChangedEventProxy")]
  public static extern IntPtr new_FocusStateChangedEventProxy(int jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_FrameRateVector")]
  public static extern IntPtr new_FrameRateVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_FrameTypeVector")]
  public static extern IntPtr new_FrameTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_ICaptureParameterVector")]
  public static extern IntPtr new_ICaptureParameterVector();

  /// <summary>
  /// Listener objects come back as raw pointers like the other new_ entries, before any delegate is
  /// connected to them.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_IFocusStateChangedListenerProxy")]
  public static extern IntPtr new_IFocusStateChangedListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_IImageCaptureParameterVector")]
  public static extern IntPtr new_IImageCaptureParameterVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_IPanoramaImageListenerProxy")]
  public static extern IntPtr new_IPanoramaImageListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_IPanoramaStateListenerProxy")]
  public static extern IntPtr new_IPanoramaStateListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_IPanoramaStatusListenerProxy")]
  public static extern IntPtr new_IPanoramaStatusListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_IPanoramicCaptureParameterVector")]
  public static extern IntPtr new_IPanoramicCaptureParameterVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_IVideoCaptureParameterVector")]
  public static extern IntPtr new_IVideoCaptureParameterVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_IVideoStreamingUpdateListenerProxy")]
  public static extern IntPtr new_IVideoStreamingUpdateListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_PanoramaStateUpdateEventProxy")]
  public static extern IntPtr new_PanoramaStateUpdateEventProxy(int jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_PanoramaStatusUpdateEventProxy")]
  public static extern IntPtr new_PanoramaStatusUpdateEventProxy(HandleRef jarg1);

  /// <summary>
  /// Takes a handle and an int, matching the two PanoramaUpdateEventProxy getters above.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_PanoramaUpdateEventProxy")]
  public static extern IntPtr new_PanoramaUpdateEventProxy(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_ResolutionVector")]
  public static extern IntPtr new_ResolutionVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_StringVectorVision")]
  public static extern IntPtr new_StringVectorVision();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_VideoStreamModeVector")]
  public static extern IntPtr new_VideoStreamModeVector();

  /// <summary>
  /// Takes one handle; only its pointer crosses into native code.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_VideoStreamingUpdateEventProxy")]
  public static extern IntPtr new_VideoStreamingUpdateEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="new_WhiteBalanceTypeVector")]
  public static extern IntPtr new_WhiteBalanceTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ni")]
  public static extern IntPtr ni(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="no")]
  public static extern IntPtr no(IntPtr jarg1);
  /// <summary>
  /// From here on, each imaging-property type has three entries: the upcast used by its wrapper's
  /// constructor, the cast from IImagingPropertyProxy, and its own getter.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraImagePropertyCameraIdProxy_SWIGUpcast")]
  public static extern IntPtr ICameraImagePropertyCameraIdProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// IImagingPropertyProxy.getCameraImagePropertyCameraId turns a zero result into null and
  /// anything else into an unowned wrapper.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getCameraImagePropertyCameraId")]
  public static extern IntPtr IImagingPropertyProxy_getCameraImagePropertyCameraId(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraImagePropertyCameraIdProxy_getID")]
  public static extern int ICameraImagePropertyCameraIdProxy_getID(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraImagePropertyOrientationProxy_SWIGUpcast")]
  public static extern IntPtr ICameraImagePropertyOrientationProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getCameraImagePropertyOrientation")]
  public static extern IntPtr IImagingPropertyProxy_getCameraImagePropertyOrientation(HandleRef jarg1);

  /// <summary>
  /// Same string marshaling as StringVectorVision_getitem: ANSI copy, then CoTaskMemFree on the
  /// native buffer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraImagePropertyOrientationProxy_getOrientation")]
  public static extern string ICameraImagePropertyOrientationProxy_getOrientation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyFlipProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyFlipProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyFlip")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyFlip(HandleRef jarg1);

  /// <summary>
  /// IImagePropertyFlipProxy.getFlipType casts this int to FlipTypeProxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyFlipProxy_getFlipType")]
  public static extern int IImagePropertyFlipProxy_getFlipType(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyDigitalZoomStepProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyDigitalZoomStepProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyDigitalZoomStep")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyDigitalZoomStep(HandleRef jarg1);

  /// <summary>
  /// The digital and optical zoom-step getters are separate entries, each called through its own
  /// wrapper's pointer rather than the base pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyDigitalZoomStepProxy_getZoomStep")]
  public static extern int IImagePropertyDigitalZoomStepProxy_getZoomStep(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyOpticalZoomStepProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyOpticalZoomStepProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyOpticalZoomStep")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyOpticalZoomStep(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyOpticalZoomStepProxy_getZoomStep")]
  public static extern int IImagePropertyOpticalZoomStepProxy_getZoomStep(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyWhiteBalanceProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyWhiteBalanceProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The white-balance type getter is declared earlier with the other pre-existing image-format and
  /// property entries; only the upcast and cast are here.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyWhiteBalance")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyWhiteBalance(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyCameraSpecsProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyCameraSpecsProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyCameraSpecs")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyCameraSpecs(HandleRef jarg1);

  /// <summary>
  /// getContractProperty entries take the typed property's handle, which is a zero handle for a
  /// null proxy, and return a pointer the wrapper does not own.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyCameraSpecsProxy_getContractProperty")]
  public static extern IntPtr IImagePropertyCameraSpecsProxy_getContractProperty(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyIntrinsicProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyIntrinsicProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyIntrinsic")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyIntrinsic(HandleRef jarg1);

  /// <summary>
  /// IImagePropertyIntrinsicProxy.getContractProperty wraps this as an unowned
  /// IntrinsicPropertyProxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyIntrinsicProxy_getContractProperty")]
  public static extern IntPtr IImagePropertyIntrinsicProxy_getContractProperty(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyIntrinsicImageProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyIntrinsicImageProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyIntrinsicImage")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyIntrinsicImage(HandleRef jarg1);

  /// <summary>
  /// Wrapped as an unowned ImagePropertyProxy; zero becomes null.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyIntrinsicImageProxy_getContractProperty")]
  public static extern IntPtr IImagePropertyIntrinsicImageProxy_getContractProperty(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyIntrinsicDistortionProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyIntrinsicDistortionProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyIntrinsicDistortion")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyIntrinsicDistortion(HandleRef jarg1);

  /// <summary>
  /// Wrapped as an unowned IntrinsicDistortionPropertyProxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyIntrinsicDistortionProxy_getContractProperty")]
  public static extern IntPtr IImagePropertyIntrinsicDistortionProxy_getContractProperty(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyExtrinsicCameraRelativeToTelescopeProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyExtrinsicCameraRelativeToTelescopeProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyExtrinsicCameraRelativeToTelescope")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyExtrinsicCameraRelativeToTelescope(HandleRef jarg1);

  /// <summary>
  /// Wrapped as an unowned ExtrinsicCameraRelativeToTelescopePropertyProxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyExtrinsicCameraRelativeToTelescopeProxy_getContractProperty")]
  public static extern IntPtr IImagePropertyExtrinsicCameraRelativeToTelescopeProxy_getContractProperty(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy_SWIGUpcast")]
  public static extern IntPtr IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagingPropertyProxy_getImagePropertyExtrinsicTelescopeRelativeToInstrument")]
  public static extern IntPtr IImagingPropertyProxy_getImagePropertyExtrinsicTelescopeRelativeToInstrument(HandleRef jarg1);

  /// <summary>
  /// Wrapped as an unowned ExtrinsicTelescopeRelativeToInstrumentPropertyProxy; zero becomes null.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy_getContractProperty")]
  public static extern IntPtr IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy_getContractProperty(HandleRef jarg1);
  /// <summary>
  /// IImageFormatProxy.getIImageFormatJpeg wraps this result unowned, so the JPEG proxy never
  /// deletes the native format it was cast from.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IImageFormatProxy_getIImageFormatJpeg")]
  public static extern IntPtr IImageFormatProxy_getIImageFormatJpeg(HandleRef jarg1);

  /// <summary>
  /// Both byte arrays are pinned for the call and passed as bare pointers next to two ints. Any
  /// write the native side makes to either array lands directly in the managed buffer while the
  /// call runs.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="IFrameDecoderProxy_DecodeFrame")]
  public static extern int IFrameDecoderProxy_DecodeFrame(HandleRef jarg1, byte[] jarg2, int jarg3, byte[] jarg4, int jarg5);
  /// <summary>
  /// setCommunicator passes a second wrapper's handle. HandleRef keeps that wrapper reachable only
  /// until the call returns, so if native code keeps the pointer, the wrapper must be kept alive
  /// separately.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Vision", EntryPoint="ICameraFeatureVideoProxy_setCommunicator")]
  public static extern void ICameraFeatureVideoProxy_setCommunicator(HandleRef jarg1, HandleRef jarg2);
}
}
