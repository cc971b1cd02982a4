using System;
using System.Collections.Generic;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Services.Poco
{
	/// <summary>
	/// Per-job state, including the coordinate system, azimuth orientation and the last item used
	/// in each stake-out and survey screen.
	/// </summary>
	public class JobPoco : NamePoco
	{
		public JobPoco()
		{
			DataSetList = new List<int>();
			DxfConfigurations = new List<DxfConfiguration>();
			IsSouthAzimuth = false; // Assume default orientation is NorthAzimuth.
		}

		public CoordSysPoco CoordSys { get; set; }
		public BroadcastRtcmInfo BroadcastRtcmInfo { get; set; }
		public bool IsSouthAzimuth { get; set; }
		public List<int> DataSetList { get; set; }
		public List<DxfConfiguration> DxfConfigurations { get; set; }

		/// <summary>
		/// -1 means no point has been staked out yet in this job.
		/// </summary>
		public int LastPointStakeoutIndex { get; set; } = -1;

		//Saves the files name processed  last time.
		public NamePoco LastTraverse { get; set; }

		/// <summary>
		/// Each of these starts as a non-null holder, so callers can read Id or Station without a
		/// null check; Id starts at -1.
		/// </summary>
		public LastIdStation LastStakeoutLine { get; set; } = new LastIdStation();
		public LastIdStation LastStakeoutArc { get; set; } = new LastIdStation();
		public LastIdStation LastStakeoutTransition { get; set; } = new LastIdStation();
		public LastNameStation LastStakeoutRoad { get; set; } = new LastNameStation();
		public LastNameStation LastStakeoutAlignment { get; set; } = new LastNameStation();
		public NamePoco LastCrossSection { get; set; } = new NamePoco();
		public string LastPointNameSurvey { get; set; }

		/// <summary>
		///     Get or set the last Point Code Name used during survey
		/// </summary>
		public string LastPointCodeSurvey { get; set; }

		public string LastTolerenceStakeout { get; set; }

		/// <summary>
		///     Get or set the desired Point code used during survey
		/// </summary>
		public PointCode PtCode { get; set; }

		/// <summary>
		///     Get or set the point pair used during single point tie back
		/// </summary>
		public List<Tuple<PointPoco, PointPoco>> PointPairList { get; set; } = new List<Tuple<PointPoco, PointPoco>>();

		/// <summary>
		/// Setting the pair also recomputes SinglePointOffset as Item1 minus Item2 on each axis;
		/// for example, North values 1005.0 and 1000.0 give a northOffset of 5.0.
		/// </summary>
		public Tuple<PointPoco, PointPoco> SinglePointPair
		{
			get { return singlePointPair; }
			set
			{
				singlePointPair = value;
				// Null resets the offset to a new, default SinglePointOffset, so any offset from
				// an earlier pair is dropped.
				if (singlePointPair == null)
				{
					singlePointOffset = new SinglePointOffset();
				}
				else
				{
					// Both Item1 and Item2 must be non-null here, or the setter throws.
					singlePointOffset.northOffset = singlePointPair.Item1.North - singlePointPair.Item2.North;
					singlePointOffset.eastOffset = singlePointPair.Item1.East - singlePointPair.Item2.East;
					singlePointOffset.elevationOffset = singlePointPair.Item1.Elevation - singlePointPair.Item2.Elevation;
				}
			}
		}

		/// <summary>
		/// Read-only; it changes only through the SinglePointPair setter.
		/// </summary>
		public SinglePointOffset SinglePointOffset => singlePointOffset;

		#region Private members

		private SinglePointOffset singlePointOffset = new SinglePointOffset();
		private Tuple<PointPoco, PointPoco> singlePointPair;

		#endregion
	}
}
