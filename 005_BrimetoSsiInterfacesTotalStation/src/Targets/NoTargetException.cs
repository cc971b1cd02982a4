/*
 * Signals that no target is present. The caller always supplies the message text.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	public class NoTargetException : SsiException
	{
		public NoTargetException(String message) : base(message) { }
	}
}
