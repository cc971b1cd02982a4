/*
 * Simulates a point-cloud scanner. PrepareScan turns a scan parameter's rectangular angular frame
 * and resolution into sweep bounds and step sizes, and a background task then walks the frame
 * column by column, producing points on a sphere of random radius and publishing them in batches
 * with progress and time estimates. The public Start, Stop, Suspend and Resume calls check the
 * connection and ScanningState, then either launch RunScan on a task or set the stop and suspend
 * flags that the running loop polls after every point. Suspending blocks the caller until the loop
 * signals suspendedEvent. PrepareScan must run before RunScan because it sets every bound, step
 * and total the loop and the estimates read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Scanner.Points;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Point;
using Brimeto.Ssi.Interfaces.Utilities.Time;
using Brimeto.Ssi.Interfaces.Utilities.Types;
namespace MockScanner
{
	internal partial class PointScanner : SsiScannerBase
	{
		/// <summary>
		/// Kept with its concrete type so the public calls can check IsSensorConnected.
		/// </summary>
		private readonly MockSensor mockSensor;

		/// <summary>
		/// Radius of the simulated sphere in metres; redrawn in [150, 160) at the start of each new
		/// scan.
		/// </summary>
		private double distance = 150.0;

		/// <summary>
		/// Points per published batch, matching the 10000-element buffers in RunScan.
		/// </summary>
		private const int BatchSize = 10000;

		/// <summary>
		/// Simulated rate used to turn point counts into durations, as count / 40000 seconds.
		/// </summary>
		private const double PointsPerSecond = 40000.0;

		private const double FullCircle = Math.PI * 2.0;

		/// <summary>
		/// Reset and awaited by RequestSuspend on the caller's thread, and set by the scan loop
		/// once it has actually paused.
		/// </summary>
		private readonly AutoResetEvent suspendedEvent = new AutoResetEvent(initialState: false);

		/// <summary>
		/// Sweep bounds in radians, filled by PrepareScan; horizontalStart is moved forward on
		/// suspend so a resumed run continues from that column.
		/// </summary>
		private double horizontalStart;

		private double horizontalEnd;

		private double verticalStart;

		private double verticalEnd;

		/// <summary>
		/// Angular step per point on each axis, derived from whichever resolution kind was given.
		/// </summary>
		private double horizontalStep;

		private double verticalStep;

		private PointFormatType pointFormat;

		private FrameType frameType;

		/// <summary>
		/// Expected number of points, truncated per axis; scannedPoints counts points produced so
		/// far and is kept across a resume.
		/// </summary>
		private int totalPoints;

		private int scannedPoints;

		private TimeSpan elapsed = TimeSpan.Zero;

		private TimeSpan totalTime = TimeSpan.Zero;

		/// <summary>
		/// Measures scan time; Start is called without a reset, so time from before a suspend
		/// carries into the resumed run.
		/// </summary>
		private readonly Stopwatch stopwatch;

		/// <summary>
		/// Set by the caller's thread and read once per point by the scan task.
		/// </summary>
		private bool stopRequested;

		private bool suspendRequested;

		public PointScanner(MockSensor sensor)
			: base(sensor)
		{
			mockSensor = sensor;
			stopwatch = new Stopwatch();
		}

		/// <summary>
		/// Rejects only the four transitional states; every other state returns and is handled by
		/// the caller's own switch.
		/// </summary>
		private void EnsureNotBusy()
		{
			switch (base.ScanningState)
			{
			default:
				return;
			case ScanState.Starting:
			case ScanState.Suspending:
			case ScanState.Resuming:
			case ScanState.Stopping:
				throw new SensorBusyException($"Task {base.ScanningState} already performing");
			case ScanState.Scanning:
			case ScanState.Measuring:
			case ScanState.Suspended:
				break;
			}
		}

		public override void StartScan(IScanParameter scanParameter)
		{
			if (scanParameter == null)
			{
				throw new ArgumentNullException("scanParameter");
			}
			if (!(scanParameter is ScanParameter))
			{
				throw new ArgumentException("Unsupported scan parameter found.");
			}
			if (!mockSensor.IsSensorConnected)
			{
				throw new NotConnectedException();
			}
			EnsureNotBusy();
			// From Suspended a brand-new scan is prepared and the suspended position is discarded;
			// states not listed here fall through with no effect.
			switch (base.ScanningState)
			{
			case ScanState.Idle:
			case ScanState.Suspended:
				StartNewScan(scanParameter);
				break;
			case ScanState.Scanning:
				throw new SensorBusyException("Scan task already in progress.");
			}
		}

		public override void StopScan()
		{
			if (!mockSensor.IsSensorConnected)
			{
				throw new NotConnectedException();
			}
			EnsureNotBusy();
			// A running scan is only flagged to stop, and this call returns before the loop has
			// ended.
			switch (base.ScanningState)
			{
			case ScanState.Scanning:
				RequestStop();
				break;
			case ScanState.Suspended:
				StopSuspendedScan();
				break;
			}
		}

		public override void SuspendScan()
		{
			if (!mockSensor.IsSensorConnected)
			{
				throw new NotConnectedException();
			}
			EnsureNotBusy();
			// Only a running scan can be suspended; in any other non-busy state the call does
			// nothing.
			switch (base.ScanningState)
			{
			case ScanState.Scanning:
				RequestSuspend();
				break;
			}
		}

		public override void ResumeScan()
		{
			if (!mockSensor.IsSensorConnected)
			{
				throw new NotConnectedException();
			}
			EnsureNotBusy();
			switch (base.ScanningState)
			{
			case ScanState.Idle:
				throw new NotSupportedModeException("No scan running");
			case ScanState.Suspended:
				ResumeSuspendedScan();
				break;
			case ScanState.Scanning:
				throw new SensorBusyException("Scan task already in progress.");
			}
		}

		public override IScanParameter CreateScanParameter()
		{
			return new ScanParameter(mockSensor);
		}

		/// <summary>
		/// Predicts duration and point count without scanning; 200 ms is added to every estimate.
		/// Example: a 1 × 0.5 rad frame at 0.01 rad gives 100 × 50 = 5000 points, 0.125 s, reported
		/// as 0.325 s.
		/// </summary>
		public static IScanEstimate CreateScanEstimate(IFrame frame, IScanResolution resolution)
		{
			if (frame == null)
			{
				throw new ArgumentNullException("frame");
			}
			if (resolution == null)
			{
				throw new ArgumentNullException("resolution");
			}
			IFrameRectangular frameRectangular = null;
			if (!(frame is IFrameBounds) || (frameRectangular = ((IFrameBounds)frame).BoundingFrame) == null)
			{
				throw new SsiException("Invalid scan frame.");
			}
			TimeSpan timeSpan = TimeSpan.Zero;
			int pointCount = 0;
			if (resolution is ResolutionAngular)
			{
				SphericalAngles intervalInRadian = ((ResolutionAngular)resolution).IntervalInRadian;
				pointCount = (int)(((IFrameBounds)frameRectangular).HorizontalSpan / intervalInRadian.HorizontalAngle) * (int)(((IFrameBounds)frameRectangular).VerticalSpan / intervalInRadian.VerticalAngle);
				timeSpan = TimeSpan.FromSeconds((double)pointCount / 40000.0);
			}
			else if (resolution is ResolutionSpatial)
			{
				double intervalInMeter = ((ResolutionSpatial)resolution).IntervalInMeter;
				// The spacing becomes an angle at the simulated distance, taken at its starting 150 m
				// (a scan's lies between 150 and 160 m), and each axis count is truncated before
				// multiplying, as in PrepareScan.
				pointCount = (int)(((IFrameBounds)frameRectangular).HorizontalSpan / (intervalInMeter / 150.0)) * (int)(((IFrameBounds)frameRectangular).VerticalSpan / (intervalInMeter / 150.0));
				timeSpan = TimeSpan.FromSeconds((double)pointCount / 40000.0);
			}
			else if (resolution is ResolutionTimeBased)
			{
				TimeSpan timeLimit = ((ResolutionTimeBased)resolution).TimeLimit;
				// NextDouble is in [0, 1), so the estimate lies between 1 and 1.5 times the limit;
				// a 10 s limit drawn at 12 s gives 480000 points.
				timeSpan = TimeSpan.FromSeconds((1.0 + new Random().NextDouble() / 2.0) * timeLimit.TotalSeconds);
				pointCount = (int)(timeSpan.TotalSeconds * 40000.0);
			}
			else
			{
				throw new SsiException("Invalid scan resolution.");
			}
			timeSpan = timeSpan.Add(TimeSpan.FromMilliseconds(200.0));
			return new ScanEstimate(timeSpan, pointCount);
		}

		private void StartNewScan(IScanParameter scanParameter)
		{
			PrepareScan(scanParameter);
			Task.Run(delegate
			{
				RunNewScan();
			});
		}

		private void ResumeSuspendedScan()
		{
			Task.Run(delegate
			{
				ContinueScan();
			});
		}

		/// <summary>
		/// Blocks up to 10 s until the scan loop reaches its next point check and sets
		/// suspendedEvent; a timeout throws.
		/// </summary>
		private void RequestSuspend()
		{
			if (stopRequested)
			{
				throw new SensorBusyException("Stop already required.");
			}
			if (suspendRequested)
			{
				throw new SensorBusyException("Suspended already required.");
			}
			suspendRequested = true;
			suspendedEvent.Reset();
			if (!suspendedEvent.WaitOne(10000))
			{
				throw new SsiException("Failed to suspend the scan.");
			}
		}

		private void RequestStop()
		{
			if (stopRequested)
			{
				throw new SensorBusyException("Stop already required.");
			}
			if (suspendRequested)
			{
				throw new SensorBusyException("Suspended already required.");
			}
			// The state changes at once, so EnsureNotBusy rejects further commands while the loop
			// winds down.
			ScanningState = ScanState.Stopping;
			stopRequested = true;
		}

		private void PrepareScan(IScanParameter scanParameter)
		{
			IFrameRectangular boundingFrame = null;
			if (!(scanParameter.Frame is IFrameBounds frameBounds) || (boundingFrame = frameBounds.BoundingFrame) == null)
			{
				throw new ArgumentOutOfRangeException("scanParameter", "Invalid scan frame.");
			}
			// Corners may come in either order, so min and max give an ascending range on each
			// axis.
			horizontalStart = Math.Min(boundingFrame.UpperLeftCorner.HorizontalAngle, boundingFrame.LowerRightCorner.HorizontalAngle);
			horizontalEnd = Math.Max(boundingFrame.UpperLeftCorner.HorizontalAngle, boundingFrame.LowerRightCorner.HorizontalAngle);
			verticalStart = Math.Min(boundingFrame.UpperLeftCorner.VerticalAngle, boundingFrame.LowerRightCorner.VerticalAngle);
			verticalEnd = Math.Max(boundingFrame.UpperLeftCorner.VerticalAngle, boundingFrame.LowerRightCorner.VerticalAngle);
			if (horizontalEnd - horizontalStart > FullCircle)
			{
				throw new ArgumentOutOfRangeException("scanParameter", "Horizontal span bigger than pi.");
			}
			frameType = boundingFrame.FrameType;
			// For a frame wider than pi, the sweep runs from the larger angle past 2π to the
			// smaller one; with bounds 1 and 2 it covers 2 to 1 + 2π, a span of about 5.28 rad.
			if (frameType == FrameType.MoreThanPiHorizontal)
			{
				double start = horizontalStart;
				horizontalStart = horizontalEnd;
				horizontalEnd = start + FullCircle;
			}
			horizontalStep = 0.0;
			verticalStep = 0.0;
			if (scanParameter.Resolution is ResolutionAngular)
			{
				horizontalStep = ((ResolutionAngular)scanParameter.Resolution).IntervalInRadian.HorizontalAngle;
				verticalStep = ((ResolutionAngular)scanParameter.Resolution).IntervalInRadian.VerticalAngle;
			}
			else if (scanParameter.Resolution is ResolutionSpatial)
			{
				// Uses the distance held now, either the previous scan's value or the initial 150,
				// because the new one is drawn later in RunScan.
				horizontalStep = ((ResolutionSpatial)scanParameter.Resolution).IntervalInMeter / distance;
				verticalStep = ((ResolutionSpatial)scanParameter.Resolution).IntervalInMeter / distance;
			}
			else
			{
				if (!(scanParameter.Resolution is ResolutionTimeBased))
				{
					throw new ArgumentOutOfRangeException("scanParameter", "Invalid resolution");
				}
				TimeSpan timeLimit = ((ResolutionTimeBased)scanParameter.Resolution).TimeLimit;
				double pointCount = timeLimit.TotalSeconds * 40000.0;
				if (Math.Abs(pointCount - 0.0) < 1E-05)
				{
					throw new ArgumentOutOfRangeException("scanParameter", "Invalid time based resolution.");
				}
				// Square cells whose count matches the time budget; a 1 × 0.5 rad frame at 1 s
				// wants 40000 points, giving a step of about 0.003536 rad and 282 × 141 = 39762
				// points.
				horizontalStep = (verticalStep = Math.Sqrt((double)(((IFrameBounds)boundingFrame).HorizontalSpan * ((IFrameBounds)boundingFrame).VerticalSpan) / pointCount));
			}
			if (Math.Abs(horizontalStep - 0.0) < 1E-06 || Math.Abs(verticalStep - 0.0) < 1E-06)
			{
				throw new ArgumentOutOfRangeException("scanParameter", "Invalid resolution.");
			}
			pointFormat = scanParameter.PointFormatType;
			totalPoints = (int)((horizontalEnd - horizontalStart) / horizontalStep) * (int)((verticalEnd - verticalStart) / verticalStep);
			totalTime = TimeSpan.FromSeconds((double)totalPoints / 40000.0);
		}

		private void RunScan(bool newScan)
		{
			ScanningState = ScanState.Scanning;
			stopRequested = false;
			suspendRequested = false;
			if (newScan)
			{
				scannedPoints = 0;
				RandomizeDistance();
			}
			stopwatch.Start();
			Cartesian3DPoint[] array = ((pointFormat != PointFormatType.StandardPoint) ? new Cartesian3DPointAndLuminance[10000] : new Cartesian3DPoint[10000]);
			int count = 0;
			// Stopping one step short of each end yields the truncated per-axis count used for
			// totalPoints, though float accumulation can shift it by one.
			for (double horizontal = horizontalStart; horizontal <= horizontalEnd - horizontalStep; horizontal += horizontalStep)
			{
				for (double vertical = verticalStart; vertical <= verticalEnd - verticalStep; vertical += verticalStep)
				{
					// Example: horizontal 0.5 and vertical 1.0 give 500 % 255 = 245.
					byte luminance = (byte)(horizontal * vertical * 1000.0 % 255.0);
					double radius = distance * Math.Sin(vertical);
					// Vertical acts as the polar angle from the z axis and horizontal is measured
					// from the y axis; at vertical π/2 and horizontal 0 the point is (0, distance,
					// 0).
					Cartesian3DPoint cartesian3DPoint = new Cartesian3DPoint(radius * Math.Sin(horizontal), radius * Math.Cos(horizontal), distance * Math.Cos(vertical));
					array[count] = ((pointFormat == PointFormatType.StandardPoint) ? cartesian3DPoint : new Cartesian3DPointAndLuminance(cartesian3DPoint, luminance));
					count++;
					scannedPoints++;
					// The flags are read once so the batch flush and the stop or suspend branches
					// act on the same snapshot.
					bool stop = stopRequested;
					bool suspend = suspendRequested;
					if (count == 10000 || stop || suspend)
					{
						elapsed = stopwatch.Elapsed;
						if (count < 10000)
						{
							Array.Resize(ref array, count);
						}
						PublishPoints(array);
						count = 0;
						// A fresh buffer is allocated because the published one has gone to event
						// subscribers; the delay paces the batches.
						array = ((pointFormat != PointFormatType.StandardPoint) ? new Cartesian3DPointAndLuminance[10000] : new Cartesian3DPoint[10000]);
						Task.Delay(TimeSpan.FromMilliseconds(300.0)).Wait();
					}
					if (stop)
					{
						stopwatch.Stop();
						FireScanComplete();
						return;
					}
					if (suspend)
					{
						// Resuming restarts this whole column from verticalStart, so its points
						// already produced are produced and counted again.
						horizontalStart = horizontal;
						stopwatch.Stop();
						suspendedEvent.Set();
						// Releases the caller blocked in RequestSuspend before the state changes
						// and completion fires.
						ScanningState = ScanState.Suspending;
						FireScanComplete();
						return;
					}
				}
			}
			// After the last row a late stop or suspend request is still honoured; a stop publishes
			// the final partial batch first, a suspend returns before it is published.
			Task.Delay(TimeSpan.FromMilliseconds(250.0)).Wait();
			if (stopRequested)
			{
				stopwatch.Stop();
				elapsed = stopwatch.Elapsed;
				if (count > 0)
				{
					Array.Resize(ref array, count);
					PublishPoints(array);
				}
				ScanningState = ScanState.Stopping;
				FireScanComplete();
				return;
			}
			if (suspendRequested)
			{
				stopwatch.Stop();
				suspendedEvent.Set();
				ScanningState = ScanState.Suspending;
				FireScanComplete();
				return;
			}
			stopwatch.Stop();
			elapsed = stopwatch.Elapsed;
			if (count > 0)
			{
				if (count < 10000)
				{
					Array.Resize(ref array, count);
				}
				PublishPoints(array);
			}
			FireScanComplete();
		}

		/// <summary>
		/// The data event fires before the status event; a count overshoot from float drift or a
		/// resume is clamped to progress 1. Example: 10000 of 39762 points gives about 0.2515.
		/// </summary>
		private void PublishPoints(IEnumerable<I3DPoint> pointsArray)
		{
			double progress = (double)scannedPoints / (double)totalPoints;
			if (progress > 1.0)
			{
				progress = 1.0;
			}
			ScanEstimate scanEstimate = new ScanEstimate(new TimeEstimate(elapsed, totalTime.Subtract(elapsed), totalTime), scannedPoints, totalPoints - scannedPoints, totalPoints);
			// An array is passed on as is, and any other sequence is copied into one.
			I3DPoint[] array = pointsArray as I3DPoint[];
			if (!(pointsArray is I3DPoint[]))
			{
				array = pointsArray.ToArray();
			}
			FireScanDataEvent(array, pointFormat);
			FireScanStatusUpdateEvent(scanEstimate, progress);
		}

		private void RandomizeDistance()
		{
			Random random = new Random();
			// NextDouble is in [0, 1), so distance falls in [150, 160).
			distance = 150.0 + random.NextDouble() * 10.0;
		}

		private void RunNewScan()
		{
			RunScan(newScan: true);
		}

		private void ContinueScan()
		{
			RunScan(newScan: false);
		}
	}
}
