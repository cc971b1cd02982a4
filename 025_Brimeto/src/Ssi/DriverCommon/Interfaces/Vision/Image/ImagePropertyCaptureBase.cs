using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Property;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image
{
  /// <summary>
  /// Auxiliary base class for <see cref="ImageCaptureBase"/>.
  /// Class provides a timestamp indicating the measurement time.
  /// Supports methods for managing <see cref="IImagingProperty"/>.
  /// </summary>
  public abstract class ImagePropertyCaptureBase : IImagePropertyCapture
  {
    #region Field Declarations

    /// <summary>
    /// Set only in the constructor, so it holds the UTC time the capture object was created.
    /// </summary>
    private DateTime dateTime;
    private readonly List<IImagingProperty> properties = new List<IImagingProperty> ();

    #endregion

    /// <summary>
    /// cameraProperties must not be null, because OfType enumerates it.
    /// </summary>
    protected ImagePropertyCaptureBase (IEnumerable<IImagingProperty> cameraProperties)
    {
      // UtcNow keeps timestamps comparable across time zones and daylight-saving changes.
      this.TimeStamp = DateTime.UtcNow;
      // OfType removes null entries from the list, so the lookups below do not meet a null
      // property.
      this.properties.AddRange (cameraProperties.OfType<IImagingProperty> ());
    }

    /// <summary>
    /// Adds an IImagingProperty instance to the properties list.
    /// </summary>
    /// <param name="cameraImageProperty">Image property.</param>
    protected void AddProperty (IImagingProperty cameraImageProperty)
    {
      // Adding nothing prevents duplicates; a second property with the same type makes GetProperty
      // throw.
      this.properties.Add (cameraImageProperty);
    }

    /// <summary>
    /// Removes an existing IImagingProperty instance from the properties list.
    /// </summary>
    /// <param name="cameraImageProperty">Image property.</param>
    protected void RemoveProperty (IImagingProperty cameraImageProperty)
    {
      // List.Remove removes only the first matching instance and does nothing if it is not found.
      this.properties.Remove (cameraImageProperty);
    }

    #region Properties of IImagePropertyCapture

    /// <inheritdoc />
    public DateTime TimeStamp 
    {
      get
      {
        return this.dateTime;
      }
      private set
      {
        this.dateTime = value;
      }
    }

    #endregion
    #region Methods of IImagePropertyCapture

    /// <inheritdoc />
    public bool HasProperty (ImagingPropertyType type)
    {
      return this.properties.Any (p => p.ImagingPropertyType == type);
    }

    /// <inheritdoc />
    public bool HasProperty<TCameraImageProperty> (ImagingPropertyType<TCameraImageProperty> type) where TCameraImageProperty : IImagingProperty
    {
      return this.properties.Any (p => p.ImagingPropertyType == type);
    }

    /// <inheritdoc />
    public IImagingProperty GetProperty (ImagingPropertyType type)
    {
      // Returns null when no property has this type, and throws InvalidOperationException when
      // more than one does.
      return this.properties.SingleOrDefault (p => p.ImagingPropertyType == type);
    }

    /// <inheritdoc />
    public TCameraImageProperty GetProperty<TCameraImageProperty> (ImagingPropertyType<TCameraImageProperty> type) where TCameraImageProperty : class, IImagingProperty
    {
      // The "as" cast yields null both when no property matches and when the match is not of the
      // requested class.
      return this.properties.SingleOrDefault (p => p.ImagingPropertyType == type) as TCameraImageProperty;
    }

    #endregion


    #region Methods of ICapture

    /// <inheritdoc />
    public virtual CaptureType CaptureType
    {
      get { return CaptureType.ImageProperties; }
    }

    #endregion

  }

}
