/*
 * Wraps an XNP-connected camera instrument: it caches device measurements and settings, registers
 * a device handler on the sensor's connection, and builds status snapshots from request/response
 * exchanges. RefreshCapabilities fills the shared measurements object from two synchronous
 * requests and the connection's capability list, and ResetState writes the defaults that the
 * public read-only properties show until the next refresh. RegisterDevice must come before
 * UnregisterDevice, which throws when no handler is registered. Three processing queues are wired
 * to their work and error handlers at construction and stopped on Dispose before the two camera
 * sessions are disposed.
 */
namespace CameraDriver
{
    using System;
    using System.Linq;

    using Brimeto.Core.CommonTypes;
    using Brimeto.Ssi;
    using Brimeto.Ssi.Driver.XNPCommon;
    using Brimeto.Ssi.Interfaces.Scanner.Points;
    using Brimeto.Xnp.Wrapper;

    internal partial class SallyCameraDriver : SallnicusInstrument
    {
        private const int DefaultFlag = 0;
        
        /// <summary>
        /// The sensor passed to the constructor; its XnpConnection is both the connection given to
        /// the base class and the one RegisterDevice and UnregisterDevice act on.
        /// </summary>
        private readonly CameraSensor deviceContext;
        private string headerFileName;
        private string label;
        private IXnpDeviceHandler ccbDeviceHandler;
        private IXnpDeviceHandler plummetDeviceHandler;
        /// <summary>
        /// Assigned by RegisterDevice and set back to null by UnregisterDevice, so null here means
        /// no registration is in place.
        /// </summary>
        private IXnpDeviceHandler deviceHandler;
        private PointFormatType pointFormat;
        /// <summary>
        /// Shared cache written by ResetState and RefreshCapabilities and read by the public
        /// properties below.
        /// </summary>
        private MeasurementData measurements;
        private CameraSettings cameraSettings;
        private readonly ProcessingQueue<ResponseItem> responseQueue;
        private readonly ProcessingQueue<PointItem> captureQueue;
        private readonly ProcessingQueue<PacketItem> packetQueue;
        private CameraController activeSession;
        private CameraController standbySession;
        private const double RoomTemperatureKelvin = 293.15;
        private const double KelvinOffset = 273.15;
        private const double StandardPressure = 1013.25;
        private ImageSourceSettings activeSequence;
        private readonly System.Collections.Generic.List<Int32> pendingCodes = new System.Collections.Generic.List<Int32>();
        private readonly System.Collections.Generic.List<Int32> processedIds = new System.Collections.Generic.List<Int32>();
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sensor">The sensor instance.</param>
        public SallyCameraDriver(CameraSensor sensor) : base(sensor.XnpConnection)
        {
            deviceContext = sensor;

            // Each of the three queues gets a DoWork handler for its items and a WorkException
            // handler for failures raised while processing them.
            responseQueue = new ProcessingQueue<ResponseItem>();
            responseQueue.DoWork += new ProcessingQueue<ResponseItem>.DoWorkDlgt(this.OnResponseWorkItem);
            responseQueue.WorkException += new ProcessingQueue<ResponseItem>.WorkExceptionDlgt(this.OnResponseWorkError);

            captureQueue = new ProcessingQueue<PointItem>();
            captureQueue.DoWork += new ProcessingQueue<PointItem>.DoWorkDlgt(this.OnCaptureWorkStarted);
            captureQueue.WorkException += new ProcessingQueue<PointItem>.WorkExceptionDlgt(this.OnCaptureWorkError);
            // Only the capture queue is given a size cap, of 2 items; the other two queues keep
            // whatever default ProcessingQueue uses.
            captureQueue.MaxQueueSize = 2;

            packetQueue = new ProcessingQueue<PacketItem>();
            packetQueue.DoWork += new ProcessingQueue<PacketItem>.DoWorkDlgt(this.OnPanoramaWorkItem);
            packetQueue.WorkException += new ProcessingQueue<PacketItem>.WorkExceptionDlgt(this.OnPanoramaWorkError);

            // The header file name is fixed here and is not taken from the sensor.
            headerFileName = "ScanHeaderFile.xnp";
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When called from a finalizer path (disposing false), nothing is touched, because the
            // queues and sessions are managed objects.
            if (!disposing)
            {
                return;
            }

            // The queues are stopped before the sessions are disposed, and all three are stopped
            // whether or not any session exists.
            responseQueue.Stop();
            captureQueue.Stop();
            packetQueue.Stop();

            // Either session may never have been assigned, so each is disposed only when present.
            if (ActiveSession != null)
            {
                ActiveSession.Dispose();
            }

            if (StandbySession != null)
            {
                StandbySession.Dispose();
            }
        }
        
