/*
 * Implicit values run 0 to 4, and FTString is 0, so an unset field reads FTString, not FTInvalid
 * (4).
 */
namespace Brimeto.Ems.Io.Shape
{
	using Brimeto.Ems.Cross;

	/// <summary>
	/// FIELD TYPE
	/// </summary>
	[Code(Developers.Joshua, License = Licenses.LGPLv2)]
	public enum DBFFieldType
	{
		FTString,
		FTInteger,
		FTDouble,
		FTLogical,
		FTInvalid
	}
}
