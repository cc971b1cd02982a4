using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image
{
  /// <summary>
  /// The basic image format class.
  /// Has no properties and just specifies the type of format.
  /// 
  /// Note: Support for JPEG format is typical.
  /// </summary>
  public class ImageFormatBasic :
      IImageFormat
  {
    /// <summary>
    /// Stores any format type unchecked; the format has no further settings.
    /// </summary>
    public ImageFormatBasic (ImageFormatType format)
    {
      _format = format;
    }

    #region Properties IImageFormat

    /// <inheritdoc />
    public ImageFormatType FormatType
    {
      get { return _format; }
    }

    #endregion

    #region Field Declarations

    private ImageFormatType _format;

    #endregion
  }
}
