/*
 * Base for captures that carry an image. It adds fixed pixel dimensions, an abstract stream and an
 * abstract format to the timestamp and property list kept by ImagePropertyCaptureBase, and reports
 * its capture type as Image.
 */
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Property;
using System.Collections.Generic;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image
{
  /// <summary>
  /// Base class for <see cref="IImageCapture"/>. 
  /// </summary>
  public abstract class ImageCaptureBase : ImagePropertyCaptureBase, IImageCapture
  {
    public abstract System.IO.Stream Stream { get; }

    /// <summary>
    /// The base constructor records the UTC timestamp and copies the properties before width and
    /// height are set.
    /// </summary>
    protected ImageCaptureBase(int width, int height, IEnumerable<IImagingProperty> cameraProperties) : base (cameraProperties)
    {
      this.Height = height;
      this.Width = width;
    }

    #region Properties of IImageCapture

    /// <inheritdoc />
    public int Width
    {
      get { return width; }
      private set { width = value; }
    }

    /// <inheritdoc />
    public int Height
    {
      get { return height; }
      private set { height = value; }
    }

    /// <summary>
    /// Overrides the base value ImageProperties, so image captures can be told apart from captures
    /// that hold only properties.
    /// </summary>
    public override CaptureType CaptureType
    {
      get { return CaptureType.Image; }
    }

    #endregion
    #region Methods of IImageCapture

    /// <inheritdoc />
    public abstract ImageFormatType Format { get; }

    #endregion


    /// <summary>
    /// Written only by the constructor, through the private setters.
    /// </summary>
    private int width, height;
  }
}
