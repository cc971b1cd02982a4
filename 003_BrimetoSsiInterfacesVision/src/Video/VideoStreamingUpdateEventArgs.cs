using System;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.Interfaces.Vision.Video
{
    /// <summary>
    /// Arguments for interface updates containing the latest captured image
    /// </summary>
    public class VideoStreamingUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Holds whatever was passed to the constructor; no null check is made, so handlers must
        /// allow for a null image.
        /// </summary>
        private IImagePropertyCapture image;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="imageCapture"></param>
        public VideoStreamingUpdateEventArgs(IImagePropertyCapture imageCapture)
        {
            // Assigned through the private setter, so the image cannot be replaced after the event
            // args are built.
            this.Image = imageCapture;
        }

        /// <summary>
        /// The latest captured image.
        /// </summary>
        public IImagePropertyCapture Image
        {
            get { return this.image; }
            private set { this.image = value; }
        }
    }
}
