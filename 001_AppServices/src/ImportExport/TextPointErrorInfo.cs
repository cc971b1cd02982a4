/*
 * Pairs a line number with a reason string; both stay settable after construction.
 */
namespace App.Services.ImportExport
{
	public class TextPointErrorInfo
	{
		public TextPointErrorInfo(int line, string reason)
		{
			Line = line;
			Reason = reason;
		}

		public int Line { get; set; }
		public string Reason { get; set; }
	}
}