        internal double LowerBoundA
        {
            get
            {
                // Reads -1.0 after ResetState, and a scaled BaseValue after RefreshCapabilities.
                return measurements.LowerBoundA;
            }
        }

        internal double LowerBoundB
        {
            get
            {
                return measurements.LowerBoundB;
            }
        }
        
        public double OriginX
        {
            get
            {
                // Always 0; unlike PositionX it is not read from the measurements.
                return 0;    
            }
        }
        
        public double PositionX
        {
            get
            {
                return measurements.PositionX;
            }
        }
        
        public double PositionY
        {
            get
            {
                return measurements.PositionY;
            }
        }
        
        public double OriginY
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Gets the full circle in radians.
        /// </summary>
        public double FullCircleRadians
        {
            get
            {
                // A constant 2π, about 6.2832, independent of the device.
                return 2 * Math.PI;
            }
        }
        
        public double AngleRadians
        {
            get
            {
                // Holds whatever value RefreshCapabilities last stored; ResetState does not touch
                // Angle, Elevation, Distance or the positions.
                return measurements.Angle;
            }
        }

        public double Elevation
        {
            get
            {
                return measurements.Elevation;
            }
        }

        public double Distance
        {
            get
            {
                return measurements.Distance;
            }
        }

        public string ReceiverSerial
        {
            get
            {
                return measurements.ReceiverSerial;
            }
        }

        public string ControllerSerial
        {
            get
            {
                return measurements.ControllerSerial;
            }
        }

        public string FirmwareVersion
        {
            get
            {
                return measurements.FirmwareVersion;
            }
        }

        public string ModuleSerial
        {
            get
            {
                return measurements.ModuleSerial;
            }
        }

        public string SensorSerial
        {
            get
            {
                return measurements.SensorSerial;
            }
        }

        private CameraController ActiveSession
        {
            get 
            {
                return activeSession;
            }
            set 
            {
                activeSession = value;
            }
        }

        private CameraController StandbySession
        {
            get 
            {
                return standbySession;
            }
            set 
            {
                standbySession = value;
            }
        }
        
        /// <summary>
        /// Resets the cached settings and measurement values to their defaults.
        /// </summary>
        internal void ResetState()
        {
            // The literals match the class constants: 1013.25 equals StandardPressure and 20.0
            // equals RoomTemperatureKelvin minus KelvinOffset (293.15 − 273.15).
            cameraSettings.Pressure = 1013.25;
            cameraSettings.Temperature = 20.0;
            cameraSettings.MinimumStep = 0.001;
            cameraSettings.Resolution = 0.001;
            cameraSettings.IsServiceMode = false;
            cameraSettings.IsCorrectionEnabled = false;
            cameraSettings.IsCalibrating = false;

            // These defaults (bounds of -1.0, range 2.0 to 5000.0, every limit 0.0, empty serials,
            // not calibrated) are what the properties report until RefreshCapabilities succeeds.
            measurements.LowerBoundA = -1.0;
            measurements.LowerBoundB = -1.0;
            measurements.RangeMinimum = 2.0;
            measurements.RangeMaximum = 5000.0;
            measurements.FirstMinimumY = 0.0;
            measurements.FirstMaximumY = 0.0;
            measurements.FirstMinimumX = 0.0;
            measurements.FirstMaximumX = 0.0;
            measurements.ThirdMinimumY = 0.0;
            measurements.ThirdMaximumY = 0.0;
            measurements.ThirdMinimumX = 0.0;
            measurements.ThirdMaximumX = 0.0;
            measurements.SecondMinimumY = 0.0;
            measurements.SecondMaximumY = 0.0;
            measurements.SecondMinimumX = 0.0;
            measurements.SecondMaximumX = 0.0;
            measurements.FourthMinimumY = 0.0;
            measurements.FourthMaximumY = 0.0;
            measurements.FourthMinimumX = 0.0;
            measurements.FourthMaximumX = 0.0;
            measurements.ReceiverSerial = string.Empty;
            measurements.ControllerSerial = string.Empty;
            measurements.SensorSerial = string.Empty;
            measurements.ModuleSerial = string.Empty;
            measurements.FirmwareVersion = string.Empty;
            measurements.IsCalibrated = false;
        }

