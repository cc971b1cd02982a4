using System;

namespace Brimeto.Ssi.Interfaces.Vision.Panorama
{
    /// <summary>
    /// Event args containing the new panorama state.
    /// </summary>
    public class PanoramaStateChangedEventArgs : EventArgs
    {
        //  Fields.
        private PanoramaState state;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PanoramaStateChangedEventArgs(PanoramaState state)
        {
            // The state is fixed at construction, because the setter is private and nothing else
            // in the class writes the field.
            State = state;
        }

        /// <summary>
        /// The new panorama state.
        /// </summary>
        public PanoramaState State
        {
            get { return this.state; }
            private set { this.state = value; }
        }
    }
}
