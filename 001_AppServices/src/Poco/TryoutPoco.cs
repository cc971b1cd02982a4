/*
 * Named record with flags for whether tryout may be shown and whether it is active.
 */
using System;

namespace App.Services.Poco
{
	public class TryoutPoco : NamePoco
	{
		public Boolean AllowedShowTryout { get; set; }
		public Boolean IsTryout { get; set; }
	}
}
