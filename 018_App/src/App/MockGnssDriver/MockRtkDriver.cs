/*
 * Simulates an RTK correction driver on top of a mock sensor's simulator. The constructor
 * subscribes to two simulator events: coordinate observations are cached as the latest position,
 * and reference-station updates are passed to the base class. Fixed tables answer which link
 * types, correction sources, features and data formats are supported. Factory methods build the
 * matching settings objects, and base-radio and VRS sources are seeded with the cached position. A
 * survey is started with settings, then either cancelled while starting or ended, with SurveyState
 * stepping through its transitional states as the simulator's reference station is set, released
 * or stopped.
 */
namespace App.MockGnssDriver
{
    using System;
    using System.Collections.Generic;
    using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Rtk;
    using Brimeto.Ssi.Driver.MockGnss;
    using Brimeto.Ssi.Interfaces;
    using Brimeto.Ssi.Interfaces.Gnss;
    using Brimeto.Ssi.Interfaces.Gnss.Positioning;
    using Brimeto.Ssi.Interfaces.Gnss.Rtk;

    internal class MockRtkDriver : SsiRtkBase
    {
        /// <summary>
        /// Supplies the simulator that raises the events and holds the reference station. It also
        /// supplies ThrowSensorErrors, which the survey methods and two of the list methods call
        /// first, so a simulated sensor fault surfaces as an exception before any state changes.
        /// </summary>
        private readonly MockSensor sensor;
        /// <summary>
        /// Null until StartSurvey succeeds, because it is assigned as the last step there.
        /// EndSurvey and CancelStartSurvey do not clear it, so it keeps the settings of the most
        /// recently started survey.
        /// </summary>
        private SurveySettings surveySettings;
        /// <summary>
        /// Latest position seen in the simulator's observations, starting at (0, 0, 0).
        /// CreateCorrectionDataSource passes it into base-radio and VRS settings, so those get the
        /// origin if no coordinate has arrived yet.
        /// </summary>
        private Coordinates lastCoordinates;

        public MockRtkDriver(MockSensor sensor)
        {
            this.sensor = sensor;
            this.lastCoordinates = new Coordinates(0.0, 0.0, 0.0);
            // Subscribing in the constructor means caching and forwarding work from creation,
            // before any survey is started.
            this.sensor.Simulator.NewReferenceStationUpdate += new EventHandler<ReferenceStationUpdateEventArgs>(this.HandleReferenceStationUpdate);
            this.sensor.Simulator.NewPositioningObservations += new EventHandler<PositioningObservationEventArgs>(this.HandlePositioningObservations);
        }

        private void HandlePositioningObservations(object sender, PositioningObservationEventArgs e)
        {
            // Observation sets without a coordinate leave the cached position unchanged, so
            // lastCoordinates holds the coordinate from the most recent set that had one.
            if (e.GetObservations().HasObservation<ICoordinateObservation>(ObservationType.Coordinate))
            {
                this.lastCoordinates = e.GetObservations().GetObservation<ICoordinateObservation>(ObservationType.Coordinate).Coordinates;
            }
        }

        private void HandleReferenceStationUpdate(object sender, ReferenceStationUpdateEventArgs e)
        {
            // Hands the simulator's update to the base class's OnReferenceStationUpdate, keeping
            // the simulator as sender and passing the same event args.
            base.OnReferenceStationUpdate(sender, e);
        }

        public override SurveySettings SurveySettings
        {
            get
            {
                return this.surveySettings;
            }
        }

        public override IEnumerable<LinkParameterType> ListSupportedLinkParameterTypes()
        {
            // Because this is an iterator, the sensor check runs on the first MoveNext, not when
            // the method is called. The eight link types that follow omit PPPService and
            // InternalBluetooth, although other methods here have cases for them.
            this.sensor.ThrowSensorErrors();
            yield return LinkParameterType.BluetoothModem;
            yield return LinkParameterType.InternetViaExternalDevice;
            yield return LinkParameterType.ControllerModem;
            yield return LinkParameterType.ExternalRadio;
            yield return LinkParameterType.InternetViaInternalDevice;
            yield return LinkParameterType.InternalModem;
            yield return LinkParameterType.InternalRadio;
            yield return LinkParameterType.InternetViaSatellite;
        }

