using System;

namespace Brimeto.Ssi.Interfaces.Vision.Focus
{
    /// <summary>
    /// Event args for focus states
    /// </summary>
    public class FocusStateChangedEventArgs : EventArgs
    {
        //  Fields.
        private FocusState state;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FocusStateChangedEventArgs(FocusState state)
        {
            // The state is fixed at construction, because the setter is private.
            State = state;
        }

        /// <summary>
        /// The new focus state.
        /// </summary>
        public FocusState State
        {
            get { return this.state; }
            private set { this.state = value; }
        }
    }
}