        internal void RefreshCapabilities()
        {
            CapabilityResult result;
            // The two requests run one after the other, and each result is copied field by field
            // into measurements as a double.
            this.SendRequest<CapabilityResult>(new CapabilityQuery(), out result);

            measurements.PositionX = (double)result.PositionX;
            measurements.PositionY = (double)result.PositionY;
            measurements.Angle = (double)result.Angle;
            measurements.Elevation = (double)result.Elevation;
            measurements.Distance = (double)result.Distance;

            CapabilityInfo info;
            this.SendRequest<CapabilityInfo>(new CapabilityRequest(), out info);

            // Both bounds scale the same BaseValue by fixed factors; for example a BaseValue of 10
            // gives LowerBoundA ≈ 2.6958 and LowerBoundB ≈ 9.3178.
            measurements.LowerBoundA = (double)info.BaseValue * 0.2695780903034789;
            measurements.LowerBoundB = (double)info.BaseValue * 0.9317755415316391;
            measurements.RangeMinimum = (double)info.RangeMinimum;
            measurements.RangeMaximum = (double)info.RangeMaximum;
            measurements.FirstMinimumY = (double)info.FirstLimits.MinimumY;
            measurements.FirstMaximumY = (double)info.FirstLimits.MaximumY;
            measurements.FirstMinimumX = (double)info.FirstLimits.MinimumX;
            measurements.FirstMaximumX = (double)info.FirstLimits.MaximumX;
            measurements.ThirdMinimumY = (double)info.ThirdLimits.MinimumY;
            measurements.ThirdMaximumY = (double)info.ThirdLimits.MaximumY;
            measurements.ThirdMinimumX = (double)info.ThirdLimits.MinimumX;
            measurements.ThirdMaximumX = (double)info.ThirdLimits.MaximumX;
            measurements.SecondMinimumY = (double)info.SecondLimits.MinimumY;
            measurements.SecondMaximumY = (double)info.SecondLimits.MaximumY;
            measurements.SecondMinimumX = (double)info.SecondLimits.MinimumX;
            measurements.SecondMaximumX = (double)info.SecondLimits.MaximumX;
            measurements.FourthMinimumY = (double)info.FourthLimits.MinimumY;
            measurements.FourthMaximumY = (double)info.FourthLimits.MaximumY;
            measurements.FourthMinimumX = (double)info.FourthLimits.MinimumX;
            measurements.FourthMaximumX = (double)info.FourthLimits.MaximumX;

            // Serials and the calibration flag come from the connection's capability list, not
            // from a request; an id that does not appear leaves its field at its previous value,
            // such as the empty string after ResetState.
            CapabilityV2[] capabilities = Connection.ActualCapabilities;
            foreach (CapabilityV2 capability in capabilities)
            {
                // The Id is narrowed to ushort before the enum cast, so only its low 16 bits
                // decide which case matches.
                CapabilityId id = (CapabilityId)(ushort)capability.Id;
                // Firmware is handled before the switch and skips it with continue.
                if (id == CapabilityId.Firmware)
                {
                    measurements.FirmwareVersion = (string)capability.Serial;
                    continue;
                }

                // Ids without a case here are ignored.
                switch (id)
                {
                    case CapabilityId.ControllerModule:
                        measurements.ControllerSerial = (string)capability.Serial;
                        break;
                    case CapabilityId.ReceiverModule:
                        measurements.ReceiverSerial = (string)capability.Serial;
                        break;
                    case CapabilityId.SensorModule:
                        measurements.SensorSerial = (string)capability.Serial;
                        break;
                    case CapabilityId.CameraModule:
                        measurements.ModuleSerial = (string)capability.Serial;
                        break;
                    case CapabilityId.Calibration:
                        // Calibration counts as present if either the regular or the user
                        // calibration status is Valid.
                        measurements.IsCalibrated = capability.Valid == CapabilityStatus.Valid || capability.UserCalibrated == CapabilityStatus.Valid;
                        break;
                }
            }
        }

