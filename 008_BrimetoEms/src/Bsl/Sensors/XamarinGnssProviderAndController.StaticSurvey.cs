/*
 * Drives a GNSS receiver's survey data logging: it starts a survey session, begins and stores
 * fast-static point occupations, stops the survey, and passes the receiver's progress reports on
 * to subscribers. Each public method checks IsReady and gets the sensor's ISsiDataLogSurvey
 * interface. It then builds a LogSettings that holds only the parameters the receiver reports as
 * supported. Finally it wraps the receiver's Begin/End asynchronous pair in a Task and maps the
 * outcome to a ReturnCode. The surveyLogSession field is shared state: StartStaticSurvey sets it
 * and subscribes to its LogInfoUpdate event, the occupation methods use it as a fast-static
 * session, and StopStaticSurvey hands it to ClearSurveyLogSessionHoster before ending the survey.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Brimeto.Ems.Definition;

using Brimeto.Ssi;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.DataLog;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;

using Log = Brimeto.Ems.Cross.Log;
using System.Composition;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Sensors {
    internal partial class XamarinGnssProviderAndController : DisposableObject, Bsi.Sensors.IGnssPositionProvider, Bsi.Sensors.IGnssInstrumentController, Bsi.Sensors.IGnssInstrumentMonitor {

		#region IGnssInstrumentController

		/// <summary>
		/// Returns ArgumentOutOfRangeException when not ready and NotSupportedException when the
		/// type cannot be mapped. It returns Ok once the receiver has started the session, and
		/// NotImplementedException for any other failure. The returned task completes from the
		/// continuation below, after the receiver answers, not when this call returns.
		/// </summary>
		public Task<ReturnCode> StartStaticSurvey(SurveyType type, string name, string code, double interval, int duration, double antennaHeight, string measureMethod, string filePath, string fileName) {
			
			try {
				if (!IsReady) return Task.FromResult(ReturnCode.ArgumentOutOfRangeException);

				var tcs = new TaskCompletionSource<ReturnCode>();
				var sdl = sensor.GetInterface<ISsiDataLogSurvey>();

				// Detaching the handler from the previous session stops its updates from reaching
				// this class. It also means that a successful restart will not leave two
				// subscriptions on the same handler.
				if (surveyLogSession != null) {
					surveyLogSession.LogInfoUpdate -= SurveyLogSession_LogInfoUpdate;
				}

				var logSettings = GetLogSettings(sdl, type, name, code, interval, duration, antennaHeight, measureMethod, filePath, fileName);
				// A null result means the requested type has no mapping, or the receiver does not
				// support the matching session type.
				if (logSettings == null) return Task.FromResult(ReturnCode.NotSupportedException);
				// FromAsync adapts the receiver's Begin/End pair and passes logSettings as the
				// argument to BeginStartSurvey. The continuation runs whether the task succeeds,
				// faults or is cancelled, and turns every non-success into a result code. Because
				// of this, the returned task never faults. The field is assigned on the
				// continuation's thread.
				Task<ISurveyLogSession>.Factory.FromAsync<LogSettings>(sdl.BeginStartSurvey, sdl.EndStartSurvey, logSettings, null).ContinueWith(t => {
					// RanToCompletion already implies IsCompleted, so only successful completion
					// takes this branch.
					if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion) {
						this.surveyLogSession = t.Result;
						this.surveyLogSession.LogInfoUpdate += SurveyLogSession_LogInfoUpdate;
						tcs.TrySetResult(ReturnCode.Ok);
					} else {
						tcs.TrySetResult(ReturnCode.NotImplementedException);
					}
				});
				return tcs.Task;
			} catch (Exception ex) {
				// Only exceptions thrown before the task is handed back arrive here, for example
				// from GetInterface or GetLogSettings. Failures inside the asynchronous operation
				// are handled by the continuation.
				Log.Logger<XamarinGnssProviderAndController>(this).Error("StartStaicSurvey failed " + ex.Message);
				return Task.FromResult(ReturnCode.NotImplementedException);
			}
		}

		/// <summary>
		/// Maps the caller's SurveyType to one receiver session type, with no fallback. For
		/// example, StaticRapid becomes FastStatic only if the receiver supports FastStatic;
		/// otherwise the result is null. Each later parameter is added only if the receiver
		/// supports it for the chosen session type, so unsupported inputs are silently dropped and
		/// do not cause an error.
		/// </summary>
		LogSettings GetLogSettings(ISsiDataLogSurvey dataLogSurvey, SurveyType type, string name, string code, double interval, int duration, double antennaHeight, string measureMethod, string filePath, string fileName) {
			SurveyLogSessionType logSessionType;

			if (type == SurveyType.Static && dataLogSurvey.IsSupported(SurveyLogSessionType.Static)) {
				logSessionType = SurveyLogSessionType.Static;
			} else if (type == SurveyType.StaticRapid && dataLogSurvey.IsSupported(SurveyLogSessionType.FastStatic)) {
				logSessionType = SurveyLogSessionType.FastStatic;
			} else if (type == SurveyType.StaticEpoch && dataLogSurvey.IsSupported(SurveyLogSessionType.HighAccuracyBaseSite)) {
				logSessionType = SurveyLogSessionType.HighAccuracyBaseSite;
			} else if (type == SurveyType.Kinematic && dataLogSurvey.IsSupported(SurveyLogSessionType.Kinematic)) {
				logSessionType = SurveyLogSessionType.Kinematic;
			} else {
				return null;
			}

			// The settings carry the session type, and the parameters below are attached to it.
			var logSettings = new LogSettings(logSessionType);

			if (dataLogSurvey.IsSupported(logSessionType, LogParameterType.LogPointName)) {
				var pntParam = dataLogSurvey.CreateLogParameter<ILogPointNameParameter>(LogParameterType.LogPointName);
				pntParam.Name = name;
				logSettings.Add(pntParam);
			}

			if (dataLogSurvey.IsSupported(logSessionType, LogParameterType.LogPointCode)) {
				var pntCodeParam = dataLogSurvey.CreateLogParameter<ILogPointCodeParameter>(LogParameterType.LogPointCode);
				pntCodeParam.Code = code;
				logSettings.Add(pntCodeParam);
			}

			if (dataLogSurvey.IsSupported(logSessionType, LogParameterType.LogInterval)) {
				var logIntervalParam = dataLogSurvey.CreateLogParameter<ILogIntervalParameter>(LogParameterType.LogInterval);
				logIntervalParam.Interval = interval;
				logSettings.Add(logIntervalParam);
			}

			if (dataLogSurvey.IsSupported(logSessionType, LogParameterType.LogDuration)) {
				var logDurationParam = dataLogSurvey.CreateLogParameter<ILogDurationParameter>(LogParameterType.LogDuration);
				// In the default unchecked context, a negative duration wraps around when cast;
				// for example, -1 becomes 4294967295.
				logDurationParam.Duration = (uint)duration;
				logSettings.Add(logDurationParam);
			}

			if (dataLogSurvey.IsSupported(logSessionType, LogParameterType.LogAntennaHeight)) {
				var logAntennaParam = dataLogSurvey.CreateLogParameter<ILogAntennaHeightParameter>(LogParameterType.LogAntennaHeight);
				MeasurementMethod method;
				// The parse ignores case, and its result is ignored. A null or unrecognised string
				// leaves method at the enum's default (zero) value.
				Enum.TryParse(measureMethod, true, out method);
				logAntennaParam.HeightConfiguration = new AntennaHeightConfiguration(antennaHeight, method);
				logSettings.Add(logAntennaParam);
			}

			// The target file on the receiver is set only when the session type accepts a file
			// parameter.
			if (dataLogSurvey.IsSupported(logSessionType, LogParameterType.LogFile)) {
				var logFileParam = dataLogSurvey.CreateLogParameter<ILogFileParameter>(LogParameterType.LogFile);
				logFileParam.FilePath = filePath;
				logFileParam.FileName = fileName;
				logSettings.Add(logFileParam);
			}

			return logSettings;
		}

		/// <summary>
		/// Reuses a single StaticLogInfo instance and calls Init on it for each update instead of
		/// allocating a new one. Subscribers therefore receive the same object every time, and
		/// later events overwrite it. Each block below copies a category only if the event carries
		/// it.
		/// </summary>
		void SurveyLogSession_LogInfoUpdate(object sender, LogInfoUpdateEventArgs e) {
			try {
				if (logInfo == null) {
					logInfo = new StaticLogInfo();
				} else {
					logInfo.Init();
				}

				if (e.LogInfoContainer.HasLogInfo<ILogState>(LoggingInfoType.LogState)) {
					logInfo.Logstate = e.LogInfoContainer.GetLogInfo<ILogState>(LoggingInfoType.LogState).LogActivityState.ToString(); //LogState
				}

				if (e.LogInfoContainer.HasLogInfo<ILogSessionState>(LoggingInfoType.SessionState)) {
					logInfo.SessionState = e.LogInfoContainer.GetLogInfo<ILogSessionState>(LoggingInfoType.SessionState).SessionState.ToString();//Session State
				}

				if (e.LogInfoContainer.HasLogInfo<ILogSurveyMode>(LoggingInfoType.SurveyMode)) {
					logInfo.SurveyMode = e.LogInfoContainer.GetLogInfo<ILogSurveyMode>(LoggingInfoType.SurveyMode).SurveyMode.ToString();
				}

				if (e.LogInfoContainer.HasLogInfo<ILogSurveyType>(LoggingInfoType.SurveyType)) {
					logInfo.SurveyType = e.LogInfoContainer.GetLogInfo<ILogSurveyType>(LoggingInfoType.SurveyType).SurveyType.ToString(); //SurveyType
				}

				if (e.LogInfoContainer.HasLogInfo<ILogFileInfo>(LoggingInfoType.LogFileInfo)) {
					// The three file fields come from separate GetLogInfo calls for the same
					// entry.
					logInfo.FileName = e.LogInfoContainer.GetLogInfo<ILogFileInfo>(LoggingInfoType.LogFileInfo).ReceiverFileInfo.FileName; //LogFileInfo
					logInfo.CreatedTime = e.LogInfoContainer.GetLogInfo<ILogFileInfo>(LoggingInfoType.LogFileInfo).ReceiverFileInfo.Created; //LogFileInfo
					logInfo.Size = e.LogInfoContainer.GetLogInfo<ILogFileInfo>(LoggingInfoType.LogFileInfo).ReceiverFileInfo.Size; //LogFileInfo
				}

				if (e.LogInfoContainer.HasLogInfo<ILogStartTime>(LoggingInfoType.LogStartTime)) {
					logInfo.LogStartTime = e.LogInfoContainer.GetLogInfo<ILogStartTime>(LoggingInfoType.LogStartTime).StartTime; //LogStartTime
				}

				if (e.LogInfoContainer.HasLogInfo<ILogTime>(LoggingInfoType.LoggingTime)) {
					logInfo.LoggingTime = e.LogInfoContainer.GetLogInfo<ILogTime>(LoggingInfoType.LoggingTime).Time;
				}

				// The fast-static timing values are present only in updates that carry the
				// LoggingTimeFastStatic entry.
				if (e.LogInfoContainer.HasLogInfo<ILogTimeFastStatic>(LoggingInfoType.LoggingTimeFastStatic)) {
					logInfo.Time4SV = e.LogInfoContainer.GetLogInfo<ILogTimeFastStatic>(LoggingInfoType.LoggingTimeFastStatic).Time4SV; //LogTimeFastStatic
					logInfo.Time5SV = e.LogInfoContainer.GetLogInfo<ILogTimeFastStatic>(LoggingInfoType.LoggingTimeFastStatic).Time5SV; //LogTimeFastStatic
					logInfo.Time6SV = e.LogInfoContainer.GetLogInfo<ILogTimeFastStatic>(LoggingInfoType.LoggingTimeFastStatic).Time6SV; //LogTimeFastStatic
				}
				if (e.LogInfoContainer.HasLogInfo<ILogTimeToGo>(LoggingInfoType.LogTimeToGo)) {
					logInfo.LogTimeToGo = e.LogInfoContainer.GetLogInfo<ILogTimeToGo>(LoggingInfoType.LogTimeToGo).Time; //LogTimeToGo
				}

				if (e.LogInfoContainer.HasLogInfo<ILogSurveyMotionState>(LoggingInfoType.SurveyMotionState)) {
					logInfo.SurveyMotionState = e.LogInfoContainer.GetLogInfo<ILogSurveyMotionState>(LoggingInfoType.SurveyMotionState).SurveyMotionState.ToString();
				}

				if (e.LogInfoContainer.HasLogInfo<IAvailableMemory>(LoggingInfoType.AvailableMemory)) {
					logInfo.Bytes = e.LogInfoContainer.GetLogInfo<IAvailableMemory>(LoggingInfoType.AvailableMemory).Bytes;
				}

				if (e.LogInfoContainer.HasLogInfo<ILogAchievedBaselineLength>(LoggingInfoType.AchievedBaselineLength)) {
					logInfo.BaseLineLength = e.LogInfoContainer.GetLogInfo<ILogAchievedBaselineLength>(LoggingInfoType.AchievedBaselineLength).BaselineLength;
				}

				// The null-conditional call skips notification when nothing is subscribed.
				OnLogInfoUpdate?.Invoke(logInfo);
			} catch (Exception ex) {
				// Exceptions are logged and swallowed, including those thrown by OnLogInfoUpdate
				// subscribers, so none propagate back into the session that raised the event.
				Log.Logger<XamarinGnssProviderAndController>(this).Error("OnLogInfoUpdate " + ex.Message);
			}
		}

		/// <summary>
		/// Starts a measurement on the current fast static survey log session.
		/// </summary>
		/// <param name="name">The name of the point being measured.</param>
		/// <param name="code">The code associated with the point being measured.</param>
		/// <param name="antennaHeight">The height of the antenna.</param>
		/// <param name="filePath">The path of the measurement file to use.</param>
		public Task<ReturnCode> BeginPointOccupation(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName) {
			// Returns ArgumentOutOfRangeException when not ready, Ok when the receiver starts the
			// measurement, and NotImplementedException on any failure.
			try {
				if (!IsReady) return Task.FromResult(ReturnCode.ArgumentOutOfRangeException);

				var tcs = new TaskCompletionSource<ReturnCode>();
				var sdl = sensor.GetInterface<ISsiDataLogSurvey>();

				// A null session also fails this type test, so calling this before a fast-static
				// survey has started returns InvalidOperationException.
				if (!(surveyLogSession is IFastStaticSurveyLogSession)) return Task.FromResult(ReturnCode.InvalidOperationException);
				var fastStaticSurveySession = surveyLogSession as IFastStaticSurveyLogSession;

				var logSettings = GetPointOccupationLogSettings(sdl, fastStaticSurveySession, name, code, antennaHeight, measureMethod, filePath, fileName);

				// BeginStartMeasurement receives the point settings. The outcome is mapped to a
				// ReturnCode in the same way as in StartStaticSurvey.
				Task.Factory.FromAsync(fastStaticSurveySession.BeginStartMeasurement, fastStaticSurveySession.EndStartMeasurement, logSettings, null).ContinueWith(t => {
					if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion) {
						tcs.TrySetResult(ReturnCode.Ok);
					} else {
						tcs.TrySetResult(ReturnCode.NotImplementedException);
					}
				});
				return tcs.Task;
			} catch(Exception ex) {
				Log.Logger<XamarinGnssProviderAndController>(this).Error("BeginPointOccupation failed " + ex.Message);
				return Task.FromResult(ReturnCode.NotImplementedException);
			}
		}

		/// <summary>
		/// Stores the measurement on the current fast-static session, using the same point settings
		/// that BeginPointOccupation builds. There is no type test here. If the session is missing
		/// or not fast-static, the null reference throws inside the try and the caller gets
		/// NotImplementedException.
		/// </summary>
		public Task<ReturnCode> EndPointOccupation(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName) {
			try {
				if (!IsReady) return Task.FromResult(ReturnCode.ArgumentOutOfRangeException);

				var tcs = new TaskCompletionSource<ReturnCode>();
				var sdl = sensor.GetInterface<ISsiDataLogSurvey>();

				var fastStaticSurveySession = surveyLogSession as IFastStaticSurveyLogSession;

				var logSettings = GetPointOccupationLogSettings(sdl, fastStaticSurveySession, name, code, antennaHeight, measureMethod, filePath, fileName);

				// BeginStoreMeasurement receives the point settings, and its outcome is mapped to
				// Ok or NotImplementedException.
				Task.Factory.FromAsync(fastStaticSurveySession.BeginStoreMeasurement, fastStaticSurveySession.EndStoreMeasurement, logSettings, null).ContinueWith(t => {
					if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion) {
						tcs.TrySetResult(ReturnCode.Ok);
					} else {
						tcs.TrySetResult(ReturnCode.NotImplementedException);
					}
				});
				return tcs.Task;
			} catch (Exception) {
				// In this method the exception is returned as a code without being logged.
				return Task.FromResult(ReturnCode.NotImplementedException);
			}
		}

		/// <summary>
		/// Takes the session type from the receiver's current log settings. It asks the running
		/// session, not the data-log interface, which parameters it accepts. Interval and duration
		/// are not included, so only point, antenna and file details are sent per occupation.
		/// </summary>
		LogSettings GetPointOccupationLogSettings(ISsiDataLogSurvey dataLogSurvey, IFastStaticSurveyLogSession fastStaticSurveySession, string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName) {
			var logSettings = new LogSettings(dataLogSurvey.CurrentLogSettings.LogSessionType);

			if (fastStaticSurveySession.IsSupportedSessionLogParameterType(LogParameterType.LogPointName)) {
				var pointNameParam = dataLogSurvey.CreateLogParameter<ILogPointNameParameter>(LogParameterType.LogPointName);
				pointNameParam.Name = name;
				logSettings.Add(pointNameParam);
			}
			if (fastStaticSurveySession.IsSupportedSessionLogParameterType(LogParameterType.LogPointCode)) {
				var pointCodeParam = dataLogSurvey.CreateLogParameter<ILogPointCodeParameter>(LogParameterType.LogPointCode);
				pointCodeParam.Code = code;
				logSettings.Add(pointCodeParam);
			}

			if (fastStaticSurveySession.IsSupportedSessionLogParameterType(LogParameterType.LogAntennaHeight)) {
				var antennaHeightParam = dataLogSurvey.CreateLogParameter<ILogAntennaHeightParameter>(LogParameterType.LogAntennaHeight);
				MeasurementMethod method;
				Enum.TryParse(measureMethod, true, out method);
				antennaHeightParam.HeightConfiguration = new AntennaHeightConfiguration(antennaHeight, method);
				logSettings.Add(antennaHeightParam);
			}

			if (fastStaticSurveySession.IsSupportedSessionLogParameterType(LogParameterType.LogFile)) {
				var logFileParam = dataLogSurvey.CreateLogParameter<ILogFileParameter>(LogParameterType.LogFile);
				logFileParam.FilePath = filePath;
				logFileParam.FileName = fileName;
				logSettings.Add(logFileParam);
			}

			return logSettings;
		}

		/// <summary>
		/// Returns ArgumentOutOfRangeException when not ready, Ok when the receiver confirms the
		/// end of the survey, and NotImplementedException on failure.
		/// </summary>
		public Task<ReturnCode> StopStaticSurvey() {
			try {
				if (!IsReady) return Task.FromResult(ReturnCode.ArgumentOutOfRangeException);

				var tcs = new TaskCompletionSource<ReturnCode>();
				var sdl = sensor.GetInterface<ISsiDataLogSurvey>();

				// The session is handed to ClearSurveyLogSessionHoster before the end request is
				// sent. This happens whether or not the receiver later confirms the end, and the
				// end request is sent even when no session is held.
				if (surveyLogSession != null) {
					ClearSurveyLogSessionHoster();
				}
				// This overload takes no argument besides the state object. The outcome is mapped
				// to a ReturnCode in the same way as in the other methods.
				Task.Factory.FromAsync(sdl.BeginEndSurvey, sdl.EndEndSurvey, null).ContinueWith(t => {
					if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion) {
						tcs.TrySetResult(ReturnCode.Ok);
					} else {
						tcs.TrySetResult(ReturnCode.NotImplementedException);
					}
				});
				return tcs.Task;
			} catch (Exception ex) {
				Log.Logger<XamarinGnssProviderAndController>(this).Error("StopStaticSurvey failed " + ex.Message);
				return Task.FromResult(ReturnCode.NotImplementedException);
			}
		}

		#endregion
	}
}
