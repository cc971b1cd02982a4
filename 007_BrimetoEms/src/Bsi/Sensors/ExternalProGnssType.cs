/*
 * Int enumeration with no zero member: Integrated is 1 and Modular is 2, so a default value
 * matches neither.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Sensors
{
	public enum ExternalProGnssType: int
	{
		Integrated = 1,
		Modular = 2
	}
}
