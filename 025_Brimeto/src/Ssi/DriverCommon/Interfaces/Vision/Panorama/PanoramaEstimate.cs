/*
 * Fixed snapshot of panorama progress that holds image counts and a time estimate. Progress is
 * derived from the counts as a whole-number percentage.
 */
using Brimeto.Ssi.Interfaces.Utilities.Time;
using Brimeto.Ssi.Interfaces.Vision.Panorama;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Panorama
{
	/// <summary>
	/// Implements the <see cref="IPanoramaEstimate"/> interface for drivers
	/// </summary>
	public class PanoramaEstimate : IPanoramaEstimate
	{
		public PanoramaEstimate(int completed, int total, ITimeEstimate timeEstimate)
		{
			ImagesCompleted = completed;
			ImagesTotal = total;
			TimeEstimate = timeEstimate;
		}

		/// <summary>
		/// Integer division truncates the result, so 3 of 8 images gives 300 / 8 = 37. A total of
		/// zero yields 0 instead of dividing by zero.
		/// </summary>
		public int Progress => ImagesTotal == 0
			? 0
			: 100 * ImagesCompleted / ImagesTotal;

        public int ImagesCompleted { get; private set; }
        public int ImagesTotal { get; private set; }
        public ITimeEstimate TimeEstimate { get; private set; }
		
	}
}
