/*
 * Read-only imaging property carrying an optical zoom step given at construction. Its
 * ImagingPropertyType always reports OpticalZoomStep, whatever step is stored.
 */
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
	public class ImagePropertyOpticalZoomStep : IImagePropertyOpticalZoomStep
	{
		public ImagePropertyOpticalZoomStep(int zoomStep)
		{
			ZoomStep = zoomStep;
		}

	    public ImagingPropertyType ImagingPropertyType
	    {
	        get { return ImagingPropertyType.OpticalZoomStep; }
	    }

	    public int ZoomStep { get; private set; }

	}
}
