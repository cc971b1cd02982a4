/*
 * Signals that the target was lost. The caller always supplies the message text.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	public class TargetLostException : SsiException
	{
		public TargetLostException(String message) : base(message) { }
	}
}
