/*
 * Signals a wrong target identifier. The caller always supplies the message text.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
	public class WrongTargetIdException : SsiException
	{
		public WrongTargetIdException(String message) : base(message) { }
	}
}
