/*
 * A map decoration that draws a scale bar as a bracket-shaped line, with a label giving the ground
 * distance it represents. NotifyGridChanged computes the four outline points from the anchor and
 * the view DPI, then builds the line and text elements. NotifyViewChanged recomputes the label
 * from the projection's scale at the view centre and the current zoom, in metric or imperial
 * units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Projections;
using Brimeto.Ems.Units;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Decorations
{
    [Code(Developers.Peter | Developers.Jianlin, "2015-07-30, Change to use GetRect().Center as the anchor position, add MeterConversionKMM for convert double meters to display text, remove value from constructor")]
  class DcScaleBar : DcBase
  {
    #region Constructors
    public DcScaleBar(int i, int j)
        : base(i, j)
    {
    }
    #endregion

    #region Renderrer
    private ELLine _line;
    private ELText _text;
    #endregion

    #region Methods
    internal override void GetRenderElements(ref List<Element> elements)
    {
      elements.Add(_line);
      elements.Add(_text);
    }
    /// <summary>
    /// CalcPosition must run first, because ELLine is built from the point arrays it fills. The
    /// label shows a dash until the first view change.
    /// </summary>
    protected internal override void NotifyGridChanged(IMapView mapView)
    {
      base.NotifyGridChanged(mapView);
      CalcPosition(mapView);
      _line = new ELLine(_x_array, _y_array);
      _text = new ELText(_center_x, _center_y, "-", AnchorFlags.CenterBottom, TextBackType.None, TextType.Information);
    }

    protected internal override void NotifyViewChanged(IMapView mapview)
    {
      if (_text == null)
        return;

      // The label value is the projection's ToScale result for the centre latitude, zoom, DPI and
      // density, divided by 100.
      double meters = mapview.Map.Projection.ToScale(mapview.Center.Latitude, mapview.ZoomLevel, mapview.Dpi, mapview.Density) / 100.0;

      if (mapview.DistanceType == LengthUnit.Metric)
      {
        _text.Text = MeterConversionKMM(meters);
      }
      else
      {
        _text.Text = UnitMethods.MeterConversionFeet(meters, false);
      }
    }
    /// <summary>
    /// density is Dpi divided by 2.54, so Dpi 254 gives 100. The four points form a bracket: end
    /// ticks density/10 long joined by a bar density long, drawn inward from a corner anchor, with
    /// the label centre at the bar midpoint and half the tick length. With Dpi 254 at LeftTop, the
    /// bar spans x to x+100, the ticks are 10 long and the label centre is (x+50, y+5). Any other
    /// anchor centres the bracket on the anchor point.
    /// </summary>
    private void CalcPosition(IMapView mapview)
    {
      var density = mapview.Dpi / 2.54;
      float x;
      float y;
    AnchorFlags anchor;
    GetPosition(out x, out y, out anchor);
    if (anchor == AnchorFlags.LeftTop)
    {
      _x_array[0] = x; _y_array[0] = y;
      _x_array[1] = x; _y_array[1] = y + density / 10;
      _x_array[2] = x + density; _y_array[2] = y + density / 10;
      _x_array[3] = x + density; _y_array[3] = y;

      _center_x = x + (float)density / 2;
      _center_y = y + (float)density / 20;

    }
    else if (anchor == AnchorFlags.LeftBottom)
    {
      _x_array[0] = x; _y_array[0] = y - density / 10;
      _x_array[1] = x; _y_array[1] = y;
      _x_array[2] = x + density; _y_array[2] = y;
      _x_array[3] = x + density; _y_array[3] = y - density / 10;

      _center_x = x + (float)density / 2;
      _center_y = y - (float)density / 20;

    }
    else if (anchor == AnchorFlags.RightTop)
    {
      _x_array[0] = x - density; _y_array[0] = y;
      _x_array[1] = x - density; _y_array[1] = y + density / 10;
      _x_array[2] = x; _y_array[2] = y + density / 10;
      _x_array[3] = x; _y_array[3] = y;

      _center_x = x - (float)density / 2;
      _center_y = y + (float)density / 20;

    }
    else if (anchor == AnchorFlags.RightBottom)
    {
      _x_array[0] = x - density; _y_array[0] = y - density / 10;
      _x_array[1] = x - density; _y_array[1] = y;
      _x_array[2] = x; _y_array[2] = y;
      _x_array[3] = x; _y_array[3] = y - density / 10;

      _center_x = x - (float)density / 2;
      _center_y = y - (float)density / 20;

    }
    else
    {
      _x_array[0] = x - density / 2; _y_array[0] = y - density / 20;
      _x_array[1] = x - density / 2; _y_array[1] = y + density / 20;
      _x_array[2] = x + density / 2; _y_array[2] = y + density / 20;
      _x_array[3] = x + density / 2; _y_array[3] = y - density / 20;

      _center_x = x;
      _center_y = y;

    }
    }
    /// <summary>
    /// Outline points passed to ELLine, traced tick, bar, tick.
    /// </summary>
    private double[] _x_array = new double[4];
    private double[] _y_array = new double[4];
    private float _center_x;
    private float _center_y;

    const int WKM = 10000000;
    const int MM = 1000000;
    const int KM = 1000;
    const int M = 1;
    const float CM = 0.01f;
    const float MLM = 0.001f;
    /// <summary>
    /// Chooses a unit by magnitude. Above 1e9 m it gives "- km"; from 1e7 m, kilometres in
    /// one-digit exponent form (20,000,000 m gives 2E4 km); from 1 km, rounded kilometres with
    /// group separators (1,234,567 m gives 1,235 km). Smaller values give whole metres, centimetres
    /// (0.25 gives 25 cm) or millimetres, and values just above 1e-6 m give six decimals in metres
    /// (0.0005 gives 0.000500 m). Zero, negative and NaN inputs fall through to "- m".
    /// </summary>
    private static string MeterConversionKMM(double meter)
    {
      if (meter > WKM * 100)
      {
        return "- km";
      }
      else if (meter / WKM >= 1.0)
      {
        return Math.Round((double)meter / KM).ToString("0E0", CultureInfo.InvariantCulture) + " km";
      }
      else if (meter / MM >= 1.0)
      {
        return Math.Round((double)meter / KM).ToString("N00", CultureInfo.InvariantCulture) + " km";
      }
      else if (meter / KM >= 1.0)
      {
        return Math.Round((double)meter / KM).ToString("N00", CultureInfo.InvariantCulture) + " km";
      }
      else if (meter / M >= 1.0)
      {
        return ((double)meter).ToString("N00", CultureInfo.InvariantCulture) + " m";
      }
      else if (meter / CM >= 1.0)
      {
        return Math.Round((double)meter / CM).ToString("N00", CultureInfo.InvariantCulture) + " cm";
      }
      else if (meter / MLM >= 1.0)
      {
           return Math.Round((double)meter / MLM).ToString("N00", CultureInfo.InvariantCulture)+ " mm";
      }
      else if (meter > MLM / 1000.0)
      {
        return meter.ToString("N06", CultureInfo.InvariantCulture) + " m";
      }
      else
      {
          return "- m";
      }
  }
    #endregion
  }
}
