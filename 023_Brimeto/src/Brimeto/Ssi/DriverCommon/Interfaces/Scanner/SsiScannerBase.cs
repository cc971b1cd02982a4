using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Core;
using Brimeto.Ssi.Interfaces.Files;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Scanner.Points;
using Brimeto.Ssi.Interfaces.Utilities.Point;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner
{
    /// <summary>
    /// Base Class for scanners
    /// </summary>
    public abstract class SsiScannerBase : ISsiScanner
    {
        /// <summary>
        /// The state of the scanner.
        /// </summary>
        private ScanState _scanningState;

        /// <summary>
        /// The sensor.
        /// </summary>
        private readonly SensorBase _sensor;

        /// <summary>
        /// Latest Scan Estimate
        /// </summary>
        protected IScanEstimate LatestScanEstimate;

        /// <summary>
        /// Initializes a new instance of the <see cref="SsiScannerBase" /> class.
        /// </summary>
        /// <param name="sensor">The sensor.</param>
        protected SsiScannerBase(SensorBase sensor)
        {
            _sensor = sensor;
        }

        /// <summary>
        /// Gets the event for notifying about scan data.
        /// </summary>
        public virtual event EventHandler<ScanDataEventArgs> ScanData;

        /// <summary>
        /// Gets the event for notifying about scan percent complete.
        /// </summary>
        public virtual event EventHandler<ScanProgressEventArgs> ScanProgress;
        
        /// <summary>
        /// Gets the event for notifying scan state changes.
        /// </summary>
        public virtual event EventHandler<ScanStateChangeEventArgs> ScanStateChanged;

        /// <summary>
        /// Gets the event for notifying scan file events.
        /// </summary>
        public virtual event EventHandler<ScanFileEventArgs> ScanFile;

        /// <summary>
        /// Gets the current state of the scanner.
        /// </summary>
        /// <value>
        /// The state of the scanning.
        /// </value>
        public virtual ScanState ScanningState
        {
            get { return _scanningState; }
            protected set
            {
                // Setting the same state again raises no event, so listeners only see real
                // transitions.
                if (value == _scanningState)
                {
                    return;
                }

                // The field is updated before listeners run, so a handler that reads ScanningState
                // sees the new value.
                _scanningState = value;
                var handler = ScanStateChanged;
                if (handler != null)
                {
                    // Handlers run synchronously on the thread that changed the state. An
                    // exception from a handler propagates to that caller after the state has
                    // already changed.
                    handler(this, new ScanStateChangeEventArgs(_scanningState));
                }
            }
        }

        /// <summary>
        /// Starts the scan.
        /// </summary>
        /// <param name="scanParameter">The scan parameter.</param>
        public abstract void StartScan(IScanParameter scanParameter);

        /// <summary>
        /// Stops the scan.
        /// </summary>
        public abstract void StopScan();

        /// <summary>
        /// Suspends the scan.
        /// </summary>
        public abstract void SuspendScan();

        /// <summary>
        /// Resume the scan.
        /// </summary>
        public abstract void ResumeScan();

        /// <summary>
        /// Creates the scan parameter.
        /// </summary>
        /// <returns>
        /// ScanParameter Implemntation Object
        /// </returns>
        public abstract IScanParameter CreateScanParameter();

        /// <summary>
        /// Fires the scan complete event.
        /// </summary>
        protected void FireScanComplete()
        {
            // Only a scan that was in Stopping ends as Stopped; every other state, including
            // Suspended or Streaming, ends as Idle, so callers can tell a requested stop from a
            // scan that ran to completion.
            ScanningState = ScanningState == ScanState.Stopping ? ScanState.Stopped : ScanState.Idle;
        }

        /// <summary>
        /// Fires the scan data event.
        /// </summary>
        /// <param name="pointSet">The point set.</param>
        /// <param name="format">The format.</param>
        public virtual void FireScanDataEvent(IEnumerable<I3DPoint> pointSet, PointFormatType format)
        {
            // The first batch of points promotes Running to Streaming, which raises
            // ScanStateChanged before the data event itself.
            if (ScanningState == ScanState.Running)
            {
                ScanningState = ScanState.Streaming;
            }

            // Points arriving after the scan has gone Idle are discarded. Other states such as
            // Stopping, Stopped or Suspended still pass data through.
            if (ScanningState == ScanState.Idle)
            {
                return;
            }

            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            var handler = ScanData;
            if (handler != null)
            {
                // The sender is the sensor rather than this scanner, so listeners that compare the
                // sender must expect the sensor. ScanStateChanged is the only event that sends
                // this object.
                handler(_sensor, new ScanDataEventArgs(pointSet, format));
            }
        }

        /// <summary>
        /// Fires the scan file event.
        /// </summary>
        /// <param name="fileInfo">The file information.</param>
        protected void FireScanFileEvent(IFileInfo fileInfo)
        {
            var handler = ScanFile;
            if (handler != null)
            {
                // The sender is the sensor, matching the data and progress events.
                handler(_sensor, new ScanFileEventArgs(fileInfo));
            }
        }

        /// <summary>
        /// Fires the scan percent complete event.
        /// </summary>
        /// <param name="scanEstimate">The scan estimate.</param>
        /// <param name="percentage">The percentage.</param>
        public virtual void FireScanStatusUpdateEvent(IScanEstimate scanEstimate, double percentage)
        {
            // Progress above zero while Starting or Running means data is flowing, so the state
            // moves to Streaming before listeners hear it. A percentage of 0 or below
            // double.Epsilon leaves the state as it is.
            if (percentage > double.Epsilon
                && (ScanningState == ScanState.Running || ScanningState == ScanState.Starting))
            {
                ScanningState = ScanState.Streaming;
            }

            // Once Idle, late progress reports are dropped and LatestScanEstimate keeps its last
            // value, so a finished scan is not overwritten by stray updates.
            if (ScanningState == ScanState.Idle)
            {
                return;
            }

            // Stored even when null, so a later report without an estimate clears the previous
            // one.
            LatestScanEstimate = scanEstimate;

            var handler = ScanProgress;
            if (handler != null)
            {
                // A null estimate falls back to the percentage-only event args instead of passing
                // null on to listeners.
                handler(_sensor,
                    scanEstimate != null
                        ? new ScanProgressEventArgs(scanEstimate, percentage)
                        : new ScanProgressEventArgs(percentage));
            }
        }

        #region SSI DriverCommon Interface

        /// <summary>
        /// Gets the SSIs interface type
        /// </summary>
        /// <value>
        /// The type of the interface.
        /// </value>
        public InterfaceType InterfaceType
        {
            // Always reports the scanner interface type, whatever the concrete driver is.
            get { return InterfaceTypeScanner.Scanner; }
        }

        #endregion

        #region Asynchronous Methods

        /// <summary>
        /// Asynchronously starts the scan.
        /// </summary>
        /// <param name="scanParameter">The scan parameter.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns>
        /// IAsyncResult
        /// </returns>
        public virtual IAsyncResult BeginStartScan(IScanParameter scanParameter, AsyncCallback callback, object state)
        {
            // The abstract StartScan is run through AsyncHelper; pair every call with EndStartScan
            // on the returned result.
            return AsyncHelper.BeginMethod(StartScan, scanParameter, callback, state);
        }

        /// <summary>
        /// Begins the start scan.
        /// </summary>
        /// <param name="scanParameter">The scan parameter.</param>
        /// <param name="callback">The callback.</param>
        /// <returns>
        /// IAsyncResult
        /// </returns>
        public virtual IAsyncResult BeginStartScan(IScanParameter scanParameter, AsyncCallback callback)
        {
            // Uses no user state object.
            return BeginStartScan(scanParameter, callback, null);
        }

        /// <summary>
        /// Blocks until a scan is successfully open.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        public virtual void EndStartScan(IAsyncResult asyncResult)
        {
            // Any exception thrown by StartScan is expected to surface here, not in
            // BeginStartScan.
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Begins the stop scan.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        public virtual IAsyncResult BeginStopScan(AsyncCallback callback, object state)
        {
            // Runs the driver's StopScan through the same helper as the other Begin methods.
            return AsyncHelper.BeginMethod(StopScan, callback, state);
        }

        /// <summary>
        /// Begins the stop scan.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <returns>
        /// Async Result
        /// </returns>
        public virtual IAsyncResult BeginStopScan(AsyncCallback callback)
        {
            // Uses no user state object.
            return BeginStopScan(callback, null);
        }

        /// <summary>
        /// Blocks until the scan task is completed
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        public virtual void EndStopScan(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Begins the suspend scan.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns>
        /// Async Result
        /// </returns>
        public virtual IAsyncResult BeginSuspendScan(AsyncCallback callback, object state)
        {
            // Runs the driver's SuspendScan through the same helper.
            return AsyncHelper.BeginMethod(SuspendScan, callback, state);
        }

        /// <summary>
        /// Begins the suspend scan.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public virtual IAsyncResult BeginSuspendScan(AsyncCallback callback)
        {
            // Uses no user state object.
            return BeginSuspendScan(callback, null);
        }

        /// <summary>
        /// Blocks until the suspend scan task is completed.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        public virtual void EndSuspendScan(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Begins the resume scan.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns>
        /// Async Result
        /// </returns>
        public virtual IAsyncResult BeginResumeScan(AsyncCallback callback, object state)
        {
            // Runs the driver's ResumeScan through the same helper.
            return AsyncHelper.BeginMethod(ResumeScan, callback, state);
        }

        /// <summary>
        /// Begins the resume scan.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <returns>
        /// Async Result
        /// </returns>
        public virtual IAsyncResult BeginResumeScan(AsyncCallback callback)
        {
            // Uses no user state object.
            return BeginResumeScan(callback, null);
        }

        /// <summary>
        /// Blocks until the Resume scan task is completed.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        public virtual void EndResumeScan(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        #endregion
    }
}