        internal void RegisterDevice()
        {
            // Registers client id 16 with sub-id 0 and stores the handler through the out
            // parameter; the same pair is removed in UnregisterDevice.
            deviceContext.XnpConnection.RegisterClient((byte)16, 0u, out deviceHandler);
            deviceHandler.FiEvent += new XnpFiEventHandler(this.OnFiEvent);
        }

        internal void UnregisterDevice()
        {
            // Calling this before RegisterDevice, or twice in a row, throws because the handler is
            // null.
            IXnpDeviceHandler handler = deviceHandler;
            if (handler == null)
            {
                throw new InvalidOperationException("Device handler object must not be null.");
            }

            // The device is removed from the connection only while it is connected; the event
            // unsubscription and reset below run either way.
            if (deviceContext.XnpConnection.IsConnected)
            {
                deviceContext.XnpConnection.RemoveDevice((byte)16, 0u);
            }

            // A new delegate for the same instance and method compares equal, so this removes the
            // handler added in RegisterDevice.
            deviceHandler.FiEvent -= new XnpFiEventHandler(this.OnFiEvent);
            deviceHandler = null;
        }

        /// <summary>
        /// Returns true if the instrument supports the specified capability, false otherwise.
        /// </summary>
        /// <param name="capability">The capability to query.</param>
        /// <returns>True if the instrument supports the capability. False, otherwise.</returns>
        public bool SupportsCapability(CapabilityId capability)
        {
            // Delegates straight to the base class check.
            return base.Supports(capability);
        }
        
        private bool ResponseContainsTask(QueryResponse response, TaskKind task)
        {
            // True when at least one listed command has the given task id; an empty command list
            // gives false.
            return response.Commands.Any(command => command.TaskId == task);
        }
        
        private StatusReport BuildStatus()
        {
            QueryResponse currentList;
            // One query supplies the task list from which every HasX flag below is derived, so
            // each check scans the same response.
            this.SendRequest<QueryResponse>(new QueryRequest(), out currentList);
            
            StatusReport status = new StatusReport();
            // Both status flags start false and stay false unless the instrument lists StatusFlags
            // and reports them as valid.
            status.IsStatusNormal = false;
            status.IsStatusWarning = false;
            status.HasFocus = ResponseContainsTask(currentList, TaskKind.Focus);
            status.HasZoom = ResponseContainsTask(currentList, TaskKind.Zoom);
            status.HasVideo = ResponseContainsTask(currentList, TaskKind.Video);
            status.HasIllumination = ResponseContainsTask(currentList, TaskKind.Illumination);
            status.HasModeControl = ResponseContainsTask(currentList, TaskKind.ModeControl);
            status.HasTracking = ResponseContainsTask(currentList, TaskKind.Tracking);
            status.HasPanorama = ResponseContainsTask(currentList, TaskKind.Panorama);
            status.HasCalibration = ResponseContainsTask(currentList, TaskKind.Calibration);
            status.HasDistortion = ResponseContainsTask(currentList, TaskKind.Distortion);
            status.HasFixedMode = ResponseContainsTask(currentList, TaskKind.FixedMode);
            status.HasStreaming = ResponseContainsTask(currentList, TaskKind.Streaming);

            // The mode is only queried when the instrument lists ModeControl. Otherwise
            // IsModeActive keeps the default a new StatusReport gives it.
            if (status.HasModeControl)
            {
                ModeInfo mode;
                this.SendRequest<ModeInfo>(new ModeRequest(), out mode);
                status.IsModeActive = mode.Mode == ModeKind.Active;
            }

            if (ResponseContainsTask(currentList, TaskKind.StatusFlags))
            {
                FlagsResponse flags;
                this.SendRequest<FlagsResponse>(new FlagsRequest(), out flags);
                // Normal and Warning are mutually exclusive because each compares the same Status
                // value, and both need IsValid to be true.
                status.IsStatusNormal = (bool)flags.IsValid && flags.Status == StatusCode.Normal;
                status.IsStatusWarning = (bool)flags.IsValid && flags.Status == StatusCode.Warning;
            }

            return status;
        }
    }
}
