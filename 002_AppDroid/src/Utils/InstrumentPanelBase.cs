using System;

namespace App.Droid.Utils
{
    /// <summary>
    /// The instrument panel of a screen's action bar (GNSS or optical). ClearEvent detaches it from
    /// the instrument services; Dispose also releases its views.
    /// </summary>
    public abstract class InstrumentPanelBase : IDisposable
    {
        /// <summary>Set on dispose, so events already queued return without touching the views.</summary>
        protected bool isDisposed;

        public abstract void ClearEvent();

        public abstract void Dispose();
    }
}
