/*
 * A map decoration that draws a fixed text string at its anchored grid position with a rounded,
 * bordered information background. The ELText element is rebuilt on every grid change.
 */
using System.Collections.Generic;

using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Decorations
{
  [Code(Developers.Peter)]
  class DcLabel : DcBase
  {
    #region Constructors
    public DcLabel(int i, int j, string text) : base(i, j)
    {
      _text_str = text;
    }
    #endregion

    #region Fields

    private ELText _text;
    private string _text_str = "";

    #endregion

    #region Methods
    /// <summary>
    /// Adds _text as it is, so before the first NotifyGridChanged the added element is null.
    /// </summary>
    internal override void GetRenderElements(ref List<Element> elements)
    {
      elements.Add(_text);
    }
    protected internal override void NotifyGridChanged(IMapView mapView)
    {
      base.NotifyGridChanged(mapView);

      float x;
      float y;
      AnchorFlags anchor;
      GetPosition(out x, out y, out anchor);
      _text = new ELText(x, y, _text_str, anchor, TextBackType.RoundedBackgroundBorder, TextType.Information);
    }

    #endregion
  }
}
