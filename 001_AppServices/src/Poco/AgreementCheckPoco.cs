/*
 * Named record holding an agreement version number and whether it was agreed.
 */
using System;

namespace App.Services.Poco
{
	public class AgreementCheckPoco : NamePoco
	{
		public int VersionNo { get; set; }
		public Boolean Agreed { get; set; }
	}
}