        public override IEnumerable<CorrectionDataSourceType> ListSupportedCorrectionDataSourceTypes(LinkParameterType linkParameterType)
        {
            this.sensor.ThrowSensorErrors();
            // This check is also deferred to enumeration: a type that IsSupported rejects throws
            // ArgumentException only when the caller starts iterating.
            if (!IsSupported(linkParameterType))
            {
                throw new ArgumentException("Given link parameter type is not supported.", "link parameter type");
            }
            // Each link type maps to its correction sources. For example, ExternalRadio yields
            // RoverViaRadio then BaseViaRadio, while InternalRadio yields only RoverViaRadio.
            // Types without a case give an empty sequence.
            switch (linkParameterType)
            {
                case LinkParameterType.InternetViaInternalDevice:
                    yield return CorrectionDataSourceType.NTRIP;
                    break;

                case LinkParameterType.InternetViaExternalDevice:
                    yield return CorrectionDataSourceType.NTRIP;
                    yield return CorrectionDataSourceType.VirtualReferenceStation;
                    break;

                case LinkParameterType.InternalModem:
                    yield return CorrectionDataSourceType.GSM_Internal;
                    break;

                case LinkParameterType.ControllerModem:
                case LinkParameterType.BluetoothModem:
                    yield return CorrectionDataSourceType.GSM_External;
                    break;

                case LinkParameterType.InternalRadio:
                    yield return CorrectionDataSourceType.RoverViaRadio;
                    break;

                case LinkParameterType.ExternalRadio:
                    yield return CorrectionDataSourceType.RoverViaRadio;
                    yield return CorrectionDataSourceType.BaseViaRadio;
                    break;

                case LinkParameterType.InternetViaSatellite:
                    yield return CorrectionDataSourceType.RTXViaSatellite;
                    break;

                case LinkParameterType.PPPService:
                    yield return CorrectionDataSourceType.PPPViaInternet;
                    break;

                default:
                    yield break;
            }
        }

        public override IEnumerable<RtkFeatureType> ListSupportedRtkFeatureTypes(CorrectionDataSourceType correctionDataSourceType)
        {
            // There is no sensor check here. The six listed sources each offer XFill, PPP and
            // UserIdentification, the same three types CreateRtkFeature builds. Any other source,
            // such as RTXViaSatellite or BaseViaRadio, gives an empty sequence.
            switch (correctionDataSourceType)
            {
                case CorrectionDataSourceType.NTRIP:
                case CorrectionDataSourceType.GSM_Internal:
                case CorrectionDataSourceType.GSM_External:
                case CorrectionDataSourceType.RoverViaRadio:
                case CorrectionDataSourceType.VirtualReferenceStation:
                case CorrectionDataSourceType.DirectIP:
                    yield return RtkFeatureType.XFill;
                    yield return RtkFeatureType.PPP;
                    yield return RtkFeatureType.UserIdentification;
                    break;

                default:
                    yield break;
            }
        }

