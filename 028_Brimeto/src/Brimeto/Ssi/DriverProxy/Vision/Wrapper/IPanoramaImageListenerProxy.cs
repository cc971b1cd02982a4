/*
 * Lets native code deliver panorama update events to a managed subclass and lets managed code
 * forward such events to the native listener. The parameterless constructor creates the native
 * object, throws any pending native exception, then connects: it allocates a GCHandle to itself,
 * registers that handle in a static dictionary keyed by the native address if a subclass overrides
 * onPanoramaUpdate, and passes one static delegate to native code. When native code fires, the
 * static callback finds the wrapper by address and calls its virtual handler. Dispose undoes this
 * in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
using System;
using System.Runtime.InteropServices;

public class IPanoramaImageListenerProxy : IDisposable {
  /// <summary>
  /// Native address wrapped in a HandleRef so this wrapper stays reachable during each native call;
  /// Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; Dispose clears it before deleting,
  /// so the deletion runs once.
  /// </summary>
  protected bool swigCMemOwn;
  
  /// <summary>
  /// Held in a static field so the delegate is not collected while native code keeps its function
  /// pointer; one delegate serves every instance.
  /// </summary>
  private static SwigDelegateIPanoramaImageListenerProxy_0 swigCSharpCallbackonPanoramaUpdatepanoramaUpdate = new SwigDelegateIPanoramaImageListenerProxy_0(SwigDirectorCallbackPanoramaUpdatepanoramaUpdate);
  /// <summary>
  /// Maps a native listener address to the handle of its managed wrapper; every access locks on the
  /// dictionary itself.
  /// </summary>
  private static System.Collections.Generic.Dictionary<System.IntPtr, GCHandle> swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary = new System.Collections.Generic.Dictionary<System.IntPtr, GCHandle>();
  
  
private GCHandle swigCSharpCallbackonPanoramaUpdatepanoramaUpdateHandle;


  /// <summary>
  /// With cMemoryOwn false, Dispose only zeroes the pointer and leaves the native object alive, as
  /// the callback does for event wrappers.
  /// </summary>
  public IPanoramaImageListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero pointer, so native calls receive null instead of failing here.
  /// </summary>
  public static HandleRef getCPtr(IPanoramaImageListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  
  ~IPanoramaImageListenerProxy() {  
    Dispose();
  }
  
  /// <summary>
  /// Example: on an owned instance the first call unregisters, frees the handle, deletes the native
  /// object and zeroes the pointer; a second call sees zero and only suppresses finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          swigReleaseCallBack();
          NativeMethods.delete_IPanoramaImageListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
/// <summary>
/// Two wrappers are equal when they hold the same native address, whatever their ownership.
/// </summary>
public override bool Equals(object obj) {
		IPanoramaImageListenerProxy other = obj as IPanoramaImageListenerProxy;
		if (other == null)
			return false;
		return swigCPtr.Handle.ToInt64() == other.swigCPtr.Handle.ToInt64();
}

/// <summary>
/// Hash is the address truncated to int, so wrappers that are equal by address hash the same.
/// </summary>
public override int GetHashCode() {
		return (int) ((IntPtr)swigCPtr.Handle).ToInt64();
	}

  /// <summary>
  /// The native object is created before this body runs; the exception check comes before
  /// connecting, so a failed creation is never registered.
  /// </summary>
  public IPanoramaImageListenerProxy() : this(NativeMethods.new_IPanoramaImageListenerProxy(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    swigDirectorConnect();
  }

  /// <summary>
  /// The base version forwards the event to the native listener; callbacks from native code reach
  /// it only through a subclass override.
  /// </summary>
  public virtual void onPanoramaUpdate(PanoramaUpdateEventProxy panoramaUpdate)	{
    NativeMethods.IPanoramaImageListenerProxy_onPanoramaUpdate(swigCPtr, PanoramaUpdateEventProxy.getCPtr(panoramaUpdate));
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  /// <summary>
  /// Exact parameter list that SwigDerivedClassHasMethod matches against to detect an override.
  /// </summary>
  private static readonly Type[] swigMethodTypesVisionIPanoramaImageListenerProxy = new Type[] { typeof(PanoramaUpdateEventProxy) };

  public delegate void SwigDelegateIPanoramaImageListenerProxy_0(IntPtr intPtr, IntPtr panoramaUpdate);
  

  private void swigDirectorConnect() {
    IPanoramaImageListenerProxy obj = this;
    this.swigCSharpCallbackonPanoramaUpdatepanoramaUpdateHandle = GCHandle.Alloc(this);
    // Only a subclass that overrides onPanoramaUpdate is registered; otherwise native calls find
    // no entry and are ignored.
    if (obj.SwigDerivedClassHasMethod("onPanoramaUpdate", swigMethodTypesVisionIPanoramaImageListenerProxy)) {
      System.Collections.Generic.Dictionary<IntPtr,GCHandle> swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary = IPanoramaImageListenerProxy.swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary;
      lock (swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary) {
        swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary.Add(swigCPtr.Handle, obj.swigCSharpCallbackonPanoramaUpdatepanoramaUpdateHandle);
      }
    }
    NativeMethods.IPanoramaImageListenerProxy_director_connect(swigCPtr, swigCSharpCallbackonPanoramaUpdatepanoramaUpdate);
  }

  private void swigReleaseCallBack() {
    Dictionary<IntPtr,GCHandle> swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary = IPanoramaImageListenerProxy.swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary;
    lock (swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary) {
      swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary.Remove(swigCPtr.Handle);
      if (this.swigCSharpCallbackonPanoramaUpdatepanoramaUpdateHandle.IsAllocated)
        this.swigCSharpCallbackonPanoramaUpdatepanoramaUpdateHandle.Free();
    }
  }

  /// <summary>
  /// intPtr is the native listener address, the same key that swigDirectorConnect stored.
  /// </summary>
  private static void SwigDirectorCallbackPanoramaUpdatepanoramaUpdate(IntPtr intPtr, IntPtr panoramaUpdate) {
    GCHandle swigCSharpCallbackonPanoramaUpdatepanoramaUpdateHandle;
    lock (swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary) {
      if (!IPanoramaImageListenerProxy.swigCSharpCallbackonPanoramaUpdatepanoramaUpdateDictionary.TryGetValue(intPtr, out swigCSharpCallbackonPanoramaUpdatepanoramaUpdateHandle)) return;
      ((IPanoramaImageListenerProxy) swigCSharpCallbackonPanoramaUpdatepanoramaUpdateHandle.Target).onPanoramaUpdate(new PanoramaUpdateEventProxy(panoramaUpdate, false));
    }
  }
  
  /// <summary>
  /// Searches public and non-public instance methods of the runtime type for one with this name and
  /// exactly these parameter types, in order; the first match found is the one checked.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    MethodInfo methodInfo = GetType().GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                                     .FirstOrDefault (m => 
                                     {
		                                if (m.Name != methodName)
		                                    return false;
			
		                                var parameters = m.GetParameters ();
		                                if (parameters == null || parameters.Length != methodTypes.Length)
		                                    return false;
		
		                                bool allMatch = true;
		                                for (int paramIdx = 0; paramIdx < parameters.Length; paramIdx++)
			                                if (parameters[paramIdx].ParameterType != methodTypes[paramIdx]) {
				                                allMatch = false;
				                                break;
			                                }
		
		                                return allMatch;
	                                 });
    
    // The method must be declared on a subclass; a match declared on this class or an unrelated
    // base type does not count.
    return methodInfo != null && methodInfo.DeclaringType.IsSubclassOf(typeof(IPanoramaImageListenerProxy));
  }
  
}

}
