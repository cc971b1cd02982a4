/*
 * Abstract base for reference circle drivers: a subclass implements SetHorizontalAngle, and the
 * Begin/End pair below runs it through AsyncHelper with the angle carried alongside.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    /// <summary>
    /// Base class for use by driver layers to implement reference circle functionality
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiReferenceCircle" />
    public abstract class SsiReferenceCircleBase : ISsiReferenceCircle
    {
        #region ISsiReferenceCircle Implementation
        public abstract void SetHorizontalAngle(double horizontalAngle);
        public virtual IAsyncResult BeginSetHorizontalAngle(double horizontalAngle, AsyncCallback callback, object state)
        {
            // There is no getter here, so the asynchronous path is write-only and
            // EndSetHorizontalAngle returns nothing.
            return AsyncHelper.BeginMethod<double>(this.SetHorizontalAngle, horizontalAngle, callback, state);
        }

        public virtual IAsyncResult BeginSetHorizontalAngle(double horizontalAngle, AsyncCallback callback)
        {
            return BeginSetHorizontalAngle(horizontalAngle, callback, null);
        }

        public virtual void EndSetHorizontalAngle(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
        #endregion

        #region ISsiInterface Implementation
        /// <summary>
        /// Non-virtual tag that names this the reference circle interface.
        /// </summary>
        public Brimeto.Ssi.InterfaceType InterfaceType => InterfaceTypeTotalStation.ReferenceCircle;
        #endregion
    }
}
