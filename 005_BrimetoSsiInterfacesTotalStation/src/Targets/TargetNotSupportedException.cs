/*
 * Base for the laser-pointer and working-mode exceptions, so catching it catches all three as
 * well.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	using System;

	public class TargetNotSupportedException : SsiException
	{
		public TargetNotSupportedException() : this("Target does not support the desired action.") { }
		public TargetNotSupportedException(String message) : base(message) { }
	}
}
