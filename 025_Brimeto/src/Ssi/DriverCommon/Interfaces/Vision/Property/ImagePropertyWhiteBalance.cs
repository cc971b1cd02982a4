/*
 * Read-only imaging property recording one WhiteBalanceType chosen at construction. Its
 * ImagingPropertyType always reports WhiteBalance, and the stored value cannot change afterwards.
 */
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
	public class ImagePropertyWhiteBalance : IImagePropertyWhiteBalance
	{
		public ImagePropertyWhiteBalance(WhiteBalanceType whiteBalanceType)
		{
			WhiteBalanceType = whiteBalanceType;
		}

	    public ImagingPropertyType ImagingPropertyType
	    {
	        get { return ImagingPropertyType.WhiteBalance; }
	    }

	    public WhiteBalanceType WhiteBalanceType { get; private set; }
	}
}
