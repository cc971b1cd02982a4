using Brimeto.Ems.Lsi;

namespace App.Services.Poco
{
	/// <summary>
	/// Files and models used when broadcasting RTCM corrections.
	/// </summary>
	public class BroadcastRtcmInfo
	{
		/// <summary>
		///     Path name of rtd file
		/// </summary>
		public string RtdFileName { get; set; }

		/// <summary>
		///     Geoid model in survey/base
		/// </summary>
		public GeoidModel Geoid { get; set; }

		/// <summary>
		///     Shift grid in survey/base
		/// </summary>
		public ShiftGrid ShiftGrid { get; set; }
	}
}
