/*
 * Holds one point's values: quality figures, source, original and RTX geodetic coordinates,
 * observations for two faces and their final values, design station and offsets, record names,
 * ECEF deltas, offset measurements and variance terms. It only stores data. Every string property
 * declared here starts as an empty string rather than null.
 */
using App.Services.Utils;
using Brimeto.Ems.Definition;

namespace App.Services.Poco
{
	/// <summary>
	///     Point Poco
	/// </summary>
	public class PointPoco : GeometryPointPoco
	{
		public PointPoco()
		{
			// The base constructor runs first, so this resets CoordinateType to the enum default
			// whatever the base set.
			CoordinateType = default(CoordinateType);
		}

		public double HPrecision { get; set; }

		public double VPrecision { get; set; }

		public double PDOP { get; set; }

		public double HDOP { get; set; }

		public double VDOP { get; set; }

		public double RMS { get; set; }

		public string SolutionType { get; set; } = string.Empty;

		public FeatureSourceType SourceType { get; set; }

		public string StationName { get; set; } = string.Empty;

		public double AntennaHeight { get; set; }

		/// <summary>
		/// The Original trio sits beside the RTX trio below, so one point can keep both sets of
		/// longitude, latitude and height.
		/// </summary>
		public double LongitudeOriginal { get; set; }

		public double LatitudeOriginal { get; set; }

		public double HeightOriginal { get; set; }

		public double LongitudeRTX { get; set; }

		public double LatitudeRTX { get; set; }

		public double HeightRTX { get; set; }

		public string SourcePoint { get; set; } = string.Empty;

		public string ReferenceSystemReferenceFrame { get; set; } = string.Empty;

		public string ReferenceSystemTectonicPlate { get; set; } = string.Empty;

		public double HA { get; set; }

		public double VA { get; set; }

		public double SD { get; set; }

		public double HD { get; set; }

		public double VD { get; set; }

		public FaceType FaceType { get; set; }

		/// <summary>
		/// The First and Second groups hold the same six kinds of value as the unprefixed group
		/// above, one group per face.
		/// </summary>
		public double FirstHA { get; set; }
		public double FirstVA { get; set; }
		public double FirstSD { get; set; }
		public double FirstHD { get; set; }
		public double FirstVD { get; set; }
		public FaceType FirstFaceType { get; set; }

		public double SecondHA { get; set; }
		public double SecondVA { get; set; }
		public double SecondSD { get; set; }
		public double SecondHD { get; set; }
		public double SecondVD { get; set; }
		public FaceType SecondFaceType { get; set; }

		/// <summary>
		/// Final values cover VA, SD, HD and VD only; no final HA is kept.
		/// </summary>
		public double VAFinal { get; set; }
		public double SDFinal { get; set; }
		public double HDFinal { get; set; }
		public double VDFinal { get; set; }

		public double LeftRightOffset { get; set; }

		public double InOutOffset { get; set; }

		public double DownUpOffset { get; set; }

		/// <summary>
		/// Design values of a route stakeout target: station, offset from the centre line and
		/// elevation.
		/// </summary>
		public double Station { get; set; }

		public double DesignOffset { get; set; }

		public double DesignElevation { get; set; }

		public double InstrumentHeight { get; set; }

		public double TargetHeight { get; set; }

		public double CombineScaleFactor { get; set; }

		public MeasurementType MeasurementType { get; set; }

		public double HAPrecision { get; set; }

		public double VAPrecision { get; set; }

		public double SDPrecision { get; set; }

		public string TotalStationRecordName { get; set; } = string.Empty;

		public string StationRecordName { get; set; } = string.Empty;

		public string TargetRecordName { get; set; } = string.Empty;

		/// <summary>
		/// The station's own north, east and elevation are stored with the point, so it does not
		/// depend on finding the station record.
		/// </summary>
		public double StationNorth { get; set; }
		public double StationEast { get; set; }
		public double StationElevation { get; set; }
		public double Azimuth { get; set; }

		public string ReferenceStationRecordName { get; set; } = string.Empty;

		public double CorrectionAge { get; set; }

		public string ReceiverRecordName { get; set; } = string.Empty;

		public string AntennaRecordName { get; set; } = string.Empty;

		public string BaseAntennaRecordName { get; set; } = string.Empty;


		/// <summary>
		/// ECEF deltas are stored as three separate components, not as a vector type.
		/// </summary>
		public double ECEFDeltaX { get; set; }
		public double ECEFDeltaY { get; set; }
		public double ECEFDeltaZ { get; set; }

		public string SuiteName { get; set; } = string.Empty;

		/// <summary>
		/// The Offset group keeps north, east, up, azimuth, HD and VD together for one offset
		/// measurement.
		/// </summary>
		public double OffsetNorth { get; set; }
		public double OffsetEast { get; set; }
		public double OffsetUp { get; set; }
		public double OffsetAzimuth { get; set; }
		public double OffsetHD { get; set; }
		public double OffsetVD { get; set; }

		public double ReferenceSystemEpoch { get; set; }

		public string RtxPositionType { get; set; } = string.Empty;

		public double UnitVariance { get; set; }

		/// <summary>
		/// The six VCV properties hold the xx, xy, xz, yy, yz and zz terms, one for each distinct
		/// pair of the three axes.
		/// </summary>
		public double VCVxx { get; set; }

		public double VCVxy { get; set; }

		public double VCVxz { get; set; }

		public double VCVyy { get; set; }

		public double VCVyz { get; set; }

		public double VCVzz { get; set; }

		public int NumberOfSatellites { get; set; }

		public int NumberOfPositionsUsed { get; set; }

		/// <summary>
		/// Photo also starts empty, so a point with no photo has an empty string, not null.
		/// </summary>
		public string Photo { get; set; } = string.Empty;
	}
}
