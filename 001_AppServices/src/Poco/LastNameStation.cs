/*
 * Pairs a named record with a station value; NamePoco starts null.
 */
namespace App.Services.Poco
{
	public class LastNameStation
	{
		public NamePoco NamePoco { get; set; }
		public double Station { get; set; }
	}
}
