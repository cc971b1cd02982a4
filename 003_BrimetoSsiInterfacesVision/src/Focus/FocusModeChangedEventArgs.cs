using System;

namespace Brimeto.Ssi.Interfaces.Vision.Focus
{
    /// <summary>
    /// Event args for focus mode changes
    /// </summary>
    public class FocusModeChangedEventArgs : EventArgs
    {
        //  Fields.
        private FocusMode mode;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FocusModeChangedEventArgs(FocusMode mode)
        {
            // The mode is fixed at construction, because the setter is private.
            Mode = mode;
        }

        /// <summary>
        /// The new focus mode.
        /// </summary>
        public FocusMode Mode
        {
            get { return this.mode; }
            private set { this.mode = value; }
        }
    }
}
