/*
 * Pairs a tectonic plate with a distance and an inside flag, all settable after construction.
 */
namespace Brimeto.Ems.Definition
{
  public class TectonicPlateInfo
    {
    public TectonicPlateInfo(double distance, bool isInside, TectonicPlate tectonicPlate)
    {
      Distance = distance;
      Inside = isInside;
      TectonicPlate = tectonicPlate;
    }

    public double Distance { get; set; }

    public bool Inside { get; set; }

    public TectonicPlate TectonicPlate { get; set; }

    /// <summary>
    /// Prints only the plate. Distance and Inside are left out of the text.
    /// </summary>
    public override string ToString()
    {
      return TectonicPlate.ToString();
    }
  }
}
