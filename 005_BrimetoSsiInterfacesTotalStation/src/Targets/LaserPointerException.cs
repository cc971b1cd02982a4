/*
 * Signals that the laser pointer must be off for the requested target action.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	public class LaserPointerException : TargetNotSupportedException
	{
		public LaserPointerException() : base("Laser pointer has to be disabled.") { }
	}
}
