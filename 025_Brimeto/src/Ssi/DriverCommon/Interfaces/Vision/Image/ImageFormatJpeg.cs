/*
 * Holds a JPEG quality setting as a value from 0 to 1 and always reports its format as Jpeg.
 */
using System;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image
{
  /// <summary>
  /// Note: Support for JPEG format is optional.
  /// </summary>
  public class ImageFormatJpeg :
      IImageFormatJpeg
  {
    #region Field Declarations

    private double quality;
    #endregion

    public ImageFormatJpeg (double defaultQuality)
    {
      // Stored as given; only the Quality setter enforces the 0 to 1 range.
      this.quality = defaultQuality;
    }

    #region Properties of IImageFormatJpeg

    /// <inheritdoc />
    public double Quality 
    {
      get
      {
        return this.quality;
      }
      set
      {
        // Both bounds are inclusive: 0 and 1 are accepted, while 1.2 throws ArgumentException and
        // leaves the stored quality unchanged.
        if (value < 0)
          throw new ArgumentException ("Quality must not be smaller than 0.");
        if (value > 1)
          throw new ArgumentException ("Quality must not be bigger than 1.");

        this.quality = value;
      }
    }

    /// <inheritdoc />
    public ImageFormatType FormatType
    {
      get { return ImageFormatType.Jpeg; }
    }

    #endregion
  }
}
