using System;

namespace Brimeto.Ssi.Interfaces.Vision.Image
{
    /// <summary>
    /// Arguments for interface updates containing the latest captured image
    /// </summary>
    public class ImageUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Typed as IImageCapture, unlike the video streaming args, which carry an
        /// IImagePropertyCapture.
        /// </summary>
        private IImageCapture image;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="image"></param>
        public ImageUpdateEventArgs(IImageCapture image)
        {
            // Set once through the private setter; handlers see the same instance for the life of
            // the args.
            this.Image = image;
        }

        /// <summary>
        /// The latest captured image.
        /// </summary>
        public IImageCapture Image
        {
            get { return this.image; }
            private set { this.image = value; }
        }
    }
}
