/*
 * Runs the scan lifecycle for a camera sensor on top of the shared scanner base class. StartScan
 * validates the sensor and the parameter, brackets the instrument call in CommandBegin/CommandEnd,
 * and turns the scan frame into an instrument scan request. FinishScan and SetScanState let other
 * driver code report progress or completion, and a disconnect from the sensor forces the state to
 * Invalid. Every state change goes through the ScanningState setter, which also signals an event,
 * so callers can wait on state transitions. EstimateScan reuses the latest estimate while the
 * state is valid and otherwise asks the instrument.
 */
namespace CameraDriver
{
    internal class ScanController : Brimeto.Ssi.DriverCommon.Interfaces.Scanner.SsiScannerBase
    {
        private readonly CameraSensor sensor;
        /// <summary>
        /// Auto-reset event set on every ScanningState assignment; it releases a single waiter and
        /// then resets, so a waiter sees one transition at a time rather than a level.
        /// </summary>
        private readonly System.Threading.AutoResetEvent scanStateChanged = new System.Threading.AutoResetEvent(false);
        /// <summary>
        /// Holds the exception passed to FinishScan; it is overwritten on every completion,
        /// including with null.
        /// </summary>
        private Brimeto.Ssi.SsiException scanException;
        private string scanName;
        private string scanFolder;

        public ScanController(CameraSensor sensor) :
                base(sensor)
        {
            // The same sensor goes to the base class and to this field, and the subscription below
            // keeps the controller's state in step with the connection.
            this.sensor = sensor;
            ((Brimeto.Ssi.DriverCommon.SensorBase)this.sensor).ConnectionStateChanged += new System.EventHandler<Brimeto.Ssi.Connection.ConnectionStateChangedEventArgs>(this.OnConnectionStateChanged);
        }

        /// <summary>
        /// All writes in this class go through this setter, so the base value and the
        /// scanStateChanged signal never drift apart; the setter is protected, and outside code
        /// reaches it only through SetScanState.
        /// </summary>
        public override Brimeto.Ssi.Interfaces.Scanner.ScanState ScanningState
        {
            get
            {
                return base.ScanningState;
            }
            protected set
            {
                base.ScanningState = value;
                this.scanStateChanged.Set();
            }
        }

        /// <summary>
        /// Only a Disconnected notification has an effect; other connection states leave the scan
        /// state untouched.
        /// </summary>
        private void OnConnectionStateChanged(object sender, Brimeto.Ssi.Connection.ConnectionStateChangedEventArgs e)
        {
            if (e.ConnectionState == Brimeto.Ssi.Connection.ConnectionState.Disconnected)
            {
                this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Invalid;
            }
        }

        /// <summary>
        /// Maps a completion status to a scan state and then always raises scan-complete. A status
        /// other than Error, Stopped or Aborted leaves the state unchanged but still fires the
        /// event.
        /// </summary>
        internal void FinishScan(Brimeto.Ssi.SsiException exception, ScanCompletionStatus scanCompletionStatus)
        {

            this.scanException = exception;
            switch (scanCompletionStatus)
            {
                case ScanCompletionStatus.Error:
                    this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Invalid;
                    break;
                case ScanCompletionStatus.Stopped:
                    this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Stopped;
                    break;
                case ScanCompletionStatus.Aborted:
                    this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Aborted;
                    break;
            }
            base.FireScanComplete();
        }

        private void SetScanFileFolder(string scanFilePath)
        {
        }

        /// <summary>
        /// Passes the sequence straight through when it is already an array; otherwise
        /// Enumerable.ToArray enumerates it once into a new array, so the base method always
        /// receives an array.
        /// </summary>
        public override void FireScanDataEvent(System.Collections.Generic.IEnumerable<Brimeto.Ssi.Interfaces.Utilities.Point.I3DPoint> pointSet, Brimeto.Ssi.Interfaces.Scanner.Points.PointFormatType format)
        {
            base.FireScanDataEvent(pointSet as Brimeto.Ssi.Interfaces.Utilities.Point.I3DPoint[] ?? System.Linq.Enumerable.ToArray<Brimeto.Ssi.Interfaces.Utilities.Point.I3DPoint>(pointSet), format);
        }

        private void ProcessPointSet(System.Collections.Generic.IEnumerable<Brimeto.Ssi.Interfaces.Utilities.Point.I3DPoint> pointSet)
        {
        }

