using System;

namespace Brimeto.Ssi.Interfaces.Vision.Panorama
{
    /// <summary>
    /// Arguments for interface updates containing the latest estimate.
    /// </summary>
    public class PanoramaStatusUpdateEventArgs : EventArgs
    {
        //  Fields.
        private IPanoramaEstimate estimate;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PanoramaStatusUpdateEventArgs(IPanoramaEstimate estimate)
        {
            // Stored without a null check; a handler may receive a null estimate if the raiser
            // passes one.
            Estimate = estimate;
        }

        /// <summary>
        /// The latest estimate.
        /// </summary>
        public IPanoramaEstimate Estimate
        {
            get { return this.estimate; }
            private set { this.estimate = value; }
        }
    }
}
