/*
 * Abstract base for target ID scanning drivers: a subclass implements ScanTargetId, which returns
 * an int, and the Begin/End pair runs that scan through AsyncHelper.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    /// <summary>
    /// Base class for use by driver layers to implement TargetIdScanning. Used to get All TargetIDs of reflectors.
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiTargetIdScanning" />
    public abstract class SsiTargetIdScanningBase : ISsiTargetIdScanning
    {
        #region ISsiTargetIdScanning Implementation
        public abstract int ScanTargetId();
        public virtual IAsyncResult BeginScanTargetId(AsyncCallback callback, object state)
        {
            // The int type argument matches ScanTargetId's result, which EndScanTargetId reads
            // back through AsyncHelper.EndMethod<int>.
            return AsyncHelper.BeginMethod<int>(ScanTargetId, callback, state);
        }

        public virtual IAsyncResult BeginScanTargetId(AsyncCallback callback)
        {
            return BeginScanTargetId(callback, null);
        }

        public virtual int EndScanTargetId(IAsyncResult asyncResult)
        {
           return AsyncHelper.EndMethod<int>(asyncResult);
        }
        #endregion

        #region ISsiInterface Implementation
        /// <summary>
        /// Non-virtual tag that names the target ID scanning interface.
        /// </summary>
        public Brimeto.Ssi.InterfaceType InterfaceType => InterfaceTypeTotalStation.TargetIdScanning;
        #endregion
    }
}
