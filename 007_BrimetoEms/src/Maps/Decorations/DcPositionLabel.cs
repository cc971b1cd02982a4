/*
 * A map decoration showing the view's current latitude, longitude, height and satellites in use as
 * a text box at its anchored position. NotifyGridChanged builds the ELText, and NotifyViewChanged
 * only replaces its text.
 */
using System.Collections.Generic;
using System.Globalization;

using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Decorations
{
  [Code(Developers.Peter)]
  class DcPositionLabel : DcBase
  {
    #region Constructors
    public DcPositionLabel(int i, int j)
        : base(i, j)
    {
    }
    #endregion

    #region Fields

    private ELText _text;

    #endregion

    #region Methods
    internal override void GetRenderElements(ref List<Element> elements)
    {
      elements.Add(_text);
    }

    protected internal override void NotifyGridChanged(IMapView mapview)
    {
      float x;
      float y;
      AnchorFlags anchor;
      GetPosition(out x, out y, out anchor);
      _text = new ELText(x, y, GetText(mapview), anchor, TextBackType.Background | TextBackType.RoundedRectangle, TextType.Information);
    }
    protected internal override void NotifyViewChanged(IMapView mapview)
    {
      if (_text != null)
        _text.Text = GetText(mapview);
    }
    /// <summary>
    /// Formats with the invariant culture, so the decimal separator is always a dot; for example, a
    /// latitude of 47.5 gives 47.500000000. Without a position each field shows a dash, because
    /// numeric specifiers such as F9 have no effect on string arguments.
    /// </summary>
    private string GetText(IMapView mapview)
    {
      if (mapview.Position == null)
        return string.Format(CultureInfo.InvariantCulture,
            "Lat: {0:F9}\nLon: {1:F9}\nH: {2:F2}\nSats In Use: {3}",
            "-", "-", "-", "-");
      return string.Format(CultureInfo.InvariantCulture,
        "Lat: {0:F9}\nLon: {1:F9}\nH: {2:F2}\nSats In Use: {3}", 
        mapview.Position.Latitude,
        mapview.Position.Longitude,
        mapview.Position.Height,
        mapview.Position.NumOfSatsInUse);
    }
    #endregion
  }
}
