/*
 * Named road with a station range, an interval and an id. Public fields hold its horizontal
 * alignment and lists of vertical alignments and left and right cross sections, all null until
 * assigned.
 */
using System.Collections.Generic;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using App.Services.Roads;

namespace App.Services.Poco
{
	public class RoadPoco : NamePoco
	{
		public double StartStation { get; set; }

		public double EndStation { get; set; }

		public double Interval { get; set; }

		public int roadId { get; set; }

		public AlignmentHorizontal alignmentHorizontal;
		public List<AlignmentVertical> alignmentVerticals;
		public List<AlignmentCrossSection> alignmentCrossSectionLefts;
		public List<AlignmentCrossSection> alignmentCrossSectionRights;
	}
}
