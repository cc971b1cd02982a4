namespace MockScanner
{
	internal partial class PointScanner
	{
		/// <summary>
		/// Ends a suspended scan: nothing is scanning any more, so the scan goes straight from
		/// Stopping to Stopped without publishing further points.
		/// </summary>
		private void StopSuspendedScan()
		{
			ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Stopping;
			stopwatch.Stop();
			FireScanComplete();
		}
	}
}
