/*
 * Named map settings: two zoom levels, auto-scroll, whether the map is online, and its source.
 */
namespace App.Services.Poco
{
	public class MapSettingsPoco : NamePoco
	{
		public float ZoomLevel { get; set; }
		public float RoadMapZoomLevel { get; set; }
		public bool AutoScroll { get; set; }
		public bool OnlineMap { get; set; }
		public string MapSource { get; set; }
	}
}
