/*
 * Carries the newly selected target to handlers. It may be null, because nothing is checked.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	using System;

	public class TargetChangedEventArgs : EventArgs
	{
		public TargetChangedEventArgs(ITarget target)
		{
			Target = target;
		}

		public ITarget Target { get; private set; }
	}
}
