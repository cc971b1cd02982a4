/*
 * String constants giving display names of known tile sources.
 */
namespace Brimeto.Ems.Maps.Tile
{
	public class KnownTileSourceName
	{
		public const string DigitalGlobe = "DigitalGlobe Imagery";
		public const string BrimetoMapview = "Brimeto Mapview";
	}
}
