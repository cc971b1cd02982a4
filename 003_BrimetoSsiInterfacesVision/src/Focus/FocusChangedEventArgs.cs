using System;

namespace Brimeto.Ssi.Interfaces.Vision.Focus
{
    /// <summary>
    /// Event args for changes in the focus
    /// </summary>
    public class FocusChangedEventArgs : EventArgs
    {
        //  Fields.
        private double focusDistance;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FocusChangedEventArgs(double focusDistance)
        {
            // The distance is passed through unchanged; this class applies no unit conversion or
            // range check.
            FocusDistance = focusDistance;
        }

        /// <summary>
        /// The distance estimate.
        /// </summary>
        public double FocusDistance
        {
            get { return this.focusDistance; }
            private set { this.focusDistance = value; }
        }
    }
}
