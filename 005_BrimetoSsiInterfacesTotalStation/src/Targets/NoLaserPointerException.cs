/*
 * Signals that the laser pointer must be on for the requested target action.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	public class NoLaserPointerException : TargetNotSupportedException
	{
		public NoLaserPointerException() : base("Laser pointer must be enabled.") { }
	}
}
