/*
 * Wraps a native rectangle that is reached only through a stored pointer. Every constructor,
 * getter and setter calls a NativeBindings function with that pointer and then checks
 * NativeBindings.PendingException, throwing the pending exception if one was flagged during the
 * call. The swigCMemOwn flag decides whether Dispose deletes the native object, and the finalizer
 * runs the same Dispose path. Equality and hashing use the native address rather than the X, Y,
 * Width and Height values.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
  public class RectangleProxy : IDisposable
  {
    /// <summary>
    /// Pairs the native pointer with this wrapper so the wrapper stays reachable while a native
    /// call is using it; Dispose resets it to a zero pointer.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// True only when this wrapper must delete the native object; both public constructors pass
    /// true.
    /// </summary>
    protected bool swigCMemOwn;

    /// <summary>
    /// Wraps an existing pointer as is; with cMemoryOwn false, Dispose leaves the native object
    /// alone.
    /// </summary>
    internal RectangleProxy(IntPtr cPtr, bool cMemoryOwn)
    {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef((object) this, cPtr);
    }

    /// <summary>
    /// A null wrapper maps to a zero pointer, so native calls receive a null pointer instead of
    /// this method throwing.
    /// </summary>
    internal static HandleRef GetHandleRef(RectangleProxy obj)
    {
      if (obj == null)
        return new HandleRef((object) null, IntPtr.Zero);
      else
        return obj.swigCPtr;
    }

    /// <summary>
    /// An owning wrapper that was never disposed still frees its native object here.
    /// </summary>
    ~RectangleProxy()
    {
      this.Dispose();
    }

    public virtual void Dispose()
    {
      lock (this)
      {
        // A zero handle means the wrapper is already disposed, so a second Dispose call does
        // nothing.
        if (this.swigCPtr.Handle != IntPtr.Zero)
        {
          if (this.swigCMemOwn)
          {
            // The flag is cleared before the delete, so no later pass can delete the same object
            // again.
            this.swigCMemOwn = false;
            NativeBindings.CSharp_delete_RectangleProxy(this.swigCPtr);
          }
          // The pointer is cleared for non-owning wrappers too, so later property calls pass a
          // zero pointer.
          this.swigCPtr = new HandleRef((object) null, IntPtr.Zero);
        }
        GC.SuppressFinalize((object) this);
      }
    }

    /// <summary>
    /// Two wrappers are equal when they hold the same address, for example an owning and a
    /// non-owning wrapper of one pointer; after Dispose every wrapper holds address 0.
    /// </summary>
    public override bool Equals(object obj)
    {
      RectangleProxy rectangleProxy = obj as RectangleProxy;
      if (rectangleProxy != null)
      {
        IntPtr handle = rectangleProxy.swigCPtr.Handle;
        long int64_1 = handle.ToInt64();
        handle = this.swigCPtr.Handle;
        long int64_2 = handle.ToInt64();
        return int64_1 == int64_2;
      }
      else
        return false;
    }

    public override int GetHashCode()
    {
      // Keeps only the low 32 bits of the address, so equal addresses always give equal hashes,
      // matching Equals.
      return (int) this.swigCPtr.Handle.ToInt64();
    }

    public RectangleProxy()
      : this(NativeBindings.CSharp_new_RectangleProxy__SWIG_0(), true)
    {
      // The wrapper already holds the new pointer when this throws.
      if (!NativeBindings.PendingException.IsPending)
        return;
      throw NativeBindings.PendingException.TakePendingException();
    }

    public RectangleProxy(int x, int y, int width, int height)
      : this(NativeBindings.CSharp_new_RectangleProxy__SWIG_1(x, y, width, height), true)
    {
      if (!NativeBindings.PendingException.IsPending)
        return;
      throw NativeBindings.PendingException.TakePendingException();
    }

    public int X
    {
      get
      {
        // The value is read first and is discarded if the native side flagged an error during the
        // read.
        int num = NativeBindings.CSharp_RectangleProxy_X_get(this.swigCPtr);
        if (NativeBindings.PendingException.IsPending)
          throw NativeBindings.PendingException.TakePendingException();
        else
          return num;
      }
      set
      {
        // The pending check runs after the write, so a failed write still throws here.
        NativeBindings.CSharp_RectangleProxy_X_set(this.swigCPtr, value);
        if (NativeBindings.PendingException.IsPending)
          throw NativeBindings.PendingException.TakePendingException();
      }
    }

    public int Y
    {
      get
      {
        int num = NativeBindings.CSharp_RectangleProxy_Y_get(this.swigCPtr);
        if (NativeBindings.PendingException.IsPending)
          throw NativeBindings.PendingException.TakePendingException();
        else
          return num;
      }
      set
      {
        NativeBindings.CSharp_RectangleProxy_Y_set(this.swigCPtr, value);
        if (NativeBindings.PendingException.IsPending)
          throw NativeBindings.PendingException.TakePendingException();
      }
    }

    public int Width
    {
      get
      {
        int num = NativeBindings.CSharp_RectangleProxy_Width_get(this.swigCPtr);
        if (NativeBindings.PendingException.IsPending)
          throw NativeBindings.PendingException.TakePendingException();
        else
          return num;
      }
      set
      {
        NativeBindings.CSharp_RectangleProxy_Width_set(this.swigCPtr, value);
        if (NativeBindings.PendingException.IsPending)
          throw NativeBindings.PendingException.TakePendingException();
      }
    }

    public int Height
    {
      get
      {
        int num = NativeBindings.CSharp_RectangleProxy_Height_get(this.swigCPtr);
        if (NativeBindings.PendingException.IsPending)
          throw NativeBindings.PendingException.TakePendingException();
        else
          return num;
      }
      set
      {
        NativeBindings.CSharp_RectangleProxy_Height_set(this.swigCPtr, value);
        if (NativeBindings.PendingException.IsPending)
          throw NativeBindings.PendingException.TakePendingException();
      }
    }
  }
}
