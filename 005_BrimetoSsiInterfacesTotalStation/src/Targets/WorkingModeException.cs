/*
 * Signals that the current working mode forbids the operation, as a TargetNotSupportedException.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	public class WorkingModeException : TargetNotSupportedException
	{
		public WorkingModeException() : base("Operation is not allowed in current working mode.") { }
	}
}
