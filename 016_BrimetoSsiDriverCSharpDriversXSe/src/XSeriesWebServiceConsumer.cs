/*
 * Wraps a scanner's REST API under /api/v1 on a configurable host and port, plus FTP access to its
 * Scandata folder, behind blocking methods that the driver calls. Each public method builds a
 * request object or parameter and hands it to a generic GET, POST, PUT or DELETE helper. The
 * helper looks up a relative URL template by CLR type, fills it with the parameter, sends the
 * request on one shared HttpClient, and routes non-success codes to LogAndThrow. It then
 * deserializes the body with settings whose error handler turns unreadable enum members into their
 * unknown value. The host and port fields are read each time a URL is built, so SetLinkLayer
 * should run before requests that must reach anything other than localhost:34567.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Serialization;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    /// <summary>
    /// Holds no per-request state: every call builds its own URI and content, and the only mutable
    /// fields are the host and port that SetLinkLayer replaces.
    /// </summary>
    internal class XSeriesWebServiceConsumer
    {
        /// <summary>
        /// Defaults used by both REST and FTP URLs until SetLinkLayer is called.
        /// </summary>
        private string _ip = "localhost";
        private string _port = "34567";
        /// <summary>
        /// Reused for every REST call, so the timeout and buffer limit set in the constructor apply
        /// to all of them.
        /// </summary>
        private readonly HttpClient _client;
        /// <summary>
        /// Called with a category, a format string and its arguments; every request and response
        /// body passes through it.
        /// </summary>
        private readonly Action<string, string, object[]> _debugLog;
        private const int RequestTimeoutSeconds = 20;

        /// <summary>
        /// Json.NET invokes this for each deserialization error and marks it handled, so one bad
        /// value never aborts parsing of the whole response. If the failing member is one of the
        /// listed enum properties, that property is set to its unknown value. Any other failure is
        /// also swallowed and simply leaves that member at whatever it held. For example, a
        /// ScanInfo body whose scanMode string matches no ScanMode value still deserializes, with
        /// ScanMode.unknown and every other field filled.
        /// </summary>
        private void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs e)
        {
            // Setting Handled tells Json.NET to skip the offending value and continue with the
            // next token.
            e.ErrorContext.Handled = true;
            var member = "";
            // Member is a string only for named properties; for array elements it is an index and
            // may also be null, in which case member stays empty and none of the name checks below
            // succeed.
            if (e.ErrorContext.Member is string s)
            {
                member = s;
            }

            // CurrentObject is the instance being populated when the error arose, which picks the
            // set of member names that can be repaired.
            switch (e.CurrentObject)
            {
                case ErrorInfo errorInfo:
                    {
                        // Names are compared ignoring case, so "Type" and "type" in the JSON both
                        // match.
                        if (string.Compare(member, "type", StringComparison.OrdinalIgnoreCase) == 0)
                            errorInfo.Type = ErrorType.UnknownError;
                        break;
                    }
                case ScanTaskInfo scanTaskInfo:
                    {
                        if (string.Compare(member, "state", StringComparison.OrdinalIgnoreCase) == 0)
                            scanTaskInfo.State = InternalState.unknown;
                        break;
                    }
                case ScanConfigurationInfo scanConfigurationInfo:
                    {
                        // Each check is independent; a single error event names one member, so at
                        // most one of these assignments runs per event.
                        if (string.Compare(member, "scanMode", StringComparison.OrdinalIgnoreCase) == 0)
                            scanConfigurationInfo.ScanMode = ScanMode.unknown;
                        if (string.Compare(member, "colorAutoExpositionMode", StringComparison.OrdinalIgnoreCase) == 0)
                            scanConfigurationInfo.ColorAutoExpositionMode = ColorAutoExpoMode.unknown;
                        if (string.Compare(member, "levelingMethod", StringComparison.OrdinalIgnoreCase) == 0)
                            scanConfigurationInfo.LevelingMethod = LevelingMethod.unknown;
                        if (string.Compare(member, "whiteBalanceMode", StringComparison.OrdinalIgnoreCase) == 0)
                            scanConfigurationInfo.WhiteBalanceMode = WhiteBalanceMode.unknown;
                        if (string.Compare(member, "colorMode", StringComparison.OrdinalIgnoreCase) == 0)
                            scanConfigurationInfo.ColorMode = ColorMode.unknown;
                        break;
                    }
                case HardwareStorageInfo hardwareStorageInfo:
                    {
                        if (string.Compare(member, "fileSystem", StringComparison.OrdinalIgnoreCase) == 0)
                            hardwareStorageInfo.Filesystem = FileSystem.unknown;
                        break;
                    }
                case ImageInfo imageInfo:
                    {
                        if (string.Compare(member, "colorMode", StringComparison.OrdinalIgnoreCase) == 0)
                            imageInfo.ColorMode = ColorMode.unknown;
                        break;
                    }
                case JoystickMoveRequest joystickMoveRequest:
                    {
                        if (string.Compare(member, "motionType", StringComparison.OrdinalIgnoreCase) == 0)
                            joystickMoveRequest.MotionType = MotionType.unknown;
                        break;
                    }
                case LevelingInfo levelingInfo:
                    {
                        if (string.Compare(member, "levelingStatus", StringComparison.OrdinalIgnoreCase) == 0)
                            levelingInfo.LevelingStatus = LevelingStatus.unknown;
                        if (string.Compare(member, "compensatorStatus", StringComparison.OrdinalIgnoreCase) == 0)
                            levelingInfo.CompensatorStatus = Status.unknown;
                        break;
                    }
                case MeasurementTaskRequest measurementTaskRequest:
                    {
                        if (string.Compare(member, "state", StringComparison.OrdinalIgnoreCase) == 0)
                            measurementTaskRequest.State = InternalState.unknown;
                        if (string.Compare(member, "type", StringComparison.OrdinalIgnoreCase) == 0)
                            measurementTaskRequest.Type = TaskType.unknown;
                        break;
                    }
                case ScanInfo scanInfo:
                    {
                        if (string.Compare(member, "scanMode", StringComparison.OrdinalIgnoreCase) == 0)
                            scanInfo.ScanMode = ScanMode.unknown;
                        break;
                    }
                case ScanModeInfo scanModeInfo:
                    {
                        if (string.Compare(member, "scanMode", StringComparison.OrdinalIgnoreCase) == 0)
                            scanModeInfo.ScanMode = ScanMode.unknown;
                        break;
                    }
                case StatusLights statusLights:
                    {
                        if (string.Compare(member, "levelingGuideMode", StringComparison.OrdinalIgnoreCase) == 0)
                            statusLights.LevelGuideMode = Status.unknown;
                        if (string.Compare(member, "statusLightsMode", StringComparison.OrdinalIgnoreCase) == 0)
                            statusLights.StatusLightsMode = Status.unknown;
                        break;
                    }
                case StorageRequest storageRequest:
                    {
                        if (string.Compare(member, "requestType", StringComparison.OrdinalIgnoreCase) == 0)
                            storageRequest.RequestType = StorageRequestType.unknown;
                        break;
                    }
                case TaskInfo taskInfo:
                    {
                        if (string.Compare(member, "state", StringComparison.OrdinalIgnoreCase) == 0)
                            taskInfo.State = InternalState.unknown;
                        if (string.Compare(member, "type", StringComparison.OrdinalIgnoreCase) == 0)
                            taskInfo.TaskType = TaskType.unknown;
                        break;
                    }
                case WifiInfo wifiInfo:
                    {
                        if (string.Compare(member, "securityMode", StringComparison.OrdinalIgnoreCase) == 0)
                            wifiInfo.SecurityMode = SecurityMode.unknown;
                        if (string.Compare(member, "wifiBand", StringComparison.OrdinalIgnoreCase) == 0)
                            wifiInfo.WifiBand = WifiBand.unknwon;
                        break;
                    }
            }
        }

        /// <summary>
        /// Built once in the constructor and used for every response deserialization; request
        /// payloads are serialized without it.
        /// </summary>
        private readonly JsonSerializerSettings _serializationSettings;

        /// <summary>
        /// Maps the type being read to its path relative to api/v1. A {0} or {1} placeholder is
        /// filled from the request parameter by string.Format, and templates without a placeholder
        /// ignore the parameter. Lookup is by exact Type, so ScanInfo and ScanInfo[] need separate
        /// entries even though both read "scans". Any type missing here makes the GET helpers throw
        /// NotSupportedException before any request is sent.
        /// </summary>
        private static readonly Dictionary<Type, string> GetRequestTypeUriMapping
            = new Dictionary<Type, string>
            {
                { typeof(HardwareInfo), "hardware" },
                { typeof(HardwareStorageInfo), "hardware/storage"},
                { typeof(LogsInfo), "logs" },
                { typeof(PositionInfo), "position" },
                { typeof(ScanInfo[]), "scans"},
                { typeof(ScanInfo), "scans" },
                { typeof(ScanConfigurationInfo), "scans/configuration" },
                { typeof(ScanModesInfo[]), "scans/modes"},
                { typeof(StatusInfo), "status"},
                { typeof(WifiInfo), "wifi"},
                { typeof(TaskInfo[]), "tasks" },
                { typeof(ScanTaskInfo), "tasks/{0}" },
                { typeof(ImageInfo[]), "images"},
                { typeof(ImageInfo), "images/{0}" },
                { typeof(ErrorInfo[]), "errors" },
                { typeof(LaserInfo), "laser-pointer/state" },
                { typeof(MeasurementInfo[]), "laser-pointer/measurements" },
                { typeof(MeasurementInfo), "laser-pointer/measurements/{0}" },
                { typeof(PointingInfo), "laser-pointer/position" },
                { typeof(ScanThumbnail), "tzfs/{0}/thumbnail" },
                { typeof(ProjectInfo[]), "projects" },
                { typeof(ProjectInfoSingle[]), "projects?projectName={0}" },
                { typeof(ProjectScanInfo[]), "scans?projectName={0}" },
                { typeof(LevelingInfo), "hardware/leveling" },
                { typeof(CalibrationInfo), "hardware/calibration" },
                { typeof(PanoramaThumbnailInfo), "images/{0}/thumbnails" },
                { typeof(PanoramaThumbnail), "images/{0}/thumbnails/{1}" },
                { typeof(Diagnostic[][]), "diagnostics" },
                { typeof(CalibrationReport[][]), "calibration-reports" },
                { typeof(StatusLights), "hardware/status-lights" },
            };
        
        /// <summary>
        /// Keyed by the payload type sent in the body, not by the response type, so the same
        /// payload type always posts to the same path.
        /// </summary>
        private static readonly Dictionary<Type, string> PostRequestTypeUriMapping
            = new Dictionary<Type, string>
                {
                    { typeof(ScanConfigurationInfo), "scans" },
                    { typeof(ScanTaskInfo), "tasks" },
                    { typeof(PointingInfo), "laser-pointer/measurements" },
                    { typeof(ProjectInfo), "projects" },
                    { typeof(DiagnosticRequest), "diagnostics" },
                    { typeof(CalibrationReportRequest), "calibration-reports" },
                };

        /// <summary>
        /// Keyed by the type argument given to PostDelete; the type only picks the resource. For
        /// example, ScanTaskInfo deletes under scans while TaskInfo deletes under tasks.
        /// </summary>
        private static readonly Dictionary<Type, string> DeleteRequestTypeUriMapping
                    = new Dictionary<Type, string>
        {
            { typeof(ImageInfo), "images/{0}" },
            { typeof(TaskInfo), "tasks/{0}" },
            { typeof(ScanTaskInfo), "scans/{0}" },
            { typeof(ErrorInfo), "errors/{0}" },
            { typeof(ProjectInfo), "projects/{0}" },
        };
 
        /// <summary>
        /// Keyed by the payload type. Several entries, such as ScanModesInfo and LevelingTaskInfo,
        /// point at hardware endpoints, so the payload type and not its meaning decides where a PUT
        /// goes.
        /// </summary>
        private static readonly Dictionary<Type, string> PutRequestTypeUriMapping
            = new Dictionary<Type, string>
            {
                { typeof(JoystickMoveRequest), "laser-pointer/joystick" },
                { typeof(PointingInfo), "laser-pointer/position" },
                { typeof(ScanTaskInfo), "tasks/{0}" },
                { typeof(ScanConfigurationInfo), "scans/configuration" }, 
                { typeof(LaserInfo), "laser-pointer/state" },
                { typeof(WifiInfo), "wifi" },
                { typeof(StorageRequest), "hardware/storage" },
                { typeof(ProjectInfo), "projects/{0}" },
                { typeof(LevelingTaskInfo), "hardware/leveling" },
                { typeof(ScanModesInfo), "hardware/calibration" },
                { typeof(ScanInfo.TzfInfo), "tzfs/{0}/" },
                { typeof(ImageInfo), "images/{0}" },
                { typeof(StatusLights), "hardware/status-lights" },
            };
        
        /// <summary>
        /// Sets up the shared HttpClient and serializer settings; no network activity happens until
        /// a request method is called.
        /// </summary>
        public XSeriesWebServiceConsumer(Action<string, string, object[]> debugLog)
        {
            _debugLog = debugLog;
            // HttpClient rejects a buffered response larger than MaxResponseContentBufferSize; in
            // the GET paths that exception is caught and becomes a null or empty result.
            _client = new HttpClient
            {
                MaxResponseContentBufferSize = 256000,
                Timeout = TimeSpan.FromSeconds(RequestTimeoutSeconds),
            };
            _serializationSettings = new JsonSerializerSettings
            {
                Error = new EventHandler<Newtonsoft.Json.Serialization.ErrorEventArgs>(HandleDeserializationError),
            };
        }

        /// <summary>
        /// Only stores the values; URLs built afterwards use them, and no connection is opened or
        /// checked here.
        /// </summary>
        public void SetLinkLayer(string host, int port)
        {
            (_ip, _port) = (host, port.ToString());
        }

        private const string RestUrlFormat = "http://{0}:{1}/api/v1/{2}";
        /// <summary>
        /// Carries the host only, so FTP uses the scheme's default port regardless of the REST
        /// port.
        /// </summary>
        private const string FtpUrlFormat = "ftp://{0}/Scandata/{1}";
        /// <summary>
        /// Sent as NetworkCredential with every FTP request.
        /// </summary>
        private const string FtpUser = "media";
        private const string FtpPassword = "media";

        /// <summary>
        /// new Uri throws UriFormatException when the host or path cannot form a valid absolute
        /// URI.
        /// </summary>
        private Uri GetMethodUri(string method)
        {
            return new Uri(string.Format(RestUrlFormat, _ip, _port, method));
        }

        private string GetFtpUri(string path, string file)
        {
            var pathEscaped = Uri.EscapeDataString(path);
            var fileEscaped = Uri.EscapeDataString(file);
            return string.Format(FtpUrlFormat, _ip, $"{pathEscaped}/{fileEscaped}");
        }

        /// <summary>
        /// Blocks on the async GET and rethrows the first inner exception, so callers see its type
        /// instead of AggregateException. Because the async method swallows network and status
        /// errors, in practice this throws only for an unmapped type or an invalid URI.
        /// </summary>
        private T GetRequest<T>(string parameter = "") where T : class
        {
            var t = GetRequestAsync<T>(parameter);
            try
            {
                t.Wait();
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;
            }
            
            return t.Result;
        }

        /// <summary>
        /// Resolves the template by T, sends GET, and deserializes the body into T. Every failure
        /// after the URI is built returns null rather than throwing, so callers must treat null as
        /// "request failed".
        /// </summary>
        private async Task<T> GetRequestAsync<T>(string parameter = "") where T : class
        {
            if (!GetRequestTypeUriMapping.TryGetValue(typeof(T), out var method))
                throw new NotSupportedException(string.Format("Type {0} has no matching request method.", typeof(T)));
            T result;
            // For example, GetScanTask(7) passes "7" into "tasks/{0}", giving tasks/7.
            var uri = GetMethodUri(string.Format(method, string.IsNullOrEmpty(parameter) ? "" : parameter));
            try
            {
                _debugLog("WebService", "get request:{0}", new object[] {uri.AbsoluteUri});
                using (var response = await _client.GetAsync(uri).ConfigureAwait(false))
                {
                    // LogAndThrow always throws, so the body is read only for success codes, and
                    // its exception is caught just below.
                    if (!response.IsSuccessStatusCode)
                        LogAndThrow(response, "get");
                    var s = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    _debugLog("WebService", "get result:{0}", new object[]{ s });
                    // An empty body or a JSON null deserializes to null, which callers cannot tell
                    // apart from a failure.
                    result = JsonConvert.DeserializeObject<T>(s, _serializationSettings);
                }
            }
            catch
            {
                // Catches everything, including timeouts, status-code exceptions from LogAndThrow,
                // and parse errors the handler did not absorb.
                return null;
            }

            return result;
        }

        public List<ScanModesInfo> GetScanModes()
        {
            var result = GetRequest<ScanModesInfo[]>();
            // The null from a failed request is kept as null instead of becoming an empty list.
            return result?.ToList();
        }

        public ScanConfigurationInfo GetScanConfigurationInfo()
        {
            return GetRequest<ScanConfigurationInfo>();
        }

        /// <summary>
        /// The response is parsed as TaskInfo and then discarded; status errors still reach the
        /// caller because the PUT path does not swallow them.
        /// </summary>
        public void SetScanConfigurationInfo(ScanConfigurationInfo scanConfigurationInfo)
        {
            PutRequest<TaskInfo, ScanConfigurationInfo>(scanConfigurationInfo);
        }

        /// <summary>
        /// Builds the configuration without contacting the device. ColorMode depends on two flags:
        /// doPanorama false gives OFF whatever hdr is, true with hdr gives HDR, and true without
        /// hdr gives ON. ProjectUUID is a new Guid on every call, so two configurations built from
        /// identical arguments still differ.
        /// </summary>
        public static ScanConfigurationInfo CreateScanConfigurationInfo(ScanMode scanMode, bool doPanorama,
            bool measureTilt, bool angularCalibration, bool distanceCalibration, ColorAutoExpoMode exposureMode,
            WhiteBalanceMode whiteBalanceMode, int colorNbPosition, int exposureTime, string projectName,
            LevelingMethod levelingMethod, bool hdr)
        {
            return new ScanConfigurationInfo
            {
                AutoAngularCalibration = angularCalibration,
                AutoDistanceCalibration = distanceCalibration,
                AutoLeveling = measureTilt,
                ColorAutoExpositionMode = exposureMode,
                ColorMode = doPanorama ? (hdr ? ColorMode.HDR : ColorMode.ON) : ColorMode.OFF,
                ColorNbPosition = colorNbPosition,
                ExposureTime = exposureTime,
                ProjectName = projectName,
                ProjectUUID = Guid.NewGuid(),
                ScanMode = scanMode,
                WhiteBalanceMode = whiteBalanceMode,
                LevelingMethod = levelingMethod,
            };
        }

        /// <summary>
        /// Stores the configuration with a PUT first and only then posts it to start the scan; if
        /// the PUT throws, no scan is started. The returned ScanTaskInfo is ignored.
        /// </summary>
        public void StartScan(ScanConfigurationInfo scanConfigurationInfo)
        {
            SetScanConfigurationInfo(scanConfigurationInfo);
            PostRequest<ScanTaskInfo, ScanConfigurationInfo>(scanConfigurationInfo);
        }

        /// <summary>
        /// The id goes both into the body and into the tasks/{id} URL.
        /// </summary>
        public void SuspendTask(int id)
        {
            var task = new ScanTaskInfo
            {
                Id = id, State = InternalState.paused, TaskType = TaskType.scan,
            };
            PutRequest<ScanTaskInfo, ScanTaskInfo>(task, id.ToString());
        }

        /// <summary>
        /// Same request as SuspendTask except for the running state.
        /// </summary>
        public void ResumeTask(int id)
        {
            var task = new ScanTaskInfo { Id = id, State = InternalState.running, TaskType = TaskType.scan };
            PutRequest<ScanTaskInfo, ScanTaskInfo>(task, id.ToString());
        }

        /// <summary>
        /// Sends DELETE tasks/{id} through the TaskInfo entry; a timeout is ignored by PostDelete,
        /// so this can return without the device having confirmed the stop.
        /// </summary>
        public void StopTask(int id)
        {
            PostDelete<TaskInfo>(id.ToString());
        }

        /// <summary>
        /// Speed mode with both delta angles at zero; the doubles are narrowed to float for the
        /// payload.
        /// </summary>
        public void StartJoystick(double hSpeed, double vSpeed)
        {
            var request = new JoystickMoveRequest
            {
                MotionType = MotionType.speed,
                HSpeed = (float)hSpeed,
                VSpeed = (float)vSpeed,
                HDeltaAngle = 0,
                VDeltaAngle = 0,
            };
            PutRequest<JoystickMoveRequest, JoystickMoveRequest>(request);
        }

        /// <summary>
        /// PUTs the target angles, then blocks the calling thread for 1000 ms after the PUT has
        /// returned.
        /// </summary>
        public void TurnTo(double hDeltaAngle, double vDeltaAngle, bool laserActive = false)
        {
            var whereTo = new PointingInfo { HA = (float)hDeltaAngle, VA = (float)vDeltaAngle, LaserEnabled = laserActive };
            PutRequest<PointingInfo, PointingInfo>(whereTo);
            Task.Delay(1000).Wait();
        }
        
        /// <summary>
        /// Sends the same request as StartJoystick(0, 0).
        /// </summary>
        public void StopServo()
        {
            var request = new JoystickMoveRequest
            {
                MotionType = MotionType.speed,
                HSpeed = 0,
                VSpeed = 0,
                HDeltaAngle = 0,
                VDeltaAngle = 0,
            };
            PutRequest<JoystickMoveRequest, JoystickMoveRequest>(request);
        }

        public StatusInfo GetStatusInfo()
        {
            return GetRequest<StatusInfo>();
        }

        public HardwareInfo GetHardwareInfo()
        {
            return GetRequest<HardwareInfo>();
        }

        public TaskInfo GetCurrentTask()
        {
            // Takes the first entry of the task list; null when the list is empty or the request
            // failed.
            var task = GetRequest<TaskInfo[]>();
            return task?.FirstOrDefault();
        }

        public ScanTaskInfo GetScanTask(int id)
        {
            return GetRequest<ScanTaskInfo>(id.ToString());
        }

        public void SetLaserActive(bool active)
        {
            var request = new LaserInfo
            {
                LaserEnabled = active,
            };
            PutRequest<LaserInfo, LaserInfo>(request);
        }

        /// <summary>
        /// Returns false both when the laser is reported off and when the request returns null.
        /// </summary>
        public bool GetLaserActive()
        {
            return GetRequest<LaserInfo>()?.LaserEnabled is true;
        }

        public List<ScanInfo> ReadFileList()
        {
            var result = GetRequest<ScanInfo[]>();
            return result?.ToList();
        }

        public ImageInfo ReadPanoramaFile(int imageId)
        {
            return GetRequest<ImageInfo>(imageId.ToString());
        }

        public PanoramaThumbnailInfo ReadPanoramaThumbnailInfo(int imageId)
        {
            return GetRequest<PanoramaThumbnailInfo>(imageId.ToString());
        }

        /// <summary>
        /// Asks the FTP server for the file's modification time; WebException and other errors from
        /// GetResponseAsync propagate through the returned task.
        /// </summary>
        public async Task<DateTime> GetDataInfoFtp(string path, string file)
        {
            var ftpRequest = WebRequest.Create(GetFtpUri(path, file));
            ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;
            ftpRequest.Credentials = new NetworkCredential(FtpUser, FtpPassword);
            var ftpResponse = await ftpRequest.GetResponseAsync();

            var ftpStream = ftpResponse.GetResponseStream();
            // The server answers with an empty body; the timestamp is carried in the response's
            // LastModified property.
            var responseStream = new StreamReader(ftpStream ?? throw new InvalidOperationException()).ReadToEnd();
            // The cast holds because WebRequest.Create returns an FtpWebRequest for ftp URIs,
            // which produces an FtpWebResponse.
            var date = ((FtpWebResponse)ftpResponse).LastModified;
            ftpResponse.Close();
            return date;
        }

        /// <summary>
        /// Blocks until the file is fully written or the token cancels the wait.
        /// </summary>
        public void GetFile(string destinationPath, string path, string file, CancellationToken token, Action<int> progressCallback)
        {
            GetStreamFtp(destinationPath, token, progressCallback, path, file);
        }

        /// <summary>
        /// Downloads on a thread-pool task and blocks on it. Exceptions thrown inside Download
        /// reach the caller wrapped in AggregateException, while cancellation becomes a plain
        /// OperationCanceledException.
        /// </summary>
        private void GetStreamFtp(string filePath, CancellationToken token, Action<int> progressCallback ,string path, string file)
        {
            async Task Download()
            {
                var ftpRequest = WebRequest.Create(GetFtpUri(path, file));
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                ftpRequest.Credentials = new NetworkCredential(FtpUser, FtpPassword);

                var ftpResponse = await ftpRequest.GetResponseAsync();

                var responseStream = ftpResponse.GetResponseStream();

                // The reader is never read from; all reads go through responseStream directly, and
                // the reader is only closed in the finally block.
                var reader = new StreamReader(responseStream ?? throw new InvalidOperationException());

                // FileMode.Create truncates an existing file at filePath, and the final true opens
                // it for asynchronous I/O.
                var writeStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 8192,
                    true);
                try
                {

                var buffer = new byte[8192];

                // The first chunk is read before the loop so that a zero-length response skips the
                // loop entirely.
                var lastIteration = await responseStream.ReadAsync(buffer, 0, 8192, token);

                var contentLength = ftpResponse.ContentLength;

                long totalRead = 0;

                while (lastIteration > 0)
                {
                    // Each chunk is written before the next read refills the shared buffer, so no
                    // data is overwritten before it is saved.
                    await writeStream.WriteAsync(buffer, 0, lastIteration, token);
                    lastIteration = await responseStream.ReadAsync(buffer, 0, 8192, token);

                    totalRead += lastIteration;
                    // Guards the division below; a zero content length reports 0 on every chunk.
                    if (contentLength == 0)
                    {
                        progressCallback((int) contentLength);
                    }
                    else
                    {
                        // Percentage truncated to int; for example, 4096 bytes read of 8192 gives
                        // 0.5 and reports 50.
                        var p = (double) totalRead / contentLength;
                        progressCallback((int) (p * 100));
                    }
                }

                }
                finally
                {
                // Streams are closed whether the loop finishes normally or the token passed to
                // ReadAsync and WriteAsync ends it early through an exception.
                responseStream.Close();
                writeStream.Close();
                reader.Close();
                ftpResponse.Close();
                }
            }

            try
            {
                // The token stops the task from starting if it is already cancelled, and
                // Wait(token) returns control as soon as it is cancelled, even while Download is
                // still running until its own ReadAsync or WriteAsync observes the token.
                Task.Run(Download, token).Wait(token);
            }
            catch (System.OperationCanceledException)
            {
                // TaskCanceledException derives from OperationCanceledException, so task
                // cancellation and wait cancellation both arrive here with the same message.
                throw new OperationCanceledException("Download file was canceled.");
            }
        }
        /// <summary>
        /// Uses the ScanTaskInfo delete entry, which targets scans/{id}.
        /// </summary>
        public void DeleteScanFile(int id)
        {
            PostDelete<ScanTaskInfo>(id.ToString());
        }

        public void DeleteError(int id)
        {
            PostDelete<ErrorInfo>(id.ToString());
        }

        /// <summary>
        /// Blocks on the async image fetch and unwraps AggregateException as the other sync
        /// wrappers do.
        /// </summary>
        private Stream GetImage<T>(string parameter) where T : class
        {
            try
            {
                return GetImageAsync<T>(parameter).Result;
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;
            }
        }

        /// <summary>
        /// Splits the parameter on commas and passes the pieces as separate format arguments; a
        /// string[] is accepted as the params object[], so each piece fills its own placeholder.
        /// For example, "3,1" fills images/{0}/thumbnails/{1} as images/3/thumbnails/1.
        /// </summary>
        private async Task<Stream> GetImageAsync<T>(string parameter) where T : class
        {
            if (!GetRequestTypeUriMapping.TryGetValue(typeof(T), out var method))
                throw new NotSupportedException(string.Format("Type {0} has no matching request method.", typeof(T)));
            Stream result;
            var uri = GetMethodUri(string.Format(method, parameter.Split(',')));
            // Logged before the try block, so the request is recorded even when it then fails.
            _debugLog("WebService", "get request:{0}", new object[] { uri.AbsoluteUri });
            try
            {
                using (var response = await _client.GetAsync(uri).ConfigureAwait(false))
                {
                    // A non-success status goes to LogAndThrow, whose exception is caught below
                    // like any other failure.
                    if (!response.IsSuccessStatusCode && !response.IsSuccessStatusCode)
                        LogAndThrow(response, "get image");
                    var s = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    _debugLog("WebService", "get result:{0}", new object[] { s });
                    // The bytes are copied into a new array wrapped in a MemoryStream that starts
                    // at position 0 and stays readable after the response is disposed.
                    var destination = new byte[s.Length];
                    s.CopyTo(destination, 0);
                    result = new MemoryStream(destination);
                }
            }
            catch
            {
                // Failures yield Stream.Null, which reads as empty, rather than null.
                return Stream.Null;
            }

            return result;
        }

        public WifiInfo GetWifiInfo()
        {
            return GetRequest<WifiInfo>();
        }

        public void SetWifiInfo(WifiInfo wifiInfo)
        {
            PutRequest<WifiInfo, WifiInfo>(wifiInfo);
        }

        public PointingInfo GetPointingInfo()
        {
            return GetRequest<PointingInfo>();
        }

        /// <summary>
        /// POSTs to laser-pointer/measurements and returns the response parsed as
        /// MeasurementTaskRequest.
        /// </summary>
        public MeasurementTaskRequest StartMeasurement(PointingInfo pointingInfo)
        {
            return PostRequest<MeasurementTaskRequest, PointingInfo>(pointingInfo);
        }

        public MeasurementInfo GetLastMeasurement()
        {
            var measurements = GetRequest<MeasurementInfo[]>();
            // The last array element is taken as the most recent measurement; null when the list
            // is empty or the request failed.
            return measurements?.LastOrDefault();
        }

        public void RunStorageCommand(StorageRequestType requestType)
        {
            var request = new StorageRequest
            {
                RequestType = requestType
            };
            // The response is parsed as StorageRequestInfo and discarded.
            PutRequest<StorageRequestInfo, StorageRequest>(request);
        }

        public IEnumerable<ErrorInfo> GetErrorInfo()
        {
            // Returns null, not an empty sequence, when the request fails.
            return GetRequest<ErrorInfo[]>();
        }

        /// <summary>
        /// Logs the reason phrase and always throws, choosing the exception by status code. For
        /// example, 409 gives ArgumentException, 404 gives NotSupportedException, and a code not
        /// listed, such as 503, gives a plain Exception carrying the reason phrase. The GET and
        /// image paths catch these; the POST, PUT and DELETE paths let them reach the caller.
        /// </summary>
        private void LogAndThrow(HttpResponseMessage response, string method)
        {
            _debugLog("WebService", "{0} fail reason:{1}", new object[] { method, response.ReasonPhrase });
            switch (response.StatusCode)
            {
                case HttpStatusCode.NotImplemented:
                case HttpStatusCode.NotFound:
                case HttpStatusCode.MethodNotAllowed:
                    throw new NotSupportedException("method not supported");
                case HttpStatusCode.InternalServerError:
                    throw new SensorException("method failed");
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Conflict:
                case HttpStatusCode.Gone:
                    throw new ArgumentException("method invalid");
                default:
                    throw new Exception(method + " fail reason:" + response.ReasonPhrase);
            }
        }

        public LevelingInfo GetLevelingInfo()
        {
            return GetRequest<LevelingInfo>();
        }

        public CalibrationInfo GetCalibrationInfo()
        {
            return GetRequest<CalibrationInfo>();
        }

        public LevelingTaskInfo MeasureLevel()
        {
            // PUTs an empty LevelingTaskInfo to hardware/leveling and returns the parsed reply.
            return PutRequest<LevelingTaskInfo, LevelingTaskInfo>(new LevelingTaskInfo());
        }

        public TaskInfo FieldCalibration(ScanMode scanMode)
        {
            var info = new ScanModesInfo
            {
                ScanMode = scanMode,

            };
            // The payload type ScanModesInfo is what routes this PUT to hardware/calibration; the
            // reply is parsed as TaskInfo.
            return PutRequest<TaskInfo, ScanModesInfo>(info);
        }

        public System.IO.Stream GetPanoramaThumbnail(int id, int i)
        {
            // Joined with a comma so GetImageAsync can split them back into the two URL
            // placeholders.
            return GetImage<PanoramaThumbnail>($"{id},{i}");
        }

        public System.IO.Stream GetScanThumbnail(int id)
        {
            return GetImage<ScanThumbnail>(id.ToString());
        }

        public IList<ProjectInfo> GetAllProjects()
        {
            var result = GetRequest<ProjectInfo[]>();
            return result?.ToList();
        }

        public ProjectInfo GetProject(ProjectInfo projectInfo)
        {
            // Project name is sent Base64-encoded (UTF-8) to support special characters.
            var result = GetRequest<ProjectInfoSingle[]>(Convert.ToBase64String(Encoding.UTF8.GetBytes(projectInfo.ProjectName)));
            // Null when no project matches or the request failed.
            return result?.FirstOrDefault();
        }

        public IList<ProjectScanInfo> GetScans(string name)
        {
            // The name is encoded the same way as in GetProject and placed in the scans query.
            return GetRequest<ProjectScanInfo[]>(Convert.ToBase64String(Encoding.UTF8.GetBytes(name)))?.ToList();
        }

        public void RemoveProject(int id)
        {
            PostDelete<ProjectInfo>(id.ToString());
        }

        /// <summary>
        /// Only the new name goes in the body; the project is identified by the id in
        /// projects/{id}.
        /// </summary>
        public void RenameProject(string newName, int id)
        {
            var projectInfo = new ProjectInfo
            {
                ProjectName = newName
            };
            PutRequest<ProjectInfo, ProjectInfo>(projectInfo, id.ToString());
        }

        public void CreateNewProject(ProjectInfo projectInfo)
        {
            // The reply is parsed as ProjectInfo and discarded.
            PostRequest<ProjectInfo, ProjectInfo>(projectInfo);
        }

        public void Diagnostic()
        {
            // Stamped with local time from DateTime.Now and serialized with Json.NET's default
            // date format.
            var creationTime = new DiagnosticRequest
            {
                CreationTime = DateTime.Now,
            };
            PostRequest<Diagnostic, DiagnosticRequest>(creationTime);
        }
        public string GetDiagnostics()
        {
            var result = GetRequest<Diagnostic[][]>();
            // Re-serializes the jagged array; a failed request gives the string "null".
            return JsonConvert.SerializeObject(result);
        }

        public void CalibrationReport()
        {
            var creationTime = new CalibrationReportRequest
            {
                CreationTime = DateTime.Now,
            };
            // Same pattern as Diagnostic, posting to calibration-reports.
            PostRequest<CalibrationReport, CalibrationReportRequest>(creationTime);
        }
        public string GetCalibrationReport()
        {
            var result = GetRequest<CalibrationReport[][]>();
            // As with GetDiagnostics, a failed request serializes to "null".
            return JsonConvert.SerializeObject(result);
        }

        public StatusLights GetStatusLights()
        {
            return GetRequest<StatusLights>();
        }
        public void SetStatusLights(StatusLights statusLights)
        {
            PutRequest<StatusLights, StatusLights>(statusLights);
        }

        /// <summary>
        /// The async POST has no catch of its own, so network, timeout and status errors all arrive
        /// here, unwrapped to their first inner exception.
        /// </summary>
        private T PostRequest<T, TU>(TU payload, string parameter = "") where T : class where TU : class
        {
            try
            {
                return PostRequestAsync<T, TU>(payload, parameter).Result;
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;
            }
        }

        private async Task<T> PostRequestAsync<T, TU>(TU payload, string parameter = "") where T : class where TU : class
        {
            // The template is chosen by the payload type TU, while T only decides how the reply is
            // parsed.
            if (!PostRequestTypeUriMapping.TryGetValue(typeof(TU), out var method))
                throw new NotSupportedException(string.Format("Type {0} has no matching request method.", typeof(TU)));
            T result;
            var uri = GetMethodUri(string.Format(method, string.IsNullOrEmpty(parameter) ? "" : parameter));
            // Serialized with default settings; the error handler applies only when reading
            // responses.
            var content = JsonConvert.SerializeObject(payload);
            _debugLog("WebService", "post request:{0};{1}", new object[] { uri, content });
            var data = new StringContent(content, Encoding.UTF8, "application/json");
            using (var response = await _client.PostAsync(uri, data).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                    LogAndThrow(response, "post");
                var s = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                _debugLog("WebService", "post result:{0}", new object[]{s});
                result = JsonConvert.DeserializeObject<T>(s, _serializationSettings);
            }

            return result;
        }

        /// <summary>
        /// Same unwrapping as PostRequest; timeouts reach the caller as OperationTimeoutException.
        /// </summary>
        private T PutRequest<T, TU>(TU payload, string parameter = "") where T : class where TU : class
        {
            try
            {
                return PutRequestAsync<T, TU>(payload, parameter).Result;
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;
            }
        }

        /// <summary>
        /// Same flow as PostRequestAsync, except that cancellation is translated below.
        /// </summary>
        private async Task<T> PutRequestAsync<T, TU>(TU payload, string parameter = "") where T : class where TU : class
        {
            if (!PutRequestTypeUriMapping.TryGetValue(typeof(TU), out var method))
                throw new NotSupportedException(string.Format("Type {0} has no matching request method.", typeof(TU)));
            T result;
            var uri = GetMethodUri(string.Format(method, string.IsNullOrEmpty(parameter) ? "" : parameter));
            var content = JsonConvert.SerializeObject(payload);
            _debugLog("WebService", "put request:{0};{1}", new object[] { uri, content });
            var data = new StringContent(content, Encoding.UTF8, "application/json");
            
            try
            {
                using (var response = await _client.PutAsync(uri, data).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                        LogAndThrow(response, "put");
                    var s = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    _debugLog("WebService", "put result:{0}", new object[] { s });
                    result = JsonConvert.DeserializeObject<T>(s, _serializationSettings);
                }
            }
            catch (System.OperationCanceledException)
            {
                throw new OperationTimeoutException("");
            }

            return result;
        }

        /// <summary>
        /// Blocks on the DELETE. A TaskCanceledException, which includes the HttpClient timeout,
        /// returns quietly as if the delete succeeded; every other inner exception is rethrown.
        /// </summary>
        private void PostDelete<T>(string parameter = "")
        {
            try
            {
                PostDeleteAsync<T>(parameter).Wait();
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    if (e.InnerException is TaskCanceledException)
                        return;
                    throw e.InnerException;
                }
                throw;
            }
        }
        /// <summary>
        /// The response body is read only to log it; nothing is returned.
        /// </summary>
        private async Task PostDeleteAsync<T>(string parameter = "")
        {
            if (!DeleteRequestTypeUriMapping.TryGetValue(typeof(T), out var method))
                throw new NotSupportedException(string.Format("Type {0} has no matching request method.", typeof(T)));
            var uri = GetMethodUri(string.Format(method, string.IsNullOrEmpty(parameter) ? "" : parameter));
            
            _debugLog("WebService", "delete request:{0}", new object[]{ uri});
            using (var response = await _client.DeleteAsync(uri).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                    LogAndThrow(response, "delete");
                var s = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                _debugLog("WebService", "delete result:{0}", new object[] { s });
            }
        }
    }
}
