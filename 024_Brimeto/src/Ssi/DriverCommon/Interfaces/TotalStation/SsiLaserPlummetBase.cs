/*
 * Abstract base for laser plummet drivers: subclasses supply synchronous SetBrightness and
 * GetBrightness, and this class exposes each through Begin/End wrappers built on AsyncHelper.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    /// <summary>
    /// Base class for use by driver layers to implement Laser Plummet functionality
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.ISsiInterface" />
    public abstract class SsiLaserPlummetBase : ISsiLaserPlummet
    {
        #region ISsiInterface Implementation

        /// <summary>
        /// Non-virtual tag that identifies the laser plummet interface.
        /// </summary>
        public Brimeto.Ssi.InterfaceType InterfaceType => InterfaceTypeTotalStation.LaserPlummet;

        #endregion

        #region ISsiLaserPlummet Implementation
        public abstract void SetBrightness(int brightness);
        public virtual IAsyncResult BeginSetBrightness(int brightness, AsyncCallback callback, object state)
        {
            // The brightness argument travels with the method through AsyncHelper. No range check
            // happens here, so any limit on brightness belongs in SetBrightness.
            return AsyncHelper.BeginMethod<int>(this.SetBrightness, brightness, callback, state);
        }

        public virtual IAsyncResult BeginSetBrightness(int brightness, AsyncCallback callback)
        {
            // Null state, otherwise identical to the overload above.
            return this.BeginSetBrightness(brightness, callback, null);
        }

        public virtual void EndSetBrightness(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public abstract int GetBrightness();
        public virtual IAsyncResult BeginGetBrightness(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod<int>(this.GetBrightness, callback, state);
        }

        public virtual IAsyncResult BeginGetBrightness(AsyncCallback callback)
        {
            return this.BeginGetBrightness(callback, null);
        }

        public virtual int EndGetBrightness(IAsyncResult asyncResult)
        {
            // Returns the int produced by GetBrightness, so pass the IAsyncResult from
            // BeginGetBrightness.
            return AsyncHelper.EndMethod<int>(asyncResult);
        }

        #endregion
    }
}
