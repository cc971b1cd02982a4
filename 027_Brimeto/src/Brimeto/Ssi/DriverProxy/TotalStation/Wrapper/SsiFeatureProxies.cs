// The SWIG proxies of the native total-station feature interfaces that the sensor's adapters wrap;
// each is reached from the sensor's interface proxy through its static getter.
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;

/// <summary>The native interface of the idle angles: the instrument's angles while it is not measuring.</summary>
public class ISsiIdleAnglesProxy : ISsiInterfaceProxy {
  /// <summary>
  /// Pointer of this exact type, used by the idle angle calls, while the base holds the pointer
  /// converted to the general interface.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Internal, so code outside this assembly reaches the proxy only through getSsiIdleAngles. The
  /// native bindings convert the pointer to the base interface's address before the base stores it
  /// together with the ownership flag.
  /// </summary>
  internal ISsiIdleAnglesProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiIdleAnglesProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public virtual SphericalAnglesProxy getIdleAngles() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiIdleAnglesProxy_getIdleAngles(swigCPtr);
    // Each call yields a new angles wrapper that the caller owns and should dispose; a zero
    // pointer becomes null.
    SphericalAnglesProxy ret = (cPtr == IntPtr.Zero) ? null : new SphericalAnglesProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The stream is started on the native side, and this wrapper keeps no record of whether
  /// streaming is on, so pair this call with stopStreamingIdleAngles.
  /// </summary>
  public virtual void startStreamingIdleAngles() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiIdleAnglesProxy_startStreamingIdleAngles(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void stopStreamingIdleAngles() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiIdleAnglesProxy_stopStreamingIdleAngles(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// Converts the general interface to the idle angles interface on the native side; a null iObj is
  /// passed as a zero pointer. A zero result becomes null. A non-zero result has cMemoryOwn false,
  /// so disposing it leaves the interface alive.
  /// </summary>
  public static ISsiIdleAnglesProxy getSsiIdleAngles(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiIdleAnglesProxy_getSsiIdleAngles(ISsiInterfaceProxy.getCPtr(iObj));
    ISsiIdleAnglesProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiIdleAnglesProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of the telescope face.</summary>
public class ISsiFaceProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// Internal like the other feature proxies here, so this proxy is obtained through getSsiFace.
  /// </summary>
  internal ISsiFaceProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiFaceProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public virtual InstrumentFaceVector listSupportedInstrumentFaces() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiFaceProxy_listSupportedInstrumentFaces(swigCPtr);
    // Unlike the calls that check for a zero pointer, this one always wraps the result, so the
    // caller always gets a vector object and owns it.
    InstrumentFaceVector ret = new InstrumentFaceVector(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual InstrumentFaceProxy getFace() {
    // The face arrives as an integer and is cast to the managed enum without a range check.
    InstrumentFaceProxy ret = (InstrumentFaceProxy)global::TotalStationTargets.NativeBindings.CSharp_ISsiFaceProxy_getFace(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Takes no argument, so the native side chooses the face to change to; call getFace afterwards
  /// to read the current face.
  /// </summary>
  public virtual void changeFace() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiFaceProxy_changeFace(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// Returns a view built with cMemoryOwn false, or null when the native side yields no face
  /// interface behind iObj.
  /// </summary>
  public static ISsiFaceProxy getSsiFace(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiFaceProxy_getSsiFace(ISsiInterfaceProxy.getCPtr(iObj));
    ISsiFaceProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiFaceProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of turning the instrument by joystick.</summary>
public class ISsiJoystickProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiJoystickProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiJoystickProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The turning state arrives as an integer cast to the enum, with no range check.
  /// </summary>
  public virtual TurningStateProxy getTurningState() {
    TurningStateProxy ret = (TurningStateProxy)global::TotalStationTargets.NativeBindings.CSharp_ISsiJoystickProxy_getTurningState(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual JoystickTurnTypeVector listSupportedTurnTypes() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiJoystickProxy_listSupportedTurnTypes(swigCPtr);
    // The vector is always wrapped, even when the pointer is zero, and the caller owns it.
    JoystickTurnTypeVector ret = new JoystickTurnTypeVector(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// A turn is created for one of the types from listSupportedTurnTypes, started with startJoystick
  /// and ended with stopJoystick. The turn is owned by the caller, and it stays owned after
  /// startJoystick because that call passes only its handle.
  /// </summary>
  public virtual IJoystickTurnProxy createTurn(JoystickTurnTypeProxy turnType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiJoystickProxy_createTurn(swigCPtr, (int)turnType);
    IJoystickTurnProxy ret = (cPtr == IntPtr.Zero) ? null : new IJoystickTurnProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// A null turn is passed as a zero pointer; this proxy keeps no reference to the turn wrapper.
  /// </summary>
  public virtual void startJoystick(IJoystickTurnProxy turn) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiJoystickProxy_startJoystick(swigCPtr, IJoystickTurnProxy.getCPtr(turn));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void stopJoystick() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiJoystickProxy_stopJoystick(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// Returns a view that does not own the joystick interface, or null when the native side yields a
  /// zero pointer for iObj.
  /// </summary>
  public static ISsiJoystickProxy getSsiJoystick(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiJoystickProxy_getSsiJoystick(ISsiInterfaceProxy.getCPtr(iObj));
    ISsiJoystickProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiJoystickProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of measuring angles and distances.</summary>
public class ISsiMeasurementProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiMeasurementProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurementProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The state arrives as an integer cast to the enum, with no range check.
  /// </summary>
  public virtual MeasurementStateProxy getMeasurementState() {
    MeasurementStateProxy ret = (MeasurementStateProxy)global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurementProxy_getMeasurementState(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual MeasurementTypeVector listSupportedMeasurementTypes() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurementProxy_listSupportedMeasurementTypes(swigCPtr);
    // Always wrapped, even for a zero pointer; the caller owns the vector of measurement types.
    MeasurementTypeVector ret = new MeasurementTypeVector(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Both enums cross as integers, and the native side decides whether this pairing of measurement
  /// type and parameter type is supported. A caller checks this before createMeasurementParameter
  /// and measure.
  /// </summary>
  public virtual bool isSupported(MeasurementTypeProxy measurementType, MeasurementParameterTypeProxy parameterType) {
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurementProxy_isSupported(swigCPtr, (int)measurementType, (int)parameterType);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual IMeasurementParameterProxy createMeasurementParameter(MeasurementParameterTypeProxy parameterType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurementProxy_createMeasurementParameter(swigCPtr, (int)parameterType);
    // Returns an owned parameter, or null when the pointer is zero. Disposing the parameter
    // deletes the native parameter, so it must stay undisposed until any measure call that uses
    // its pointer has returned.
    IMeasurementParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new IMeasurementParameterProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual TSObservationContainerProxy measure(MeasurementTypeProxy measurementType, IntPtr[] parameters) {
    // parameters must not be null, because its Length is read to tell the native side how many
    // pointers follow; an empty array passes a count of zero. Raw pointers do not keep their
    // wrappers alive the way a HandleRef does, so the caller must keep each parameter wrapper
    // referenced until this call returns.
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurementProxy_measure(swigCPtr, (int)measurementType, parameters, parameters.Length);
    // The observations come back in a container that the caller owns; a zero pointer gives null.
    TSObservationContainerProxy ret = (cPtr == IntPtr.Zero) ? null : new TSObservationContainerProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void cancelMeasure() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurementProxy_cancelMeasure(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// Returns a view with cMemoryOwn false, or null when iObj has no measurement interface on the
  /// native side.
  /// </summary>
  public static ISsiMeasurementProxy getSsiMeasurement(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurementProxy_getSsiMeasurement(ISsiInterfaceProxy.getCPtr(iObj));
    ISsiMeasurementProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiMeasurementProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of measuring a list of points.</summary>
public class ISsiMeasurePointsProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiMeasurePointsProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurePointsProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Checks only the parameter type, unlike ISsiMeasurementProxy.isSupported, which also takes a
  /// measurement type.
  /// </summary>
  public virtual bool isSupported(MeasurementParameterTypeProxy parameterType) {
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurePointsProxy_isSupported(swigCPtr, (int)parameterType);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual IMeasurementParameterProxy createMeasurementParameter(MeasurementParameterTypeProxy parameterType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurePointsProxy_createMeasurementParameter(swigCPtr, (int)parameterType);
    // The caller owns the new parameter; a zero pointer gives null.
    IMeasurementParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new IMeasurementParameterProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void measure(IntPtr[] parameters) {
    // The same array rules apply as in ISsiMeasurementProxy.measure: parameters must not be null,
    // and its wrappers must stay referenced during the call. This method returns nothing, so
    // results of this call are not delivered through its return value.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurePointsProxy_measure(swigCPtr, parameters, parameters.Length);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void cancelMeasure() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurePointsProxy_cancelMeasure(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiMeasurePointsProxy getSsiMeasurePoints(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiMeasurePointsProxy_getSsiMeasurePoints(ISsiInterfaceProxy.getCPtr(iObj));
    // Returns a view that does not own the native interface, or null for a zero pointer.
    ISsiMeasurePointsProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiMeasurePointsProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of searching a target.</summary>
public class ISsiSearchProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiSearchProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public virtual void addSearchStateChangedListener(ISearchStateChangedListenerProxy listener) {
    // Only the listener's handle is passed; this proxy keeps no reference to the listener object
    // after the call.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_addSearchStateChangedListener(swigCPtr, ISearchStateChangedListenerProxy.GetHandleRef(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeSearchStateChangedListener(ISearchStateChangedListenerProxy listener) {
    // The listener is passed by handle, the same way as in the add call.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_removeSearchStateChangedListener(swigCPtr, ISearchStateChangedListenerProxy.GetHandleRef(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual SearchParameterTypeVector listSupportedSearchParameterTypes() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_listSupportedSearchParameterTypes(swigCPtr);
    // Always wrapped, even for a zero pointer; the caller owns the vector of parameter types.
    SearchParameterTypeVector ret = new SearchParameterTypeVector(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual ISearchParameterProxy createParameter(SearchParameterTypeProxy parameterType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_createParameter(swigCPtr, (int)parameterType);
    // Creates an owned parameter for a type taken from listSupportedSearchParameterTypes, or
    // returns null for a zero pointer. The parameter can be passed to search or collected with
    // others in a SearchParameterVector.
    ISearchParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new ISearchParameterProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isTargetSupported(ITargetProxy target) {
    // The target crosses by handle; a null target is passed as a zero pointer.
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_isTargetSupported(swigCPtr, ITargetProxy.GetHandleRef(target));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void search(ISearchParameterProxy parameter) {
    // Only the parameter's handle is passed, so the caller keeps ownership of the parameter
    // wrapper and is the one to dispose it.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_search(swigCPtr, ISearchParameterProxy.getCPtr(parameter));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void cancelSearch() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_cancelSearch(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiSearchProxy getSsiSearch(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiSearchProxy_getSsiSearch(ISsiInterfaceProxy.getCPtr(iObj));
    // Returns a view with cMemoryOwn false, or null when the native side yields no search
    // interface.
    ISsiSearchProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiSearchProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of turning the instrument to given angles.</summary>
public class ISsiServoProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiServoProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public virtual bool isSupported(TurnToParameterTypeProxy parameterType) {
    // Checks a turn-to parameter type on its own; isFeatureSupported checks a feature type in
    // combination with a parameter type.
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_isSupported(swigCPtr, (int)parameterType);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isFeatureSupported(TurnToParameterTypeProxy parameterType, TurnToFeatureTypeProxy featureType) {
    // Both enums cross as their integer values.
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_isFeatureSupported(swigCPtr, (int)parameterType, (int)featureType);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual ITurnToParameterProxy createTurnToParameter(TurnToParameterTypeProxy parameterType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_createTurnToParameter(swigCPtr, (int)parameterType);
    // Returns an owned ITurnToParameterProxy, or null for a zero pointer; its
    // getTurnToParameterType and getTurnToParameterVerticalAngle lead to the specific parameter
    // form.
    ITurnToParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new ITurnToParameterProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual ITurnToFeatureProxy createTurnToFeature(TurnToFeatureTypeProxy featureType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_createTurnToFeature(swigCPtr, (int)featureType);
    // The caller owns the new feature, and disposing it deletes the native feature; a zero pointer
    // gives null.
    ITurnToFeatureProxy ret = (cPtr == IntPtr.Zero) ? null : new ITurnToFeatureProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void turnTo(TurnToSettingsProxy settings) {
    // The settings cross by handle; a null settings object is passed as a zero pointer.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_turnTo(swigCPtr, TurnToSettingsProxy.GetHandleRef(settings));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>Turns to the given horizontal and vertical angle, in radians.</summary>
  public virtual void turnToAngles(double horizontalAngle, double verticalAngle) {
    // Takes the two angles directly, with no parameter objects to create or dispose; both are
    // passed through unchanged.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_turnToAngles(swigCPtr, horizontalAngle, verticalAngle);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void cancelTurnTo() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_cancelTurnTo(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiServoProxy getSsiServo(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiServoProxy_getSsiServo(ISsiInterfaceProxy.getCPtr(iObj));
    // Returns a view that does not own the servo interface, or null when the pointer is zero.
    ISsiServoProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiServoProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of the reticle illumination.</summary>
public class ISsiReticleProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiReticleProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiReticleProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public virtual int getReticleBrightness() {
    // The brightness level is returned as the native side reports it.
    int ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiReticleProxy_getReticleBrightness(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setReticleBrightness(int level) {
    // The level is passed through unchanged, with no range check in this wrapper.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiReticleProxy_setReticleBrightness(swigCPtr, level);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiReticleProxy getSsiReticle(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiReticleProxy_getSsiReticle(ISsiInterfaceProxy.getCPtr(iObj));
    // Returns a view with cMemoryOwn false, or null when iObj has no reticle interface.
    ISsiReticleProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiReticleProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of the laser plummet.</summary>
public class ISsiLaserPlummetProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiLaserPlummetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiLaserPlummetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public virtual int getBrightness() {
    int ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiLaserPlummetProxy_getBrightness(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setBrightness(int brightness) {
    // The brightness is passed through unchanged; this wrapper makes no range check.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiLaserPlummetProxy_setBrightness(swigCPtr, brightness);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiLaserPlummetProxy getSsiLaserPlummet(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiLaserPlummetProxy_getSsiLaserPlummet(ISsiInterfaceProxy.getCPtr(iObj));
    // Returns a view that does not own the plummet interface, or null for a zero pointer.
    ISsiLaserPlummetProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiLaserPlummetProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of the horizontal angle offset.</summary>
public class ISsiHorizontalAngleAdjustmentProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiHorizontalAngleAdjustmentProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiHorizontalAngleAdjustmentProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public virtual double getHorizontalAngleOffset() {
    // Returns the offset currently held on the native side, as a double, with no unit conversion
    // here.
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiHorizontalAngleAdjustmentProxy_getHorizontalAngleOffset(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setHorizontalAngleOffset(double offset) {
    // The offset is passed unchanged; this wrapper neither normalises it nor checks its range.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiHorizontalAngleAdjustmentProxy_setHorizontalAngleOffset(swigCPtr, offset);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiHorizontalAngleAdjustmentProxy getSsiHorizontalAngleAdjustment(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiHorizontalAngleAdjustmentProxy_getSsiHorizontalAngleAdjustment(ISsiInterfaceProxy.getCPtr(iObj));
    // Returns a view with cMemoryOwn false, or null when the native side yields no adjustment
    // interface.
    ISsiHorizontalAngleAdjustmentProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiHorizontalAngleAdjustmentProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of the instrument display (beta).</summary>
public class ISsiDisplayProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiDisplayProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiDisplayProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static ISsiDisplayProxy getSsiDisplay(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiDisplayProxy_getSsiDisplay(ISsiInterfaceProxy.getCPtr(iObj));
    // Returns a view that does not own the display interface, or null when the pointer is zero.
    ISsiDisplayProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiDisplayProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>The native interface of the link quality (beta).</summary>
public class ISsiCommunicationQualityProxy : ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiCommunicationQualityProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiCommunicationQualityProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static ISsiCommunicationQualityProxy getSsiCommunicationQuality(ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiCommunicationQualityProxy_getSsiCommunicationQuality(ISsiInterfaceProxy.getCPtr(iObj));
    // Returns a view with cMemoryOwn false, or null when iObj has no communication quality
    // interface on the native side.
    ISsiCommunicationQualityProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiCommunicationQualityProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
