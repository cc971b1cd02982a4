/*
 * Named point code with a UsedTimes counter.
 */
namespace App.Services.Poco
{
	public class PointCode : NamePoco
	{
		public int UsedTimes { get; set; }
	}
}