        /// <summary>
        /// The checks before the try block throw without touching ScanningState. Once inside the
        /// try, any failure sets the state to Invalid and rethrows, CommandEnd runs in every case,
        /// and the state becomes Scanning only after the instrument call returns normally.
        /// </summary>
        private void StartScan(Brimeto.Ssi.Interfaces.Scanner.IScanParameter scanParameter)
        {
            Brimeto.Ssi.Interfaces.Utilities.Frame.IFrame frame;
            this.sensor.CheckConnected();
            if (scanParameter == null)
                throw new System.ArgumentNullException("scanParameter");
            // Only parameters of type ErrorCodes, as made by CreateScanParameter, are accepted
            // here.
            if (!(scanParameter is ErrorCodes))
                throw new System.ArgumentException("Unsupported scan parameter.");
            if (this.sensor.Instrument.IsTracking())
                throw new Brimeto.Ssi.NotSupportedModeException("Scanning cannot be started while tracking is active");
            if (this.ScanningState == Brimeto.Ssi.Interfaces.Scanner.ScanState.Scanning)
                throw new Brimeto.Ssi.SensorBusyException("Scanning already started!", (System.Exception)null);
            try
            {
                // The folder stays empty unless the manager is Manual and also exposes external
                // storage.
                string str = "";
                if (scanParameter.Manager.ScanManageType == Brimeto.Ssi.Interfaces.Scanner.ScanManageType.Manual)
                {
                    Brimeto.Ssi.Interfaces.Scanner.IManagementExternalStorage scanManager = scanParameter.Manager as Brimeto.Ssi.Interfaces.Scanner.IManagementExternalStorage;
                    if (scanManager != null)
                        str = scanManager.ScanFileFolder;
                }
                this.SetScanFileFolder(str);
                // Starting is set before CommandBegin so that a failure from this point onward
                // leaves the state at Invalid through the catch.
                this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Starting;
                this.sensor.CommandBegin("Start scan");
                frame = scanParameter.Frame;
                Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameRectangular frameRectangular;
                switch (scanParameter.Frame.FrameType)
                {
                    case Brimeto.Ssi.Interfaces.Utilities.Types.FrameType.Rectangular:
                        if (!(frame is Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameRectangular))
                            throw new System.Exception("Invalid scan frame!");
                        frameRectangular = (Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameRectangular)frame;
                        // Rectangular frames pass their corners in order: upper-left horizontal
                        // and vertical, then lower-right horizontal and vertical.
                        this.sensor.Instrument.BeginScanArea(frameRectangular.UpperLeftCorner.HorizontalAngle, frameRectangular.UpperLeftCorner.VerticalAngle, frameRectangular.LowerRightCorner.HorizontalAngle, frameRectangular.LowerRightCorner.VerticalAngle, scanParameter.PointFormatType, scanParameter.Resolution);
                        break;
                    case Brimeto.Ssi.Interfaces.Utilities.Types.FrameType.Ring:
                        if (!(frame is Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameRing))
                            throw new System.Exception("Invalid scan frame!");
                        Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameRing frameRing = (Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameRing)frame;
                        // 6.283185307179586 is 2π, so a ring covers a full horizontal turn from 0
                        // and is limited only by its start and stop vertical angles.
                        this.sensor.Instrument.BeginScanArea(0.0, frameRing.StartVerticalAngle, 6.283185307179586, frameRing.StopVerticalAngle, scanParameter.PointFormatType, scanParameter.Resolution);
                        break;
                    case Brimeto.Ssi.Interfaces.Utilities.Types.FrameType.Hemisphere:
                        if (!(frame is Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameRectangular))
                            throw new System.Exception("Invalid scan frame!");
                        frameRectangular = (Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameRectangular)frame;
                        // The horizontal range runs from the lower-right angle to the upper-left
                        // angle, and 2π is added to the end when it would otherwise fall below the
                        // start. Example: lower-right 5.0 and upper-left 1.0 give 1.0 < 5.0, so
                        // the range is 5.0 to 7.283…, wrapping past zero instead of running
                        // backwards.
                        this.sensor.Instrument.BeginScanArea(frameRectangular.LowerRightCorner.HorizontalAngle, frameRectangular.UpperLeftCorner.VerticalAngle, frameRectangular.UpperLeftCorner.HorizontalAngle >= frameRectangular.LowerRightCorner.HorizontalAngle ? frameRectangular.UpperLeftCorner.HorizontalAngle : frameRectangular.UpperLeftCorner.HorizontalAngle + 6.283185307179586, frameRectangular.LowerRightCorner.VerticalAngle, scanParameter.PointFormatType, scanParameter.Resolution);
                        break;
                    case Brimeto.Ssi.Interfaces.Utilities.Types.FrameType.Polygonal:
                        if (!(frame is Brimeto.Ssi.Interfaces.Utilities.Frame.IFramePolygonal))
                            throw new System.Exception("Invalid scan frame!");
                        Brimeto.Ssi.Interfaces.Utilities.Frame.IFramePolygonal framePolygonal = (Brimeto.Ssi.Interfaces.Utilities.Frame.IFramePolygonal)frame;
                        this.sensor.Instrument.BeginPolygonScan(framePolygonal.VertexList, scanParameter.PointFormatType, scanParameter.Resolution);
                        break;
                    case Brimeto.Ssi.Interfaces.Utilities.Types.FrameType.Planar:
                        if (!(frame is Brimeto.Ssi.Interfaces.Utilities.Frame.IFramePlanar))
                            throw new System.Exception("Invalid scan frame!");
                        Brimeto.Ssi.Interfaces.Utilities.Frame.IFramePlanar framePlanar = (Brimeto.Ssi.Interfaces.Utilities.Frame.IFramePlanar)frame;
                        // The planar frame's vertex list is read through IFramePolygonal and sent
                        // to BeginVertexScan, whereas polygonal frames go to BeginPolygonScan.
                        this.sensor.Instrument.BeginVertexScan(((Brimeto.Ssi.Interfaces.Utilities.Frame.IFramePolygonal)framePlanar).VertexList, scanParameter.PointFormatType, scanParameter.Resolution);
                        break;
                    case Brimeto.Ssi.Interfaces.Utilities.Types.FrameType.Dome:
                        if (!(frame is Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameDome))
                            throw new System.Exception("Invalid scan frame!");
                        Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameDome frameDome = (Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameDome)frame;
                        // A dome always starts at vertical angle 0 and spans a full turn; only its
                        // upper vertical angle comes from the frame.
                        this.sensor.Instrument.BeginScanArea(0.0, 0.0, 6.283185307179586, frameDome.VerticalAngle, scanParameter.PointFormatType, scanParameter.Resolution);
                        break;
                    case Brimeto.Ssi.Interfaces.Utilities.Types.FrameType.Full360:
                        if (!(frame is Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameFull))
                            throw new System.Exception("Invalid scan frame!");
                        Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameFull frameFull = (Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameFull)frame;
                        // Full360 works like Dome, but the upper bound is the frame's
                        // VerticalLimitMax.
                        this.sensor.Instrument.BeginScanArea(0.0, 0.0, 6.283185307179586, ((Brimeto.Ssi.Interfaces.Utilities.Frame.IFrameVerticalLimits)frameFull).VerticalLimitMax, scanParameter.PointFormatType, scanParameter.Resolution);
                        break;
                    default:
                        // Frame types without a case land here. The catch then marks the state
                        // Invalid.
                        throw new System.Exception("Invalid scan frame!");
                }
            }
            catch
            {
                this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Invalid;
                throw;
            }
            finally
            {
                this.sensor.CommandEnd();
            }
            this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Scanning;
        }

