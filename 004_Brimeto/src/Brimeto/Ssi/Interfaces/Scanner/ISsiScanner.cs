using System;
using Brimeto.Ssi.Interfaces.Scanner.Points;
using Brimeto.Ssi.Interfaces.Utilities.Time;
using Brimeto.Ssi.Logging;

namespace Brimeto.Ssi.Interfaces.Scanner
{
    /// <summary>
    /// <para>
    /// The Scanner defined <see cref="I3DPoint"/>s are all build from one point,
    /// and only contain the uncorrected distance measurement.
    /// </para>
    /// <para>
    /// Arguments for this event are <see cref="ScanDataEventArgs"/>.
    /// </para>
    /// </summary>
    /// <example>
    /// <code title="Example of initializing a device implementing the plugin interface ISsiScanner and start a scan">
    /// private void plugin_ScanData(object sender, ScanDataEventArgs e)
    /// {
    /// }
    /// 
    /// void plugin_ScanProgress(object sender, ScanProgressEventArgs e)
    /// {
    /// }
    /// 
    /// void plugin_ScanStateChanged(object sender, ScanStateChangeEventArgs e)
    /// {
    /// }
    /// 
    /// void plugin_ScanFile(object sender, ScanFileEventArgs e)
    /// {
    /// }
    /// 
    /// private ISsiDeviceInitializer _choices;
    /// 
    /// void startScan()
    /// {
    /// _choices = SsiDevice.Initializer.Instance; 
    /// _choices.TimeOut = new TimeSpan(0, 0, 0, 0, 400); 
    /// _choices.RequestInterface(InterfaceTypeScanner.Scanner);
    /// plugin = _choices.CreateSsiDevice().GetInterface(InterfaceTypeScanner.Scanner); 
    ///
    /// plugin.ScanData += plugin_ScanData;
    /// plugin.ScanProgress += plugin_ScanProgress;
    /// plugin.ScanStateChanged += plugin_ScanStateChanged;
    /// plugin.ScanFile += plugin_ScanFile;
    /// 
    /// IScanParameter scanParameter = plugin.CreateScanParameter();
    /// scanParameter.Resolution = scanParameter.CreateScanResolution(ResolutionType.PresetAngles);
    /// ((IResolutionPreset)scanParameter.Resolution).PresetType = PresetType.Coarse;
    /// ((IResolutionPreset)scanParameter.Resolution).SubLevel = 1;
    /// IScanEstimate scanEstimate = scanParameter.EstimateScan();
    /// 
    /// plugin.StartScan(scanParameter);
    /// }
    /// </code>
    /// </example>
    /// <seealso cref="ScanDataEventArgs"/>
    /// <seealso cref="PointFormatType"/>
    /// <seealso cref="Cartesian3DPoint"/>
    public interface ISsiScanner : ISsiInterface
    {
        /// <summary>
        /// The Scanner defined <see cref="I3DPoint"/>s are all build from one point,
        /// and only contain the uncorrected distance measurement.
        /// <para>
        /// Arguments for this event are <see cref="ScanDataEventArgs"/>.
        /// </para>
        /// </summary>
        /// <example>
        /// <code title="Example of Scanner interface - ScanData event.">
        /// private void plugin_ScanData(object sender, ScanDataEventArgs e)
        /// {
        /// }
        /// </code>
        /// </example>
        /// <seealso cref="ScanDataEventArgs"/>
        /// <seealso cref="PointFormatType"/>
        /// <seealso cref="Cartesian3DPoint"/>
        event EventHandler<ScanDataEventArgs> ScanData;

        /// <summary>
        /// <para>
        /// Arguments for this event are <see cref="ScanProgressEventArgs"/>.
        /// </para>
        /// </summary>
        /// <example>
        /// <code title="Example of Scanner interface - ScanProgress event.">
        /// private void plugin_ScanProgress(object sender, ScanProgressEventArgs e)
        /// {
        /// }
        /// </code>
        /// </example>
        /// <seealso cref="ScanProgressEventArgs"/>
        event EventHandler<ScanProgressEventArgs> ScanProgress;

