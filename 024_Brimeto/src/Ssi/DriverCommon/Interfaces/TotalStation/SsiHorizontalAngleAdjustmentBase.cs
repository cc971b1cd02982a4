/*
 * Abstract base for horizontal angle offset drivers. A subclass supplies synchronous
 * SetHorizontalAngleOffset and GetHorizontalAngleOffset, and the Begin/End pairs route them
 * through AsyncHelper so callers get the asynchronous pattern without more code. Each End method
 * expects the IAsyncResult that its own Begin call returned.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    /// <summary>
    /// Base class for use by driver layers to implement Horizontal Angle Adjustment
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiHorizontalAngleAdjustment" />
    public abstract class SsiHorizontalAngleAdjustmentBase : ISsiHorizontalAngleAdjustment
    {
        #region ISsiInterface Implementation
        /// <summary>
        /// Fixed, non-virtual tag that identifies this object as the horizontal angle adjustment
        /// interface, so subclasses cannot override it.
        /// </summary>
        public Brimeto.Ssi.InterfaceType InterfaceType => InterfaceTypeTotalStation.HorizontalAngleAdjustment;
        #endregion

        #region ISsiHorizontalAngleAdjustment Implementation
        public abstract void SetHorizontalAngleOffset(double horizontalAngleOffset);
        public virtual IAsyncResult BeginSetHorizontalAngleOffset(double horizontalAngleOffset, AsyncCallback callback, object state)
        {
            // The offset is handed to AsyncHelper together with the method, so this value is the
            // argument SetHorizontalAngleOffset is called with.
            return AsyncHelper.BeginMethod<double>(SetHorizontalAngleOffset, horizontalAngleOffset, callback, state);
        }

        public virtual IAsyncResult BeginSetHorizontalAngleOffset(double horizontalAngleOffset, AsyncCallback callback)
        {
            // Same as the three-argument overload, with a null state object.
            return BeginSetHorizontalAngleOffset(horizontalAngleOffset, callback, null);
        }

        public virtual void EndSetHorizontalAngleOffset(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public abstract double GetHorizontalAngleOffset();
        public virtual IAsyncResult BeginGetHorizontalAngleOffset(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod<double>(GetHorizontalAngleOffset, callback, state);
        }

        public virtual IAsyncResult BeginGetHorizontalAngleOffset(AsyncCallback callback)
        {
            return BeginGetHorizontalAngleOffset(callback, null);
        }

        public virtual double EndGetHorizontalAngleOffset(IAsyncResult asyncResult)
        {
            // Yields the offset that GetHorizontalAngleOffset produced, so pass only a result from
            // BeginGetHorizontalAngleOffset.
            return AsyncHelper.EndMethod<double>(asyncResult);
        }
        #endregion
    }
}
