/*
 * Two exception types carry assertion messages; the pass type derives from the base, so catching
 * the base also catches it.
 */
using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Test
{
	[Code(Developers.Joshua)]
	public class CrossAssertException : Exception
	{
		public CrossAssertException(string message): base( message )
		{
		}

	}

	[Code(Developers.Joshua)]
	public class CrossAssertPassException : CrossAssertException
	{
		public CrossAssertPassException(string message): base( message )
		{
		}

	}
}
