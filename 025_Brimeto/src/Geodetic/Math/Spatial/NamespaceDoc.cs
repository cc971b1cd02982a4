namespace Brimeto.Geodetic.Math.Spatial
{
	/// <summary>
	/// A namespace of spatial number objects; the three dimensional types live in Brimeto.Vce.Geometry.
	/// </summary>
	public class NamespaceDoc
	{
	}
}
