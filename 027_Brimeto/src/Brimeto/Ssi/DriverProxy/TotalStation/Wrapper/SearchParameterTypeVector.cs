/*
 * Gives a read-only, enumerable view over a native vector of search parameter values. Count and
 * the indexer go through Size and getitem, which call the native vector and convert each int
 * result by cast to SearchParameterTypeProxy. The nested enumerator walks indices from 0 to Count
 * - 1, reading Count again at each step and caching the current item. Ownership and disposal
 * follow the same flag-and-pointer scheme as the other wrapper classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
  public class SearchParameterTypeVector : IEnumerable<SearchParameterTypeProxy>, IEnumerable
  {
    /// <summary>
    /// Native pointer to the vector, paired with this wrapper; it is reset to a zero pointer by
    /// Dispose.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// When true, Dispose deletes the native vector.
    /// </summary>
    protected bool swigCMemOwn;

    internal SearchParameterTypeVector(IntPtr cPtr, bool cMemoryOwn)
    {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef((object) this, cPtr);
    }

    internal static HandleRef GetHandleRef(SearchParameterTypeVector obj)
    {
      if (obj == null)
        return new HandleRef((object) null, IntPtr.Zero);
      else
        return obj.swigCPtr;
    }

    ~SearchParameterTypeVector()
    {
      this.Dispose();
    }

    public virtual void Dispose()
    {
      lock (this)
      {
        // A zero handle means the wrapper is already disposed, so a second call does nothing.
        if (this.swigCPtr.Handle != IntPtr.Zero)
        {
          if (this.swigCMemOwn)
          {
            // The flag is cleared before the delete so the vector cannot be freed twice.
            this.swigCMemOwn = false;
            NativeBindings.CSharp_delete_SearchParameterTypeVector(this.swigCPtr);
          }
          this.swigCPtr = new HandleRef((object) null, IntPtr.Zero);
        }
        GC.SuppressFinalize((object) this);
      }
    }

    public SearchParameterTypeProxy this[int index]
    {
      get
      {
        return this.getitem(index);
      }
    }

    public int Count
    {
      get
      {
        // Size returns a uint, and this unchecked cast turns any size above int.MaxValue into a
        // negative count.
        return (int) this.Size();
      }
    }

    IEnumerator<SearchParameterTypeProxy> IEnumerable<SearchParameterTypeProxy>.GetEnumerator()
    {
      return (IEnumerator<SearchParameterTypeProxy>) new SearchParameterTypeVector.SearchParameterTypeVectorEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return (IEnumerator) new SearchParameterTypeVector.SearchParameterTypeVectorEnumerator(this);
    }

    public SearchParameterTypeVector.SearchParameterTypeVectorEnumerator GetEnumerator()
    {
      return new SearchParameterTypeVector.SearchParameterTypeVectorEnumerator(this);
    }

    public uint Size()
    {
      uint num = NativeBindings.CSharp_SearchParameterTypeVector_size(this.swigCPtr);
      if (NativeBindings.PendingException.IsPending)
        throw NativeBindings.PendingException.TakePendingException();
      else
        return num;
    }

    public SearchParameterTypeProxy getitem(int index)
    {
      // The index is not checked here; it goes straight to the native call, and any error flagged
      // there is thrown below.
      int num = NativeBindings.CSharp_SearchParameterTypeVector_getitem(this.swigCPtr, index);
      if (NativeBindings.PendingException.IsPending)
        throw NativeBindings.PendingException.TakePendingException();
      else
        return (SearchParameterTypeProxy) num;
    }

    public SearchParameterTypeVector()
      : this(NativeBindings.CSharp_new_SearchParameterTypeVector(), true)
    {
      if (!NativeBindings.PendingException.IsPending)
        return;
      throw NativeBindings.PendingException.TakePendingException();
    }

    public sealed class SearchParameterTypeVectorEnumerator : IEnumerator<SearchParameterTypeProxy>, IDisposable, IEnumerator
    {
      private SearchParameterTypeVector collectionRef;
      private int currentIndex;
      private object currentObject;

      public SearchParameterTypeVectorEnumerator(SearchParameterTypeVector collection)
      {
        this.collectionRef = collection;
        // Index -1 marks the position before the first item, which is where the enumerator starts,
        // Reset returns it and Dispose leaves it.
        this.currentIndex = -1;
        this.currentObject = (object) null;
      }

      public SearchParameterTypeProxy Current
      {
        get
        {
          if (currentIndex == -1)
            throw new InvalidOperationException("Enumeration not started.");
          // Because MoveNext never steps past the last index, this only fires if Count shrinks
          // during enumeration; for 2 items, a third MoveNext returns false and leaves the index
          // at 1, so Current still returns the second item.
          if (currentIndex > this.collectionRef.Count - 1)
            throw new InvalidOperationException("Enumeration finished.");
          else
            return (SearchParameterTypeProxy) this.currentObject;
        }
      }

      object IEnumerator.Current
      {
        get
        {
          return (object) this.Current;
        }
      }

      public bool MoveNext()
      {
        // Count is read again on every step, so each MoveNext makes one native size call and,
        // while items remain, one getitem call.
        int count = this.collectionRef.Count;
        bool flag = this.currentIndex + 1 < count;
        if (flag)
        {
          ++this.currentIndex;
          // The item is cached so that Current does not call the native vector again.
          this.currentObject = (object) this.collectionRef[this.currentIndex];
        }
        return flag;
      }

      public void Reset()
      {
        this.currentIndex = -1;
        this.currentObject = (object) null;
      }

      /// <summary>
      /// Only resets the enumerator's position; the vector itself is not disposed.
      /// </summary>
      public void Dispose()
      {
        this.currentIndex = -1;
        this.currentObject = (object) null;
      }
    }
  }
}
