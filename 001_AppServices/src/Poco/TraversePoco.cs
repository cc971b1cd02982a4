/*
 * Named traverse: its type, start and end points with a backsight and foresight, station
 * corrections, a turn angle type, and two TraversePoint lists, Points and PointsResult. The
 * constructor creates both lists and the corrections, so a new traverse has empty lists rather
 * than null.
 */
using System.Collections.Generic;
using Brimeto.Ems.Units;
using App.Services.Utils;

namespace App.Services.Poco
{
	public class TraversePoco : NamePoco
	{
		public TraversePoco()
		{
			Points = new List<TraversePoint>();
			PointsResult = new List<TraversePoint>();
			StationCorrections = new StationCorrections();
		}

		public TraverseType TraverseType { get; set; }
		public PointPoco StartPoint { get; set; }
		public PointPoco StartPointBacksight { get; set; }
		public PointPoco EndPoint { get; set; }
		public PointPoco EndPointForesight { get; set; }

		public StationCorrections StationCorrections { get; set; }

		public List<TraversePoint> Points { get; set; }

		public List<TraversePoint> PointsResult { get; set; }

		public TurnAngleType TurnAngleType { get; set; }
	}

	/// <summary>
	/// One traverse setup groups a station with its backsight and foresight, an interior value,
	/// both azimuths, and record names that start empty.
	/// </summary>
	public class TraversePoint
	{
		public PointPoco Station { get; set; }
		public PointPoco Backsight { get; set; }
		public PointPoco Foresight { get; set; }
		public double Interior { get; set; }
		public double BacksightAzimuth { get; set; }
		public double ForesightAzimuth { get; set; }

		public string TotalStationRecordName { get; set; } = string.Empty;
		public string StationRecordName { get; set; } = string.Empty;
		public string TargetRecordName { get; set; } = string.Empty;
	}
}