        /// <summary>
        /// <para>
        /// Arguments for this event are <see cref="ScanStateChangeEventArgs"/>.
        /// </para>
        /// </summary>
        /// <example>
        /// <code title="Example of Scanner interface - ScanStateChanged event.">
        /// private void plugin_ScanStateChanged(object sender, ScanStateChangeEventArgs e)
        /// {
        /// }
        /// </code>
        /// </example>
        /// <seealso cref="ScanStateChangeEventArgs"/>
        event EventHandler<ScanStateChangeEventArgs> ScanStateChanged;

        /// <summary>
        /// <para>
        /// Arguments for this event are <see cref="ScanFileEventArgs"/>.
        /// </para>
        /// </summary>
        /// <example>
        /// <code title="Example of Scanner interface - ScanFile event.">
        /// private void plugin_ScanFile(object sender, ScanFileEventArgs e)
        /// {
        /// }
        /// </code>
        /// </example>
        /// <seealso cref="ScanFileEventArgs"/>
        event EventHandler<ScanFileEventArgs> ScanFile;

        /// <summary>
        /// Current position in the ScanState cycle; changes are also raised through
        /// ScanStateChanged.
        /// </summary>
        ScanState ScanningState { get; }

        /// <summary>
        /// The parameter object should come from CreateScanParameter on this same scanner, as in
        /// the example above.
        /// </summary>
        void StartScan(IScanParameter scanParameter);

        /// <summary>
        /// Each Begin call is finished by passing its IAsyncResult to the matching End method, here
        /// EndStartScan.
        /// </summary>
        IAsyncResult BeginStartScan(IScanParameter scanParameter, AsyncCallback callback);

        /// <summary>
        /// The state object is passed back through the IAsyncResult so the callback can tell calls
        /// apart.
        /// </summary>
        IAsyncResult BeginStartScan(IScanParameter scanParameter, AsyncCallback callback, Object state);

        /// <summary>
        /// Completes a BeginStartScan call; the asyncResult must be the one that call returned.
        /// </summary>
        void EndStartScan(IAsyncResult asyncResult);

        /// <summary>
        /// Stopping moves the scan through Stopping, and each change is reported through
        /// ScanStateChanged.
        /// </summary>
        void StopScan();

        /// <summary>
        /// Finish with EndStopScan using the IAsyncResult returned here.
        /// </summary>
        IAsyncResult BeginStopScan(AsyncCallback callback);

        IAsyncResult BeginStopScan(AsyncCallback callback, Object state);

        /// <summary>
        /// Completes a BeginStopScan call with the result that call returned.
        /// </summary>
        void EndStopScan(IAsyncResult asyncResult);

        /// <summary>
        /// Suspending passes through Suspending to Suspended; ResumeScan continues from there.
        /// </summary>
        void SuspendScan();

        /// <summary>
        /// Finish with EndSuspendScan using the returned IAsyncResult.
        /// </summary>
        IAsyncResult BeginSuspendScan(AsyncCallback callback);

        IAsyncResult BeginSuspendScan(AsyncCallback callback, Object state);

        void EndSuspendScan(IAsyncResult asyncResult);

        /// <summary>
        /// Resuming passes through Resuming back to Running.
        /// </summary>
        void ResumeScan();

        /// <summary>
        /// Finish with EndResumeScan using the returned IAsyncResult.
        /// </summary>
        IAsyncResult BeginResumeScan(AsyncCallback callback);

        IAsyncResult BeginResumeScan(AsyncCallback callback, Object state);

        void EndResumeScan(IAsyncResult asyncResult);

        /// <summary>
        /// Returns a fresh parameter set whose factory methods build the resolution, frame and
        /// storage manager this scanner supports.
        /// </summary>
        IScanParameter CreateScanParameter();
    }
}
