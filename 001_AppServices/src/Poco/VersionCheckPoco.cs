/*
 * Named record holding the date and time of a version check.
 */
using System;

namespace App.Services.Poco
{
	public class VersionCheckPoco:NamePoco
	{
		public DateTime CheckDateTime { get; set; }
	}
}
