/*
 * Handles correction links, RTK survey control, RTX quick start and survey logging for the
 * connected GNSS sensor by calling the SSI interfaces it exposes through the sensor field. Most
 * public async methods follow one pattern: they return NotReady when IsReady is false, fetch an
 * SSI interface, wrap its Begin/End pair with Task.Factory.FromAsync, and use a
 * TaskCompletionSource whose continuation turns the outcome into a Definition.ReturnCode.
 * Exceptions thrown before the asynchronous call starts are caught and turned into Failed or an
 * empty result. The private event handlers copy SSI event arguments into Definition types and pass
 * them on through this class's events. StartStaticCheck and ContinueStaticLogSession both replace
 * the shared surveyLogSession field and move the LogInfoUpdate subscription to the new session.
 */
namespace Brimeto.Ems.Bsl.Sensors
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Brimeto.Ems.Bsi.Device;
    using Brimeto.Ems.Bsi.Sensors;
    using Brimeto.Ems.Cross;
    using Brimeto.Ssi.Core.Portable;
    using Brimeto.Ssi.Interfaces.Gnss;
    using Brimeto.Ssi.Interfaces.Gnss.DataLog;
    using Brimeto.Ssi.Interfaces.Gnss.Rtk;
    using Brimeto.Ssi.Interfaces.Gnss.RtxQuickStart;

    /// <summary>
    ///  Represents a Gnss receiver that provides access to its gnss position data.
    ///  The position data is retrieved in the background.
    /// </summary>
    internal partial class XamarinGnssProviderAndController : DisposableObject, IGnssPositionProvider, IGnssInstrumentController, IGnssInstrumentMonitor
    {
        /// <summary>
        /// Instantiates the given linkParamType link parameter object.
        /// </summary>
        /// <param name="ssiRtkSurvey">SSI survey</param>
        /// <param name="linkParamType">Type of link parameter</param>
        /// <param name="apn">APN string, default = empty string</param>
        /// <param name="pin">PIN string, default = empty string</param>
        /// <param name="user">Username string, default = empty string</param>
        /// <param name="pwd">Password string, default = empty string</param>
        /// <param name="radioChannelId">Radio Channel Id, default = -1</param>
        /// <param name="portExRadio">Port, for serial radio case, default = -1</param>
        /// <param name="rate">Communication baud rate, default = BaudRate.INVALID</param>
        /// <param name="bits">Communication char size, default = CharSize.Bits8</param>
        /// <param name="parity">Communication parity, default = Parity.None</param>
        /// <param name="stopbits">Communication stop bits, default = StopBits.None</param>
        /// <returns>LinkParameter, otherwise Null</returns>
        private ILinkParameter GetLinkParameter(Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey ssiRtkSurvey, LinkParameterType linkParamType, string apn = "", string pin = "", string user = "", string pwd = "", int radioChannelId = -1, int portExRadio = -1, Bsi.Communication.BaudRate rate = Bsi.Communication.BaudRate.Invalid, Bsi.Communication.CharSize bits = Bsi.Communication.CharSize.Bits8, Bsi.Communication.Parity parity = Bsi.Communication.Parity.None, Bsi.Communication.StopBits stopbits = Bsi.Communication.StopBits.None)
        {
            // The survey creates the parameter object for the requested type. Each branch below
            // casts it to the settings interface for that type, so an object that does not
            // implement that interface throws InvalidCastException out of this method, because
            // there is no catch here.
            ILinkParameter linkParameter = ssiRtkSurvey.CreateLinkParameter(linkParamType);

            // The NTRIP branch ignores every optional argument and only attaches a communicator. A
            // type that no branch matches is returned exactly as the survey created it.
            if (linkParamType == LinkParameterType.LinkParameterTypeNtrip)
            {
                // A TCP communicator comes from the shared CommunicatorContainer and is assigned
                // to the settings, so the link object holds the connection used to log in to the
                // caster.
                var settings = (ILinkParameterControllerInternetSettings)linkParameter;

                // build up a TCP communicator object to ntrip caster login
                settings.Communicator = Tpsdk.CommunicatorContainer.Instance.CreateCommunicatorProvider(Brimeto.Ssi.Connection.ConnectionType.Tcp).Communicator as Brimeto.Ssi.Connection.ITCPCommunicator;
            }
            else if (linkParamType == LinkParameterType.LinkParameterTypeModemInternal)
            {
                // The APN, PIN, user and password are copied unchanged, and any argument left out
                // keeps its declared default.
                var settings = (ILinkParameterInternalInternetSettings)linkParameter;
                settings.APN = apn;
                settings.Pin = pin;
                settings.User = user;
                settings.Password = pwd;
            }
            else if (linkParamType == LinkParameterType.LinkParameterTypeRadioInternal)
            {
                var settings = (ILinkParameterInternalRadioSettings)linkParameter;
                // The channel id is passed through as given, including its -1 default.
                settings.ChannelId = radioChannelId;
            }
            else if (linkParamType == LinkParameterType.LinkParameterTypeRadioExternal)
            {
                // Port and stop bits are passed as the integers they arrive as. Baud rate and char
                // size are cast from their Bsi enums, so the settings receive each member's
                // underlying integer value, not any separate numeric meaning.
                var settings = (ILinkParameterExternalRadioSettings)linkParameter;
                settings.Port = portExRadio;
                settings.BaudRate = (int)rate;
                settings.DataBits = (int)bits;
                // Parity is converted by name rather than by value. Bsi Parity.None becomes the
                // text "None", which is parsed case-insensitively into the SSI Parity enum. A Bsi
                // member with no SSI member of the same name makes Enum.Parse throw
                // ArgumentException to the caller.
                settings.Parity = (Ssi.Interfaces.Parity)Enum.Parse(typeof(Brimeto.Ssi.Interfaces.Parity), parity.ToString(), true);
                settings.StopBits = (int)stopbits;
            }
            else if (linkParamType == LinkParameterType.LinkParameterTypeSatelliteRtx)
            {
                // The RTX satellite parameter is only cast to its settings interface and no
                // property is set, so it stays as the survey created it.
                var settings = (ILinkParameterRTXSatelliteSettings)linkParameter;
            }
            else if (linkParamType == LinkParameterType.LinkParameterTypeBluetooth)
            {
                // The Bluetooth parameter is likewise only cast, with no settings assigned.
                var settings = (ILinkParameterInternalBluetoothSettings)linkParameter;
            }


            // The caller receives the object the survey created, configured in place by the branch
            // above.
            return linkParameter;
        }

        /// <summary>
        /// The purpose of this method is to scan bluetooth devices
        /// </summary>
        /// <returns> the bluetooth info </returns>
        public Task<IEnumerable<IBluetoothDeviceDesc>> ScanReceiverByBluetooth()
        {
            try
            {
                // When the sensor is not ready, an already completed task with an empty list is
                // returned instead of an exception.
                if (this.IsReady)
                {
                    // The completion source passes the continuation's result to the caller. Every
                    // path of the continuation sets a result, so the returned task completes once
                    // the scan ends.
                    TaskCompletionSource<IEnumerable<IBluetoothDeviceDesc>> tcs = new TaskCompletionSource<IEnumerable<IBluetoothDeviceDesc>>();

                    var ssiRtkSurvey = sensor.GetInterface<Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>();

                    // A BluetoothRover correction data source is created here only to reach its
                    // device scan Begin/End pair.
                    var settings = (ICorrectionDataSourceBluetoothRoverSettings)ssiRtkSurvey.CreateCorrectionDataSource(CorrectionDataSourceType.BluetoothRover);

                    // With default options the ContinueWith continuation runs whether the scan
                    // succeeds, faults or is cancelled.
                    Task.Factory.FromAsync(settings.BeginLoadBluetoothDevices, settings.EndLoadBluetoothDevices, null).
                        ContinueWith(t =>
                        {
                            // IsCompleted is also true for faulted and cancelled tasks, so the
                            // Status test is what sends only successful scans down this branch.
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                // Translate the SSI objects into RX objects:
                                var bluetoothDevices = from scannedDevice in t.Result.BluetoothDevices
                                                       select new Bsl.Device.BluetoothDeviceDesc(scannedDevice.Name, scannedDevice.Address, false);
                                // The LINQ projection is deferred, so the scan results are only
                                // turned into BluetoothDeviceDesc objects when the caller
                                // enumerates them. Each enumeration builds new instances, with the
                                // third constructor argument fixed to false.
                                tcs.TrySetResult(bluetoothDevices);
                            }
                            else
                            {
                                // A faulted or cancelled scan also ends with an empty list, so
                                // callers see a failed scan the same way as a scan that found no
                                // devices.
                                tcs.TrySetResult(new List<IBluetoothDeviceDesc>());
                            }
                        });

                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(new List<IBluetoothDeviceDesc>() as IEnumerable<IBluetoothDeviceDesc>);
                }
            }
            catch (System.Exception)
            {
                // Synchronous setup errors, such as a failing GetInterface or Begin call, also
                // give an empty list. Unlike the ReturnCode methods, nothing is logged here.
                return Task.FromResult(new List<IBluetoothDeviceDesc>() as IEnumerable<IBluetoothDeviceDesc>);
            }
        }

        /// <summary>
        ///  The purpose of this method is to stop rtk
        /// </summary>
        /// <returns> the result code </returns>
        public System.Threading.Tasks.Task<Definition.ReturnCode> StopRTK()
        {
            try
            {
                // Ending the RTK survey is only attempted on a ready sensor, and otherwise
                // NotReady is returned at once.
                if (this.IsReady)
                {
                    TaskCompletionSource<Definition.ReturnCode> tcs = new TaskCompletionSource<Definition.ReturnCode>();

                    var ssiRtkSurvey = sensor.GetInterface<Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>();

                    // BeginEndSurvey/EndEndSurvey ends the running RTK survey.
                    Task.Factory.FromAsync(ssiRtkSurvey.BeginEndSurvey, ssiRtkSurvey.EndEndSurvey, null).
                        ContinueWith(t =>
                        {
                            // An exception raised inside EndEndSurvey is stored in the task and
                            // becomes Failed here. It never reaches the catch block below, so it
                            // is not logged.
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs.TrySetResult(Definition.ReturnCode.Success);
                            }
                            else
                            {
                                tcs.TrySetResult(Definition.ReturnCode.Failed);
                            }
                        });

                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(Definition.ReturnCode.NotReady);
                }
            }
            catch (Exception e)
            {
                // The catch only covers exceptions thrown before the asynchronous call starts,
                // which are logged and reported as Failed.
                Log.Logger(this).Error($"StopRTK failed {e.Message}");
                return Task.FromResult(Definition.ReturnCode.Failed);
            }
        }

        /// <summary>
        ///  The purpose of this method is to disconnect link parameter
        /// </summary>
        /// <param name="linkParameterType">link parameter type</param>
        /// <returns> the result code </returns>
        public Task<Definition.ReturnCode> DisconnectCorrectionSourceAsync(Definition.LinkParameterType linkParameterType)
        {
            try
            {
                if (this.IsReady)
                {
                    TaskCompletionSource<Definition.ReturnCode> tcs = new TaskCompletionSource<Definition.ReturnCode>();

                    var ssiRtkSurvey = sensor.GetInterface<Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>();

                    // The Definition enum is cast to the SSI LinkParameterType by underlying
                    // value, so a Definition member with value 3 selects the SSI member with value
                    // 3. Both enums have to keep matching values for the correct link to be
                    // disconnected.
                    Task.Factory.FromAsync(ssiRtkSurvey.BeginDisconnectCorrectionSource, ssiRtkSurvey.EndDisconnectCorrectionSource, (LinkParameterType)linkParameterType, null).
                        ContinueWith(t =>
                        {
                            // Success only means the End call finished without throwing. A fault
                            // or cancellation becomes Failed and is not logged.
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs.TrySetResult(Definition.ReturnCode.Success);
                            }
                            else
                            {
                                tcs.TrySetResult(Definition.ReturnCode.Failed);
                            }
                        });

                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(Definition.ReturnCode.NotReady);
                }
            }
            catch (Exception e)
            {
                // As in StopRTK, only synchronous failures reach this logging path.
                Log.Logger(this).Error($"DisconnectCorrectionSourceAsync failed {e.Message}");
                return Task.FromResult(Definition.ReturnCode.Failed);
            }
        }

        /// <summary>
        ///  The purpose of this method is to disconnect link parameter
        /// </summary>
        /// <param name="linkParameterType">link parameter type</param>
        public void DisconnectCorrectionSource(Definition.LinkParameterType linkParameterType)
        {
            // This blocking variant has no IsReady check and no try block, so an exception from
            // the SSI disconnect goes to the caller. The null check only skips the call when the
            // survey interface is not available.
            var ssiRtkSurvey = sensor.GetInterface<Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>();

            if (ssiRtkSurvey != null)
            {
                ssiRtkSurvey.DisconnectCorrectionSource((LinkParameterType)linkParameterType);
            }
        }

        /// <summary>
        /// Method to Get Reference Station Details
        /// </summary>
        /// <param name="sender">Object instant of the Sener</param>
        /// <param name="e">Getting Reference Station information</param>
        private void ssiRtkSurvey_ReferenceStationUpdated(object sender, ReferenceStationUpdateEventArgs e)
        {
            // The handler builds a new Definition.ReferenceStation for each SSI update instead of
            // changing a shared instance.
            var referenceStation = new Definition.ReferenceStation();
            var Coordinates = e.ReferenceStation.Coordinates;

            referenceStation.ID = e.ReferenceStation.ID;
            referenceStation.Name = e.ReferenceStation.Name;
            // Latitude and longitude go through Units.Radian.ToDegree before being stored, while
            // Height is copied without conversion. The longitude lands in the property spelled
            // Longtitude.
            referenceStation.Latitude = Units.Radian.ToDegree(Coordinates.Latitude);
            referenceStation.Longtitude = Units.Radian.ToDegree(Coordinates.Longitude);
            referenceStation.Height = Coordinates.Height;
            referenceStation.AntennaHeight = e.ReferenceStation.AntennaHeight;
            // AdvancedBaseData is optional. When it is null, Code and AntennaID keep whatever
            // values a new Definition.ReferenceStation starts with.
            if (e.ReferenceStation.AdvancedBaseData != null)
            {
                referenceStation.Code = e.ReferenceStation.AdvancedBaseData.Code;
                referenceStation.AntennaID = e.ReferenceStation.AdvancedBaseData.AntennaId;
            }

            // The timestamp is the UTC time this handler ran, not a time taken from the station
            // data.
            referenceStation.TimeStamp = DateTime.UtcNow;
            // With no subscribers the converted station is simply discarded.
            OnReferenceStationUpdate?.Invoke(referenceStation);
        }

        /// <summary>
        /// Method to get datum RTCM parameters  
        /// </summary>
        /// <param name="sender">Instance for sender object</param>
        /// <param name="e">Parameters from eventargs</param>
        private void SsiRtkSurvey_DatumRTCMParametersUpdate(object sender, DatumRtcmParametersEventArgs e)
        {
            // Fields are copied one by one. ComputationIndicator and HeightIndicator are cast to
            // Definition enums by underlying value, so those enums must stay aligned with the SSI
            // ones. All other values are assigned directly.
            var datumRTCMParameters = new Definition.DatumRtcmParameters();
            datumRTCMParameters.ComputationIndicator = (Definition.RtcmDatumCalculationType)e.DatumRTCMParameters.ComputationIndicator;
            datumRTCMParameters.DX = e.DatumRTCMParameters.DX;
            datumRTCMParameters.DY = e.DatumRTCMParameters.DY;
            datumRTCMParameters.DZ = e.DatumRTCMParameters.DZ;
            datumRTCMParameters.HeightIndicator = (Definition.RtcmHeightIndicationType)e.DatumRTCMParameters.HeightIndicator;
            datumRTCMParameters.Horz7PQualityIndicator = e.DatumRTCMParameters.Horz7PQualityIndicator;
            datumRTCMParameters.InvolvedTransformationMessages = e.DatumRTCMParameters.InvolvedTransformationMessages;
            datumRTCMParameters.MessageNumber = e.DatumRTCMParameters.MessageNumber;
            datumRTCMParameters.MoloBadekasX = e.DatumRTCMParameters.MoloBadekasX;
            datumRTCMParameters.MoloBadekasY = e.DatumRTCMParameters.MoloBadekasY;
            datumRTCMParameters.MoloBadekasZ = e.DatumRTCMParameters.MoloBadekasZ;
            datumRTCMParameters.PlateNumber = e.DatumRTCMParameters.PlateNumber;
            datumRTCMParameters.RX = e.DatumRTCMParameters.RX;
            datumRTCMParameters.RY = e.DatumRTCMParameters.RY;
            datumRTCMParameters.RZ = e.DatumRTCMParameters.RZ;
            datumRTCMParameters.SF = e.DatumRTCMParameters.SF;
            datumRTCMParameters.SourceKey = e.DatumRTCMParameters.SourceKey;
            datumRTCMParameters.SourceName = e.DatumRTCMParameters.SourceName;
            datumRTCMParameters.SourceNameCounter = e.DatumRTCMParameters.SourceNameCounter;
            datumRTCMParameters.SourceSemiMajorAxis = e.DatumRTCMParameters.SourceSemiMajorAxis;
            datumRTCMParameters.SourceSemiMinorAxis = e.DatumRTCMParameters.SourceSemiMinorAxis;
            datumRTCMParameters.SystemIDNumber = e.DatumRTCMParameters.SystemIDNumber;
            datumRTCMParameters.TargetKey = e.DatumRTCMParameters.TargetKey;
            datumRTCMParameters.TargetName = e.DatumRTCMParameters.TargetName;
            datumRTCMParameters.TargetNameCounter = e.DatumRTCMParameters.TargetNameCounter;
            datumRTCMParameters.TargetSemiMajorAxis = e.DatumRTCMParameters.TargetSemiMajorAxis;
            datumRTCMParameters.TargetSemiMinorAxis = e.DatumRTCMParameters.TargetSemiMinorAxis;
            datumRTCMParameters.ValidAreaLatExtents = e.DatumRTCMParameters.ValidAreaLatExtents;
            datumRTCMParameters.ValidAreaLatOrigin = e.DatumRTCMParameters.ValidAreaLatOrigin;
            datumRTCMParameters.ValidAreaLongExtents = e.DatumRTCMParameters.ValidAreaLongExtents;
            datumRTCMParameters.ValidAreaLongOrigin = e.DatumRTCMParameters.ValidAreaLongOrigin;
            datumRTCMParameters.Vert7PQualityIndicator = e.DatumRTCMParameters.Vert7PQualityIndicator;
            // A new parameters object is raised for each event, so subscribers can keep it without
            // it changing under them.
            this.OnDatumRtcmParametersUpdate?.Invoke(datumRTCMParameters);
        }

        /// <summary>
        /// The purpose of this method is to get Rtcm Grid Residuals
        /// </summary>
        /// <param name="sender">Instance for sender object</param>
        /// <param name="e">Parameters from eventargs</param>
        private void SsiRtkSurvey_DatumRTCMGridResidualsUpdate(object sender, DatumRtcmGridResidualsEventArgs e)
        {
            // Grid residual values are copied field by field into a new Definition object.
            var datumRTCMGridResiduals = new Definition.DatumRtcmGridResiduals();
            datumRTCMGridResiduals.GridAreaLatOrigin = e.DatumRTCMGridResiduals.GridAreaLatOrigin;
            datumRTCMGridResiduals.GridAreaLatSpacing = e.DatumRTCMGridResiduals.GridAreaLatSpacing;
            datumRTCMGridResiduals.GridAreaLongOrigin = e.DatumRTCMGridResiduals.GridAreaLongOrigin;
            datumRTCMGridResiduals.GridAreaLongSpacing = e.DatumRTCMGridResiduals.GridAreaLongSpacing;
            datumRTCMGridResiduals.HorizontalGridQualityIndicator = e.DatumRTCMGridResiduals.HorizontalGridQualityIndicator;
            datumRTCMGridResiduals.HorizontalInterpolationMethod = e.DatumRTCMGridResiduals.HorizontalInterpolationMethod;
            datumRTCMGridResiduals.HorizontalShiftIndicator = e.DatumRTCMGridResiduals.HorizontalShiftIndicator;
            // ToList takes a snapshot of each offset sequence, so the raised object does not
            // depend on the event argument's collections later. A null sequence would make ToList
            // throw ArgumentNullException inside this handler.
            datumRTCMGridResiduals.LatOffsets = e.DatumRTCMGridResiduals.LatOffsets.ToList();
            datumRTCMGridResiduals.LongOffsets = e.DatumRTCMGridResiduals.LongOffsets.ToList();
            // AltOffsets is stored as HeightOffsets, while the mean value keeps the name
            // MeanAltOffset.
            datumRTCMGridResiduals.HeightOffsets = e.DatumRTCMGridResiduals.AltOffsets.ToList();
            datumRTCMGridResiduals.MeanAltOffset = e.DatumRTCMGridResiduals.MeanAltOffset;
            datumRTCMGridResiduals.MeanLatOffset = e.DatumRTCMGridResiduals.MeanLatOffset;
            datumRTCMGridResiduals.MeanLongOffset = e.DatumRTCMGridResiduals.MeanLongOffset;
            datumRTCMGridResiduals.MessageNumber = e.DatumRTCMGridResiduals.MessageNumber;
            datumRTCMGridResiduals.ModifiedJulianDate = e.DatumRTCMGridResiduals.ModifiedJulianDate;
            datumRTCMGridResiduals.SystemIDNumber = e.DatumRTCMGridResiduals.SystemIDNumber;
            datumRTCMGridResiduals.VerticalGridQualityIndicator = e.DatumRTCMGridResiduals.VerticalGridQualityIndicator;
            datumRTCMGridResiduals.VerticalInterpolationMethod = e.DatumRTCMGridResiduals.VerticalInterpolationMethod;
            datumRTCMGridResiduals.VerticalShiftIndicator = e.DatumRTCMGridResiduals.VerticalShiftIndicator;
            // As with the other handlers, nothing is raised when no one is subscribed.
            this.OnDatumRtcmGridResidualsUpdate?.Invoke(datumRTCMGridResiduals);
        }
        
        /// <summary>
        /// This method helped to check sensor supports on Rtx or not
        /// </summary>
        /// <returns>bool value </returns>
        public bool IsSupportRtxQuickStart()
        {
            // The check asks for the RtxQuickStartBeta interface type, which is the same interface
            // RtxQuickStartInitialize later fetches. It does not look at IsReady.
            return sensor.IsSupported(Ssi.Interfaces.Gnss.InterfaceTypeGnss.RtxQuickStartBeta);
        }

        /// <summary>
        /// Method to Initialize Rtx Reference Position from receiver
        /// </summary>
        /// <param name="latitude"> latitude </param>
        /// <param name="longitude"> longitude </param>
        /// <param name="height"> height </param>
        /// <returns> result code </returns>
        public Task<Definition.ReturnCode> RtxQuickStartInitialize(double latitude, double longitude, double height)
        {
            try
            {
                if (this.IsReady)
                {
                    TaskCompletionSource<Definition.ReturnCode> tcs = new TaskCompletionSource<Definition.ReturnCode>();

                    var ssiRtxQuickStart = sensor.GetInterface<ISsiRtxQuickStartBeta>();

                    // The state-change handler is attached before the initialization starts, so
                    // state changes raised while it runs reach OnRtxInitializationStateChanged.
                    ssiRtxQuickStart.RtxInitializationStateChanged += SsiRtxQuickStart_RtxInitializationStateChanged;

                    // The coordinates are built with longitude first, then latitude, both
                    // converted from degrees with Units.Degree.ToRadian. Height is passed
                    // unchanged.
                    var coords = new Ssi.Interfaces.Gnss.Coordinates(Units.Degree.ToRadian(longitude), Units.Degree.ToRadian(latitude), height);

                    // The coordinates are passed as the Begin call's argument, and the
                    // continuation maps the outcome exactly as StopRTK does.
                    Task.Factory.FromAsync(ssiRtxQuickStart.BeginInitRtxReferencePosition, ssiRtxQuickStart.EndInitRtxReferencePosition, coords, null).
                        ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs.TrySetResult(Definition.ReturnCode.Success);
                            }
                            else
                            {
                                tcs.TrySetResult(Definition.ReturnCode.Failed);
                            }
                        });

                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(Definition.ReturnCode.NotReady);
                }
            }
            catch (System.Exception)
            {
                // Synchronous failures here give Failed without a log entry.
                return Task.FromResult(Definition.ReturnCode.Failed);
            }
        }

        /// <summary>
        /// The purpose of this method is to get Initialization status of DataStream state changed
        /// </summary>
        /// <param name="sender">Instance for sender object</param>
        /// <param name="e">Instance for RtxInitializationStateChangedEventArgs object with the new state.</param>
        private void SsiRtxQuickStart_RtxInitializationStateChanged(object sender, RtxInitializationStateChangedEventArgs e)
        {
            // The SSI state is cast to Definition.RtxInitializationState by underlying value.
            OnRtxInitializationStateChanged?.Invoke((Definition.RtxInitializationState)e.State);
        }

        /// <summary>
        ///  The purpose of this method is to start static check function
        /// </summary>
        /// <returns> the result code </returns>
        public Task<Definition.ReturnCode> StartStaticCheck()
        {
            try
            {
                if (this.IsReady)
                {
                    TaskCompletionSource<Definition.ReturnCode> tcs = new TaskCompletionSource<Definition.ReturnCode>();
                    // The data log survey interface provides both the support check and the
                    // Begin/End pair that starts a log session.
                    var datalogInterface = this.sensor.GetInterface<ISsiDataLogSurvey>();

                    // When the receiver cannot run a StaticCheck session, NotSupported is returned
                    // and the current session field and its subscription are left as they are.
                    if (datalogInterface.IsSupported(SurveyLogSessionType.StaticCheck))
                    {
                        if (this.surveyLogSession != null)
                        {
                            // The handler is removed from the previous session first, so updates
                            // from the replaced session stop reaching
                            // SurveyLogSession_LogInfoUpdate.
                            this.surveyLogSession.LogInfoUpdate -= this.SurveyLogSession_LogInfoUpdate;
                        }

                        LogSettings logSettings = new LogSettings(SurveyLogSessionType.StaticCheck);
                        // The generic Task<ISurveyLogSession>.Factory.FromAsync overload is used
                        // so the continuation receives the new session as t.Result.
                        Task<ISurveyLogSession>.Factory.FromAsync(datalogInterface.BeginStartSurvey, datalogInterface.EndStartSurvey, logSettings, null).
                            ContinueWith(t =>
                            {
                                if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                                {
                                    // The field is replaced and the handler attached only when the
                                    // start succeeds. After a failure the field still holds the
                                    // old session, but its handler has already been removed above.
                                    this.surveyLogSession = t.Result;
                                    this.surveyLogSession.LogInfoUpdate += this.SurveyLogSession_LogInfoUpdate;
                                    tcs.TrySetResult(Definition.ReturnCode.Success);
                                }
                                else
                                {
                                    tcs.TrySetResult(Definition.ReturnCode.Failed);
                                }
                            });

                        return tcs.Task;
                    }
                    else
                    {
                        return Task.FromResult(Definition.ReturnCode.NotSupported);
                    }
                }
                else
                {
                    return Task.FromResult(Definition.ReturnCode.NotReady);
                }
            }
            catch (Exception e)
            {
                // Only exceptions thrown before the asynchronous start reach this log entry.
                Log.Logger(this).Error($"StartStaicCheck failed {e.Message}");
                return Task.FromResult(Definition.ReturnCode.Failed);
            }
        }

        /// <summary>
        ///  The purpose of this method is to start continue log session function
        /// </summary>
        /// <returns> the result code </returns>
        public Task<Definition.ReturnCode> ContinueStaticLogSession()
        {
            try
            {
                if (this.IsReady)
                {
                    TaskCompletionSource<Definition.ReturnCode> tcs = new TaskCompletionSource<Definition.ReturnCode>();
                    var datalogInterface = this.sensor.GetInterface<ISsiDataLogSurvey>();

                    // This method works like StartStaticCheck but starts an AutoLogging session.
                    // Both write to the same surveyLogSession field, so whichever start succeeded
                    // last owns the LogInfoUpdate subscription.
                    if (datalogInterface.IsSupported(SurveyLogSessionType.AutoLogging))
                    {
                        if (this.surveyLogSession != null)
                        {
                            // The earlier session, whether static check or auto logging, is
                            // detached before the new start, for the same reason as in
                            // StartStaticCheck.
                            this.surveyLogSession.LogInfoUpdate -= this.SurveyLogSession_LogInfoUpdate;
                        }

                        LogSettings logSettings = new LogSettings(SurveyLogSessionType.AutoLogging);
                        Task<ISurveyLogSession>.Factory.FromAsync(datalogInterface.BeginStartSurvey, datalogInterface.EndStartSurvey, logSettings, null).
                            ContinueWith(t =>
                            {
                                if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                                {
                                    // The new session replaces the field and is subscribed only
                                    // when the start runs to completion. Otherwise the result is
                                    // Failed.
                                    this.surveyLogSession = t.Result;
                                    this.surveyLogSession.LogInfoUpdate += this.SurveyLogSession_LogInfoUpdate;
                                    tcs.TrySetResult(Definition.ReturnCode.Success);
                                }
                                else
                                {
                                    tcs.TrySetResult(Definition.ReturnCode.Failed);
                                }
                            });

                        return tcs.Task;
                    }
                    else
                    {
                        return Task.FromResult(Definition.ReturnCode.NotSupported);
                    }
                }
                else
                {
                    return Task.FromResult(Definition.ReturnCode.NotReady);
                }
            }
            catch (Exception e)
            {
                // Synchronous failures are logged and reported as Failed, matching
                // StartStaticCheck.
                Log.Logger(this).Error($"ContinueLogSession failed {e.Message}");
                return Task.FromResult(Definition.ReturnCode.Failed);
            }
        }
    }
}
