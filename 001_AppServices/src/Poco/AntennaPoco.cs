/*
 * Named record that pairs a name with one Antenna settings object.
 */
namespace App.Services.Poco
{
	public class AntennaPoco : NamePoco
	{
		public Antenna antenna { get; set; }
	}
}
