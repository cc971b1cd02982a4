/*
 * Exports cross-section points as delimited text through the base point exporter and replaces only
 * the Offset column with a value worked out from the point's cross section. All other columns go
 * to the base. The offset is the horizontal distance from the section's station point: negative
 * for a left point, positive for a right point and zero for the station point itself.
 */
using System;
using Brimeto.Ems.Cogo;
using App.Services.Poco;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross.Types;
using Brimeto.Ems.Units;

namespace App.Services.ImportExport
{
	public class CrossSectionExporter : CustomTextPointExporter
	{
		private IEnumerable<CrossSectionPoco> CrossSections;
		private ItemParser itemParser;

		/// <summary>
		/// Angles are fixed to degree-minute-second here, and the parser built below writes the
		/// computed offset as text.
		/// </summary>
		public CrossSectionExporter(IEnumerable<CrossSectionPoco> crossSections, IReadOnlyList<ItemParser> template, string delimiter = ",")
		: base(template, delimiter, null, false,  AngleType.DegreeMinuteSecond)
		{
			CrossSections = crossSections;
			itemParser = ItemParserFactory.Instance.CreateParameterPackDouble(new ParameterPack(), ImportExportColName.Offset, true, true, -1e8, 1e8, 4);
		}

		protected override bool AssignAttribute(Dictionary<string, string> attributes, int i, string[] parts, DistanceType distanceType)
		{
			if (template[i].Name == ImportExportColName.Offset)
			{
				return CalculatePileOffset(attributes, i, parts, distanceType);
			}
			return base.AssignAttribute(attributes, i, parts, distanceType);
		}

		/// <summary>
		/// Reads the section name and point name from the attribute values stored under the first
		/// two template column names, so those must already be present. Returns false when no
		/// section has that name, when the section has no station point, or when the point is in
		/// neither side list. With duplicate section names, the first one wins.
		/// </summary>
		private Boolean CalculatePileOffset(Dictionary<string, string> attributes, int i, string[] parts, DistanceType distanceType)
		{
			var crossSectionName = string.Empty;
			attributes.TryGetValue(template[0].Name, out crossSectionName);

			var pointName = string.Empty;
			attributes.TryGetValue(template[1].Name, out pointName);

			var expectedCrossSections = CrossSections.Where(x => x.Name == crossSectionName);
			if (null != expectedCrossSections && expectedCrossSections.Count() > 0)
			{
				var expectedCrossSection = expectedCrossSections.ElementAt(0);
				if (expectedCrossSection.StationPoint == null) return false;

				if (expectedCrossSection.StationPoint.Name == pointName)
				{
					parts[i] = "0.0000";
					return true;
				}

				var expectedLeftPointNames = expectedCrossSection.LeftPoints.Where(x => x.Name == pointName);
				if (null != expectedLeftPointNames && expectedLeftPointNames.Count() > 0)
				{
					itemParser.ParseExport(-CalcOffset(expectedCrossSection), out parts[i]);
					// The parser's text is treated as meters and turned into the chosen distance
					// unit with four decimals.
					parts[i] = UnitMethods.ConvertToStringFromMeter(distanceType, parts[i], 4);
					return true;
				}

				var expectedRightPointNames = expectedCrossSection.RightPoints.Where(x => x.Name == pointName);
				if (null != expectedRightPointNames && expectedRightPointNames.Count() > 0)
				{
					itemParser.ParseExport(CalcOffset(expectedCrossSection), out parts[i]);
					parts[i] = UnitMethods.ConvertToStringFromMeter(distanceType, parts[i], 4);
					return true;
				}
			}

			return false;
		}

		private double CalcOffset(CrossSectionPoco crossSection)
		{
			return CogoManager.CalcHorizontalDistanceByTwoPoints(
				CogoManager.CreateXYZ(crossSection.StationPoint.East, crossSection.StationPoint.North, crossSection.StationPoint.Elevation),
				CogoManager.CreateXYZ(east, north, elevation));
		}
	}
}
