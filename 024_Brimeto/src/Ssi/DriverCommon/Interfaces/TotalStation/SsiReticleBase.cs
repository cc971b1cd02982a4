/*
 * Abstract base for reticle drivers: subclasses implement synchronous SetReticleBrightness and
 * GetReticleBrightness, and each gains a Begin/End pair routed through AsyncHelper. The
 * two-argument Begin overloads pass a null state.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    /// <summary>
    /// Base class for use by driver layers to implement reticle functionality
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiReticle" />
    public abstract class SsiReticleBase : ISsiReticle
    {

        #region ISsiReticle Implementation
        public abstract void SetReticleBrightness(int level);
        public virtual IAsyncResult BeginSetReticleBrightness(int level, AsyncCallback callback, object state)
        {
            // The level is handed to AsyncHelper with the method as SetReticleBrightness's
            // argument. No bounds are checked at this layer.
            return AsyncHelper.BeginMethod<int>(this.SetReticleBrightness, level, callback, state);
        }

        public virtual IAsyncResult BeginSetReticleBrightness(int level, AsyncCallback callback)
        {
            return BeginSetReticleBrightness(level, callback, null);
        }

        public virtual void EndSetReticleBrightness(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public abstract int GetReticleBrightness();
        public virtual IAsyncResult BeginGetReticleBrightness(AsyncCallback callback, object state)
        {
            // The int type argument fixes the result type that EndGetReticleBrightness reads back.
            return AsyncHelper.BeginMethod<int>(this.GetReticleBrightness, callback, state);
        }

        public virtual IAsyncResult BeginGetReticleBrightness(AsyncCallback callback)
        {
            return BeginGetReticleBrightness(callback, null);
        }

        public virtual int EndGetReticleBrightness(IAsyncResult asyncResult)
        {
            // Valid only for an IAsyncResult returned by BeginGetReticleBrightness.
            return AsyncHelper.EndMethod<int>(asyncResult);
        }
        #endregion

        #region ISsiInterface Implementation
        /// <summary>
        /// Non-virtual tag that names the reticle interface.
        /// </summary>
        public Brimeto.Ssi.InterfaceType InterfaceType => InterfaceTypeTotalStation.Reticle;
        #endregion
    }
}
