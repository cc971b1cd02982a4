/*
 * Read-only imaging property carrying a slope distance. Its ImagingPropertyType always reports
 * SlopeDistance.
 */
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
	public class ImagePropertySlopeDistance : IImagePropertySlopeDistance
	{
		/// <summary>
		/// The value is stored exactly as passed, with no range check.
		/// </summary>
		public ImagePropertySlopeDistance(double slopeDistance)
		{
			SlopeDistance = slopeDistance;
		}

	    public ImagingPropertyType ImagingPropertyType
	    {
	        get { return ImagingPropertyType.SlopeDistance; }
	    }

	    public double SlopeDistance { get; private set; }
	}
}
