using Brimeto.Ems.Definition;

namespace App.Services.Poco
{
	/// <summary>
	/// Options for a static logging session. These are public fields, not properties.
	/// </summary>
	public class StaticParamPoco : NamePoco
	{
		//the folder path of log file
		public string logFile;
		//point name
		public string ptName;
		//point code
		public string ptCode;
		//start time
		public string startTime;
		//occupate interval
		public double interval;
		//the duration time for logging
		public int duration;
		//the height of Antenna 
		public double antennaHeight;
		//measure method
		public string measureMethod;
		//the measure method of user
		public string measureMethodOriginal;
		//antenna module
		public AntennaModel antennaModel;
		//occupation time
		public int occupationTime;
	}
}