        public override ILinkParameter CreateLinkParameter(LinkParameterType linkParameterType)
        {
            // This method is not an iterator, so unlike the list methods the IsSupported check
            // throws as soon as it is called.
            if (!IsSupported(linkParameterType))
            {
                throw new ArgumentException("Given link parameter type is not supported.", "link parameter type");
            }
            switch (linkParameterType)
            {
                case LinkParameterType.InternetViaInternalDevice:
                    return new LinkParameterInternalInternetSettings();

                case LinkParameterType.InternetViaExternalDevice:
                    // Controller internet settings get an empty action as their callback.
                    return new LinkParameterControllerInternetSettings(() => { });

                case LinkParameterType.InternalModem:
                    return new LinkParameterInternalModemSettings();

                case LinkParameterType.BluetoothModem:
                    // The Bluetooth and radio settings receive lookup methods as delegates rather
                    // than the lists those methods return.
                    return new LinkParameterBluetoothModemSettings(this.GetBluetoothDevices);

                case LinkParameterType.ControllerModem:
                    return new LinkParameterControllerModemSettings();

                case LinkParameterType.InternalRadio:
                    return new LinkParameterInternalRadioSettings(this.GetInternalRadioChannels);

                case LinkParameterType.ExternalRadio:
                    return new LinkParameterExternalRadioSettings(this.GetExternalRadioChannels);

                case LinkParameterType.InternalBluetooth:
                    return new LinkParameterInternalBluetoothSettings();

                case LinkParameterType.InternetViaSatellite:
                    return new LinkParameterRTXSatelliteSettings();
            }
            // Reached for any type without a case above, including PPPService.
            throw new ArgumentException("Invalid link parameter type.", "link parameter type");
        }

        private BluetoothDeviceListContainer GetBluetoothDevices()
        {
            List<IBluetoothDevice> devices = new List<IBluetoothDevice>();
            // A single fixed device makes up the whole simulated device list.
            devices.Add(new BluetoothDevice("0815", "BrimetoMockMobilePhone"));
            return new BluetoothDeviceListContainer(devices);
        }

        private IEnumerable<IRadioChannel> GetInternalRadioChannels()
        {
            List<IRadioChannel> channels = new List<IRadioChannel>();
            channels.Add(new RadioChannel(2, 99.99, true));
            return channels;
        }

        /// <summary>
        /// The serial-port parameters are ignored. The external radio offers one channel, number 1,
        /// while the internal radio offers channel 2.
        /// </summary>
        private IEnumerable<IRadioChannel> GetExternalRadioChannels(int port, int baudRate, int dataBits, int stopBits, Parity parity)
        {
            List<IRadioChannel> channels = new List<IRadioChannel>();
            channels.Add(new RadioChannel(1, 99.99, true));
            return channels;
        }

        public override IRtkFeature CreateRtkFeature(RtkFeatureType rtkFeatureType)
        {
            switch (rtkFeatureType)
            {
                case RtkFeatureType.XFill:
                    return new RtkFeatureXFill();

                case RtkFeatureType.UserIdentification:
                    return new RtkFeatureUserIdentification();

                case RtkFeatureType.PPP:
                    return new RtkFeaturePPP();
            }
            // Every feature type other than the three cases above throws here.
            throw new ArgumentException("The given RTK feature type is not supported.", "Rtk feature type");
        }

        public override void StartSurvey(SurveySettings settings)
        {
            // The null check comes before the sensor check, so a null argument throws
            // ArgumentNullException even when the sensor has errors.
            if (settings == null)
            {
                throw new ArgumentNullException("Settings");
            }
            this.sensor.ThrowSensorErrors();
            // If anything below throws, SurveyState stays at StartingSurvey and surveySettings
            // keeps its earlier value, because both are updated only at the end.
            SurveyState = SurveyState.StartingSurvey;
            CorrectionDataSourceNTRIPSettings correctionDataSource = settings.CorrectionDataSource as CorrectionDataSourceNTRIPSettings;
            // An NTRIP source without a mount point is asked for one through a callback that
            // returns an empty array of string arrays.
            if (correctionDataSource != null && string.IsNullOrEmpty(correctionDataSource.MountPoint))
            {
                correctionDataSource.RequestMountPoint(() => new string[0][]);
            }
            // The reference station is chosen by the enum name of the source type; for example,
            // NTRIP becomes the string "NTRIP".
            this.sensor.Simulator.SetReferenceStation(settings.CorrectionDataSource.Type.ToString());
            SurveyState = SurveyState.SurveyOngoing;
            this.surveySettings = settings;
        }

