/*
 * Abstract base for servo focus drivers: a subclass implements SetFocusDistance, and this class
 * wraps it in Begin/End methods through AsyncHelper.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    /// <summary>
    /// Base class for use by driver layers to implement ServoFocus functionality
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiServoFocus" />
    public abstract class SsiServoFocusBase : ISsiServoFocus
    {
        #region ISsiServoFocus Implementation

        public abstract void SetFocusDistance(double slopeDistance);

        public virtual IAsyncResult BeginSetFocusDistance(double slopeDistance, AsyncCallback asyncCallback, object state)
        {
            // The slope distance is passed through AsyncHelper to SetFocusDistance, with no unit
            // conversion or range check here.
            return AsyncHelper.BeginMethod(SetFocusDistance, slopeDistance, asyncCallback, state);
        }

        public virtual IAsyncResult BeginSetFocusDistance(double slopeDistance, AsyncCallback callback)
        {
            return BeginSetFocusDistance(slopeDistance, callback, null);
        }

        public virtual void EndSetFocusDistance(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
        #endregion

        #region ISsiInterface Implementation
        /// <summary>
        /// Non-virtual tag that names the servo focus interface.
        /// </summary>
        public Brimeto.Ssi.InterfaceType InterfaceType => InterfaceTypeTotalStation.ServoFocus;
        #endregion

    }
}
