using System.Collections.Generic;

namespace Brimeto.Ems.Definition
{
  /// <summary>
  /// The record contains information 
  /// related to the computation of the 
  /// datum shift and inverse datum shift 
  /// parameters.
  /// </summary>
  public class DatumRtcmGridResiduals
  {
    /// <summary>
    /// Grid area latitude origin,read from .grid.
    /// </summary>
    public double GridAreaLatOrigin { get; set; }

    /// <summary>
    /// Grid area latitude spacing,read from .grid.
    /// </summary>
    public double GridAreaLatSpacing { get; set; }

    /// <summary>
    /// Grid area longitude origin,read from .grid.
    /// </summary>
    public double GridAreaLongOrigin { get; set; }

    /// <summary>
    /// Grid area longitude spacing,read from .grid.
    /// </summary>
    public double GridAreaLongSpacing { get; set; }

    /// <summary>
    /// Horizontal grid quality indicator,read from .grid.
    /// </summary>
    public int HorizontalGridQualityIndicator { get; set; }

    /// <summary>
    /// Horizontal interpolation method,read from .grid.
    /// </summary>
    public int HorizontalInterpolationMethod { get; set; }

    /// <summary>
    /// Horizontal shift indicator,read from .grid.
    /// </summary>
    public int HorizontalShiftIndicator { get; set; }

    /// <summary>
    /// Latitude offsets,read from .grid.
    /// </summary>
    public IList<double> LatOffsets { get; set; }

    /// <summary>
    /// Longitude offsets,read from .grid.
    /// </summary>
    public IList<double> LongOffsets { get; set; }

    /// <summary>
    /// Height offsets,read from .grid.
    /// </summary>
    public IList<double> HeightOffsets { get; set; }

    /// <summary>
    /// Mean altitude offset,read from .grid.
    /// </summary>
    public double MeanAltOffset { get; set; }

    /// <summary>
    /// Mean latitude offset,read from .grid.
    /// </summary>
    public double MeanLatOffset { get; set; }

    /// <summary>
    /// Mean longitude offset,read from .grid.
    /// </summary>
    public double MeanLongOffset { get; set; }

    /// <summary>
    /// Message number ,read from .grid.
    /// </summary>
    public int MessageNumber { get; set; }

    /// <summary>
    /// Modified julian date,read from .grid.
    /// </summary>
    public int ModifiedJulianDate { get; set; }

    /// <summary>
    /// System id number,read from .grid.
    /// </summary>
    public int SystemIDNumber { get; set; }

    /// <summary>
    /// Vertical grid quality indicator,read from .grid.
    /// </summary>
    public int VerticalGridQualityIndicator { get; set; }

    /// <summary>
    /// Vertical interpolation method,read from .grid.
    /// </summary>
    public int VerticalInterpolationMethod { get; set; }

    /// <summary>
    /// Vertical shift indicator,read from .grid.
    /// </summary>
    public int VerticalShiftIndicator { get; set; }
  }
}