        /// <summary>
        /// Lets other driver code set the state while still signalling scanStateChanged through the
        /// property setter.
        /// </summary>
        internal void SetScanState(Brimeto.Ssi.Interfaces.Scanner.ScanState state)
        {
            this.ScanningState = state;
        }

        /// <summary>
        /// Does nothing unless the state is Paused, and throws if a scan is already running. On
        /// failure the state goes back to Paused, not Invalid, so a later resume can be tried
        /// again.
        /// </summary>
        private void ResumeScan()
        {
            this.sensor.CheckConnected();
            if (this.ScanningState == Brimeto.Ssi.Interfaces.Scanner.ScanState.Scanning)
                throw new Brimeto.Ssi.SensorBusyException("Scan task already in progress.", (System.Exception)null);
            if (this.ScanningState != Brimeto.Ssi.Interfaces.Scanner.ScanState.Paused)
                return;
            try
            {
                // ScanTaskPending marks the window while the instrument command is in progress;
                // Scanning is set only after it succeeds.
                this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.ScanTaskPending;
                this.sensor.CommandBegin("Resume scan");
                // The instrument request issued inside the resume command bracket is
                // RequestVersion.
                this.sensor.Instrument.RequestVersion();
            }
            catch
            {
                this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Paused;
                throw;
            }
            finally
            {
                this.sensor.CommandEnd();
            }
            this.ScanningState = Brimeto.Ssi.Interfaces.Scanner.ScanState.Scanning;
        }

        public override Brimeto.Ssi.Interfaces.Scanner.IScanParameter CreateScanParameter()
        {
            // The parameter is built around this controller and the instrument's current OriginX
            // and PositionX values, so it reflects the instrument's state at creation time.
            return (Brimeto.Ssi.Interfaces.Scanner.IScanParameter)new ErrorCodes(this, this.sensor.Instrument.OriginX, this.sensor.Instrument.PositionX);
        }

        internal Brimeto.Ssi.Interfaces.Scanner.IScanEstimate EstimateScan(Brimeto.Ssi.Interfaces.Utilities.Frame.IFrame frame, Brimeto.Ssi.Interfaces.Scanner.IScanResolution resolution)
        {
            this.sensor.CheckConnected();
            // A cached estimate is returned regardless of the frame and resolution passed in, as
            // long as one exists and the state is not Invalid.
            if (this.LatestScanEstimate != null && this.ScanningState != Brimeto.Ssi.Interfaces.Scanner.ScanState.Invalid)
                return this.LatestScanEstimate;
            // Only hemisphere frames ask the instrument for the complementary estimate.
            bool complementary = frame.FrameType == Brimeto.Ssi.Interfaces.Utilities.Types.FrameType.Hemisphere;
            return this.sensor.Instrument.GetScanEstimate(frame, resolution, complementary);
        }
    }
}
