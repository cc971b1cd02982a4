/*
 * RTX settings kept as strings: reference frame and epoch, tectonic plate, stream, APN, PIN and
 * login.
 */
namespace App.Services.Poco
{
	public class RtxPoco
	{
		public string ReferenceFrame { get; set; }
		public string ReferenceFrameEpoch { get; set; }
		public string TectonicPlate { get; set; }
		public string Stream { get; set; }
		public string Apn { get; set; }
		public string Pin { get; set; }
		public string User { get; set; }
		public string Password { get; set; }
	}
}
