/*
 * Tests, ignoring case, whether a name ends with an extension; blank input, or a name no longer
 * than the extension, gives false.
 */
using System;

namespace App.Services.ImportExport
{
	public class CheckFile
	{
		public static bool CheckFileExt(string name, string ext)
		{
			if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(ext))
			{
				return false;
			}

			var nameLen = name.Length;
			return nameLen > ext.Length
				   && String.Compare(name, nameLen - ext.Length, ext, 0, ext.Length, StringComparison.OrdinalIgnoreCase) == 0;
		}
	}
}
