/*
 * A map decoration that draws one resource image at its grid position. The constructor loads the
 * native image, and NotifyGridChanged wraps it in an ELImage placed by GetRect. Rendering and hit
 * testing both use that element, so the grid must be notified first.
 */
using System.Collections.Generic;

using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Decorations
{
  [Code(Developers.Joshua)]
  class DcMarker : DcBase
  {
    #region Constructors

    public DcMarker(int i, int j, string marker, float hscale = 1.0f, float vscale = 1.0f)
        : base(i, j, hscale, vscale)
    {
      _marker_native_image = PlatBase.GetResourceImage(marker);
    }
    #endregion

    #region Fields

    private ELImage _image_marker;
    private INativeImage _marker_native_image;

    #endregion

    #region Methods
    internal override void GetRenderElements(ref List<Element> elements)
    {
      elements.Add(_image_marker);
    }

    /// <summary>
    /// A touch counts only inside the drawn image's screen extent.
    /// </summary>
    protected internal override bool Contains(float x, float y)
    {
      return _image_marker.Extent.Contains(x, y);
    }
    protected internal override void NotifyGridChanged(IMapView mapView)
    {
      base.NotifyGridChanged(mapView);
      _image_marker = new ELImage(GetRect(_marker_native_image), _marker_native_image);
    }
    /// <summary>
    /// Disposes the native image loaded in the constructor.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
      _marker_native_image.Dispose();
    }

    #endregion
  }
}
