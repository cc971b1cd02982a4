/*
 * Antenna settings: the model, how it is measured, its offsets and height. New instances start as
 * internal and as having a model.
 */
namespace App.Services.Poco
{
	public class Antenna
	{
		public AntennaModel AntennaModel { get; set; }

		public bool IsInternal { get; set; } = true;

		public bool HasModel { get; set; } = true;

		public string MeasureTo { get; set; }

		public string MeasureMethodOriginal { get; set; }

		public double HOffset { get; set; }

		public double VOffset { get; set; }

		public double AntennaHeight { get; set; }
	}
}
