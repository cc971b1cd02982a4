using System;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.Interfaces.Vision.Panorama
{
    /// <summary>
    /// Arguments for the panorama image update event.
    /// </summary>
    public class PanoramaUpdateEventArgs : EventArgs
    {
        //  Fields.
        private int imageIndex;
        /// <summary>
        /// Neither the capture nor the index is validated, so the index carries whatever meaning
        /// and range the raiser gives it.
        /// </summary>
        private ICapture capture;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PanoramaUpdateEventArgs(ICapture capture, int index)
        {
            // The index is set before the capture, but the two assignments are independent, so
            // their order has no effect.
            ImageIndex = index;
            Capture = capture;
        }

        /// <summary>
        /// The image index.
        /// </summary>
        public int ImageIndex
        {
            get { return this.imageIndex; }
            private set { this.imageIndex = value; }
        }

        /// <summary>
        /// The image.
        /// </summary>
		public ICapture Capture
        {
            // Read-only to handlers, because only the constructor assigns it.
            get { return this.capture; }
            private set { this.capture = value; }
        }
    }
}
