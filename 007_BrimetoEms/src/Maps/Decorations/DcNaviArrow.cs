/*
 * A map decoration that draws a rotated navigation icon at the map view's current position, turned
 * to the view's orientation. NotifyGridChanged creates the icon at the origin with zero angle.
 * Each NotifyViewChanged then projects the position's longitude and latitude into view coordinates
 * and moves and rotates the icon, doing nothing while no position is known.
 */
using System;
using System.Collections.Generic;

using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Maps.Decorations
{
  [Code(Developers.Joshua)]
  class DcNaviArrow : DcBase
  {
    #region Constructors
    /// <summary>
    /// Grid cell 0,0 is passed to the base; the icon's placement comes from the map position
    /// instead.
    /// </summary>
    internal DcNaviArrow(String navi)
        : base(0, 0)
    {
      _navi_native_image = PlatBase.GetResourceImage(navi);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Replacing the icon keeps the current location and angle by rebuilding the element from the
    /// old one; before the first grid change only the native image is swapped.
    /// </summary>
    public String IconName
    {
      set
      {
        _navi_native_image = PlatBase.GetResourceImage(value);
        if (_image_navi != null)
          _image_navi = new ELIconRotated(_image_navi.X, _image_navi.Y, _image_navi.Angle, _navi_native_image, AnchorFlags.Center, true);
      }
    }
    #endregion

    #region Elements
    private ELIconRotated _image_navi;
    private INativeImage _navi_native_image;
    #endregion

    #region Methods
    internal override void GetRenderElements(ref List<Element> elements)
    {
      elements.Add(_image_navi);
    }

    protected internal override void NotifyGridChanged(IMapView mapView)
    {
      base.NotifyGridChanged(mapView);
      _image_navi = new ELIconRotated(0, 0, Degree.Zero, _navi_native_image, AnchorFlags.Center, true);
    }

    protected internal override void NotifyViewChanged(IMapView mapview)
    {
      if (_image_navi == null) return;
      if (mapview.Position == null) return;
      double x;
      double y;
      mapview.Map.Projection.ToView(mapview.Position.Longitude, mapview.Position.Latitude, out x, out y);
      _image_navi.X = x;
      _image_navi.Y = y;
      _image_navi.Angle = (Degree)mapview.Orientation;
    }

    protected override void ReleaseManagedResources()
    {
      _navi_native_image.Dispose();
    }
    #endregion
  }
}
