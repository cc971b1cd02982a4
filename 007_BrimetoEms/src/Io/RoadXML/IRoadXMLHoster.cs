/*
 * Reads a BrimetoRoad from a path and writes one, returning success.
 */
namespace Brimeto.Ems.Io.RoadXML
{
	using Brimeto.Ems.Cross;

	public interface IRoadXMLHoster
	{
		BrimetoRoad ReadRxl(string path);
		bool WriteRxl(string path, BrimetoRoad roadInfo);
	}

}
