/*
 * Signals that no target is configured. The parameterless constructor chains to the message
 * constructor with a default text.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	using System;

	public class NoTargetConfiguredException : SsiException
	{
		public NoTargetConfiguredException() : this("No target configured") { }
		public NoTargetConfiguredException(String message) : base(message) { }
		public NoTargetConfiguredException(String message, Exception inner) : base(message, 0, inner) { }
	}
}