        public override void CancelStartSurvey()
        {
            this.sensor.ThrowSensorErrors();
            SurveyState = SurveyState.EndingSurvey;
            this.sensor.Simulator.ReleaseReferenceStation();
            SurveyState = SurveyState.Idle;
            // This method always ends by throwing, after the station is released and the state is
            // back to Idle. Callers must catch Brimeto.Ssi.OperationCanceledException, which is a
            // different type from System.OperationCanceledException.
            throw new Brimeto.Ssi.OperationCanceledException("Start survey was canceled.");
        }

        public override void EndSurvey()
        {
            this.sensor.ThrowSensorErrors();
            SurveyState = SurveyState.EndingSurvey;
            // Ending the survey stops the reference station, whereas CancelStartSurvey releases
            // it. surveySettings is left in place.
            this.sensor.Simulator.StopReferenceStation();
            SurveyState = SurveyState.Idle;
        }

        /// <summary>
        /// Does nothing for any link type; this driver holds no connection state to release.
        /// </summary>
        public override void DisconnectCorrectionSource(LinkParameterType linkParameterType)
        {
        }

        public override ICorrectionDataSource CreateCorrectionDataSource(CorrectionDataSourceType correctionDataSourceType)
        {
            switch (correctionDataSourceType)
            {
                case CorrectionDataSourceType.NTRIP:
                    // Internet, GSM and VRS sources get the RTCM3, RTCM32 and NativeBin formats.
                    // Radio sources get the six CMR and RTCM formats.
                    return new CorrectionDataSourceNTRIPSettings(this.GetInternetFormats());

                case CorrectionDataSourceType.PPPViaInternet:
                    return new CorrectionDataSourcePPPServiceSettings();

                case CorrectionDataSourceType.RoverViaRadio:
                    return new CorrectionDataSourceRadioRoverSettings(this.GetRadioFormats());

                case CorrectionDataSourceType.BaseViaRadio:
                    // Base-radio and VRS sources start from the cached position, which stays (0,
                    // 0, 0) until a coordinate observation arrives.
                    return new CorrectionDataSourceRadioBaseSettings(this.GetRadioFormats()) { Coordinates = this.lastCoordinates };

                case CorrectionDataSourceType.GSM_Internal:
                    return new CorrectionDataSourceGSMInternalSettings(this.GetInternetFormats());

                case CorrectionDataSourceType.GSM_External:
                    return new CorrectionDataSourceGSMExternalSettings(this.GetInternetFormats());

                case CorrectionDataSourceType.RTXViaIP:
                    return new CorrectionDataSourceRtxViaIpSettings();

                case CorrectionDataSourceType.RTXViaSatellite:
                    return new CorrectionDataSourceRtxViaSatelliteSettings();

                case CorrectionDataSourceType.VirtualReferenceStation:
                    return new CorrectionDataSourceNTRIPWithVRSPositionSettings(this.GetInternetFormats(), this.lastCoordinates);
            }
            // Any source type without a case above, such as DirectIP, throws here.
            throw new ArgumentException("Invalid correction data source type", "Correction data source type");
        }

        private IEnumerable<CorrectionDataFormat> GetInternetFormats()
        {
            // As an iterator, each call returns a fresh lazy sequence that yields the formats in
            // this order every time it is enumerated.
            yield return CorrectionDataFormat.RTCM3;
            yield return CorrectionDataFormat.RTCM32;
            yield return CorrectionDataFormat.NativeBin;
        }

        private IEnumerable<CorrectionDataFormat> GetRadioFormats()
        {
            yield return CorrectionDataFormat.CMR;
            yield return CorrectionDataFormat.CMRplus;
            yield return CorrectionDataFormat.CMRx;
            yield return CorrectionDataFormat.RTCM2;
            yield return CorrectionDataFormat.RTCM23;
            yield return CorrectionDataFormat.RTCM30;
        }
    }
}
