/*
 * Base for track light drivers: a subclass supplies only the three synchronous operations (list
 * supported states, read the state, set it), and this class builds the rest on them. Each Begin
 * method hands the matching synchronous method to AsyncHelper. The IAsyncResult it returns must
 * then be passed to the matching End method to obtain the value or finish the call. InterfaceType
 * is not virtual, so every subclass reports the track light type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    public abstract class SsiTrackLightBase : ISsiTrackLight
    {
        public abstract IEnumerable<TrackLightState> ListSupportedTrackLightStates();
        public abstract TrackLightState GetTrackLightState();
        public abstract void SetTrackLightState(TrackLightState state);

        /// <summary>
        /// Calls ListSupportedTrackLightStates on every check, so the answer follows whatever the
        /// subclass returns at that moment; an empty list makes every state unsupported.
        /// </summary>
        public virtual bool IsSupported(TrackLightState state)
        {
            return ListSupportedTrackLightStates().Contains(state);
        }

        public virtual IAsyncResult BeginGetTrackLightState(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(GetTrackLightState, callback, state);
        }

        public virtual IAsyncResult BeginGetTrackLightState(AsyncCallback callback)
        {
            // Overload without user state; null is forwarded as the state object.
            return BeginGetTrackLightState(callback, null);
        }

        public virtual TrackLightState EndGetTrackLightState(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<TrackLightState>(asyncResult);
        }

        public virtual IAsyncResult BeginSetTrackLightState(TrackLightState trackLightState, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(SetTrackLightState, trackLightState, callback, state);
        }

        public virtual IAsyncResult BeginSetTrackLightState(TrackLightState trackLightState, AsyncCallback callback)
        {
            return BeginSetTrackLightState(trackLightState, callback, null);
        }

        public virtual void EndSetTrackLightState(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        #region ISsiInterface

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeTotalStation.TrackLight; }
        }

        #endregion
    }
}
