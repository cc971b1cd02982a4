/*
 * Simulates a GNSS receiver: each base-class timer tick raises positioning, reference-station,
 * tilt and satellite-table events, according to flags that the Start/Stop, Set/Release and
 * Pause/Resume methods toggle. Positions scatter randomly around an initial coordinate. That
 * coordinate is chosen in the constructor or set by an initpos entry in
 * SimulateInstallHardwareFeature. Once a reference station is set, the solution switches to RTK
 * fixed with tighter precision. A private satellite list is randomized at construction, may grow
 * or shrink every 20th tick, and is filtered by elevation mask and tracking flags before each
 * table event. Antenna, calibration-validity and satellite-support settings are stored and echoed
 * back, while a few getters return fixed values.
 */
using Brimeto.Ssi.Driver.MockBase;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.ElectronicBubble;
using System.Text.RegularExpressions;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using System.Threading;

namespace Brimeto.Ssi.Driver.MockGnss
{
    /// <summary>
    /// Mock instrument; simulates the communication with the GNSS receiver
    /// </summary>
	public class MockSimulator : MockSimulatorBase
	{
		#region Private datamembers

		/// <summary>
		/// Antenna type, serial and both height configurations hold whatever the setters last
		/// stored; Reset returns them to 0, an empty serial and zero vertical heights.
		/// </summary>
		private int antennaTypeLastSet;
		private string antennaSnSet;
        private AntennaHeightConfiguration insAntennaHeight;
        private AntennaHeightConfiguration antennaHeight;

		/// <summary>
		/// Centre of the simulated fixes, in Coordinates argument order longitude, latitude,
		/// height; replaced by an initpos entry in SimulateInstallHardwareFeature.
		/// </summary>
		private Coordinates _InitialPosition;
		private string _RefName;

		private readonly DilutionOfPrecisionObservation doporigin;

		/// <summary>
		/// Signalled by ReleaseReferenceStation to abort a SetReferenceStation that is still
		/// waiting.
		/// </summary>
		private ManualResetEvent manualResetEvent = new ManualResetEvent(false);

		/// <summary>
		/// Each Do flag gates one event stream in OnInstrumentTimerTicks; HasReferenceStation
		/// switches positioning output from autonomous to RTK fixed.
		/// </summary>
		private bool DoPositioningEvents = false;
		private bool DoTiltValuesEvents = false;
		private bool DoSatelliteTableEvents = false;
		private bool DoReferenceStationEvents = false;
		private bool HasReferenceStation = false;

		/// <summary>
		/// Elevation mask in degrees; the tick converts it to radians before comparing, so the
		/// default 10 is about 0.1745 rad.
		/// </summary>
		private double LimitSatellitesBelowElevation = 10;

	    private bool TrackGPS;
		private bool TrackGlonass;
		private bool TrackGalileo;
		private bool TrackBeiDou;
		private bool TrackQZSS;

		private List<Satellite> satellites;
		private readonly List<ISatellite> _settledSatellites;

		private const int cSatCount = 10;
		/// <summary>
		/// _counter is static, so the 5- and 20-tick cadences are shared by every instance; counter
		/// is per instance and only drives the sign toggle in GetRandomizedCoordinates.
		/// </summary>
		private static int _counter = 0;
		int counter = -1;

		/// <summary>
		/// Set by CancelTilt and left set until a RunTiltCalibration consumes it, so a cancel
		/// issued while no calibration runs aborts the next one.
		/// </summary>
		bool _cancelElectronicBubbleCalibration = false;

		int _hoursLimit = 0;
		#endregion

		#region Constructor

		/// <summary>
		/// Simulator for a mock TDL instrument
		/// </summary>
        public MockSimulator()
            : base()
		{

			// generate initial position
			double lat = RandomValueGenerator(Rnd, 0, 3.141592653589793);
			double lon = RandomValueGenerator(Rnd, 0, 2 * 3.141592653589793);

			// Take the non disk center part..
			if (lat > 1.5707963267948966)
			{
				// Latitude is drawn from [0, π); values past π/2 become π/2 minus the value, e.g.
				// 2.0 gives about -0.429, so the result lies in (-π/2, π/2].
				lat = (1.5707963267948966 - lat);
			}

			if (lon > 3.141592653589793)
			{
				// Same fold for longitude: 4.0 becomes about -0.858, giving a range of (-π, π].
				lon = 3.141592653589793 - lon;
			}

			// Height starts at 91; argument order is longitude, latitude, height.
			_InitialPosition = new Coordinates(lon, lat, 91);
			TrackGlonass = true;
			TrackGPS = true;
			TrackGalileo = true;
			TrackBeiDou = true;
			TrackQZSS = true;

			// The satellite list is built once here; later ticks only add, remove, enable or nudge
			// entries.
			InitializeSatellites();
		    _settledSatellites = new List<ISatellite>();
        }

		#endregion

		#region Private methods

		/// <summary>
		/// Raise the positioning timer ticking event
		/// </summary>
		protected override void OnInstrumentTimerTicks()
		{
			// Runs the base tick first, then builds each enabled stream in turn.
			base.OnInstrumentTimerTicks();
			
			var observations = new ObservationContainer();

			if (DoPositioningEvents)
			{
				// With a reference station the fix is RTK fixed with both precision values drawn
				// from 0.05–0.1, otherwise autonomous with 0.5–2.5; the satellite count is the
				// full list size, not the filtered table.
				if (HasReferenceStation)
				{
					DateTime time = DateTime.Now;
					observations.Add(new SolutionTypeObservation(SolutionType.RtkFixed));
					observations.Add(GetRandomizedDilutionofPrecision());
					observations.Add(new PrecisionObservation(RandomValueGenerator(Rnd, 0.05, 0.1), RandomValueGenerator(Rnd, 0.05, 0.1)));
					observations.Add(new CoordinateObservation(GetRandomizedCoordinates()));
					observations.Add(new SatellitesObservation(satellites.Count));
					observations.Add(new GpsTimeObservation(time, 0));
				}
				else
				{
					DateTime time = DateTime.Now;
					observations.Add(new SolutionTypeObservation(SolutionType.Autonomous));
					observations.Add(GetRandomizedDilutionofPrecision());
					observations.Add(new PrecisionObservation(RandomValueGenerator(Rnd, 0.5, 2.5), RandomValueGenerator(Rnd, 0.5, 2.5)));
					observations.Add(new CoordinateObservation(GetRandomizedCoordinates()));
					observations.Add(new SatellitesObservation(satellites.Count));
					observations.Add(new GpsTimeObservation(time, 0));
				}
				NewPositioningObservations(this, new PositioningObservationEventArgs(observations));
			}

			if (DoReferenceStationEvents)
			{
				// Each update carries a random position with components in [0, 1), the name last
				// given to SetReferenceStation, and the fixed number 1508.
				NewReferenceStationUpdate(this,
					new ReferenceStationUpdateEventArgs(new ReferenceStation(new Coordinates(Rnd.NextDouble(), Rnd.NextDouble(), Rnd.NextDouble()), _RefName, 1508, Rnd.NextDouble(), null)));
			}

			if (DoTiltValuesEvents)
			{
				NewTiltValues(this, new TiltValuesChangedEventArgs(getNewRandomTilValues()));
			}

			if (DoSatelliteTableEvents)
			{
				// The table goes out when the shared counter is a multiple of 5 (ticks 0, 5, 10,
				// …); on tick 0 and each multiple of 20 the list refresh below runs after the
				// table was sent.
				if ((_counter % 5) == 0)
				{
					SatelliteContainer container = new SatelliteContainer();

					if (DoSatelliteTableEvents)
					{
						foreach (Satellite satellite in satellites)
						{
							// Satellites below the mask are skipped; with the default 10 degrees,
							// one at 0.15 rad is dropped and one at 0.20 rad kept.
							if (satellite.Elevation < (LimitSatellitesBelowElevation * Math.PI / 180))
								continue;

							// GPS, Omnistar and SBAS satellites pass whatever the track flags say;
							// Galileo, Glonass, BeiDou and QZSS need their flag set.
							if (((satellite.SatelliteType == SatelliteType.Galileo) && TrackGalileo == true) ||
							   ((satellite.SatelliteType == SatelliteType.Glonass) && TrackGlonass == true) ||
							   ((satellite.SatelliteType == SatelliteType.GPS) && TrackGPS == true) ||
							   ((satellite.SatelliteType == SatelliteType.BeiDou) && TrackBeiDou == true) ||
							   ((satellite.SatelliteType == SatelliteType.QZSS) && TrackQZSS == true) ||
							   (satellite.SatelliteType == SatelliteType.GPS) || (satellite.SatelliteType == SatelliteType.Omnistar) || (satellite.SatelliteType == SatelliteType.SBAS))
							{
								container.Add(satellite);
							}
						}

						NewSatelliteValues(this, new SatelliteUpdateEventArgs(container));
					}
				}

				if (_counter % 20 == 0)
				{
					UpdateSatellites();

					foreach (var sat in satellites)
					{
						// A satellite matching any disabled entry by number and type is marked
						// disabled and all others re-enabled, so SetSatelliteEnabled takes effect
						// only at this 20-tick refresh.
						if (_settledSatellites.Count(s => s.Number == sat.Number && s.SatelliteType == sat.SatelliteType) == 0)
						{
							sat.Enabled = true;
						}
						else
						{
							sat.Enabled = false;
						}

						//Update the azimuth a little bit for the satellites
						sat.Azimuth += (Rnd.NextDouble() / 100);
					}
				}

				// Runs on every tick while table events are on and wraps an azimuth past 6.28 back
				// to 0.
				foreach (var sat in satellites)
				{
					if (sat.Azimuth > 6.28)
					{
						sat.Azimuth = 0;
					}
				}
			}
			// Incremented on every tick, whether or not any stream is enabled.
			_counter++;
		}  
		
		public int GetAntennaTypeLastSet()
		{
			//simulate
			return antennaTypeLastSet;
		}

        /// <summary>
        /// Returns a fixed type regardless of what SetAntennaSnAndType stored; GetInternalAntennaSn
        /// likewise returns a fixed serial.
        /// </summary>
        public int GetInternalAntennaType()
        {
            //simulate
            return 90;
        }

        public string GetAntennaSnLastSet()
        {
            //simulate
            return antennaSnSet;
        }

        public string GetInternalAntennaSn()
        {
            //simulate
            return "12345678";
        }

        /// <summary>
        /// Reset the Gps Antenna
        /// </summary>
        public void Reset()
        {
            antennaTypeLastSet = 0;
            insAntennaHeight = new AntennaHeightConfiguration(0.0, MeasurementMethod.Vertical);
            antennaHeight = new AntennaHeightConfiguration(0.0, MeasurementMethod.Vertical);
            antennaSnSet = String.Empty; ;
        }

        internal void SetInternalAntennaHeightConfiguration(AntennaHeightConfiguration antennaHeight)
        {
            insAntennaHeight = antennaHeight;
        }

        internal void SetAntennaHeightConfiguration(AntennaHeightConfiguration antennaHeight)
        {
            this.antennaHeight = antennaHeight;
        }

        /// <summary>
        /// The type is stored even when the serial is null or empty, in which case the previous
        /// serial is kept; longer serials keep their last eight characters, e.g. ABCDEFGHIJ becomes
        /// CDEFGHIJ.
        /// </summary>
        internal void SetAntennaSnAndType(int newAntennaID, string newAntennaSn)
        {
            antennaTypeLastSet = newAntennaID;

            if(string.IsNullOrEmpty(newAntennaSn))
            {
                return;
            }

            if(newAntennaSn.Length <= 8)
            {
                antennaSnSet = newAntennaSn;
            }
            else
            {
                antennaSnSet = newAntennaSn.Substring(newAntennaSn.Length - 8, 8);
            }
        }

		#region INetshareComms Members

        /// <summary>
        /// Triggered when a tilt value is received
        /// </summary>
        public event EventHandler<TiltValuesChangedEventArgs> NewTiltValues;

        /// <summary>
        /// Triggered when electronic bubble state changes.
        /// </summary>
        public event EventHandler<ElectronicBubbleStateChangedEventArgs> NewElectronicBubbleState;
        
		/// <summary>
		/// The flag is set after the wait, and StopStreaming clears it before waiting, so no tilt
		/// event is raised during either wait.
		/// </summary>
		internal void StartStreaming()
		{
			WaitTimeOut(200);
			DoTiltValuesEvents = true;
		}

		internal void RunTiltCalibration(int hoursLimit)
		{
			WaitTimeOut(200);

			// The cancel flag is cleared when it is consumed, so only the calibration that sees
			// it throws.
			if (_cancelElectronicBubbleCalibration)
			{
				_cancelElectronicBubbleCalibration = false;
				throw new OperationCanceledException("Tilt calibration has been canceled.");
			}
			// Without a pending cancel, every run reports DeviceReady to subscribers.
			NewElectronicBubbleState(this, new ElectronicBubbleStateChangedEventArgs(SensorCommonState.DeviceReady));
		}

		internal void StopStreaming()
		{
			DoTiltValuesEvents = false;
			WaitTimeOut(200);
		}

		internal void CancelTiltCalibration()
		{
			CancelTilt();
		}

		internal void SetCalibrationValidityDurationDays(int hours)
		{
			// Only GetCalibrationValidityDurationDays reads this value back; it is returned
			// unchanged.
			_hoursLimit = hours;
		}

		internal int GetCalibrationValidityDurationDays()
		{
			return _hoursLimit;
		}

		/// <summary>
		/// Each call reports the current time, so the last calibration always appears to have just
		/// happened.
		/// </summary>
		internal DateTime GetTimeLastCalibration()
		{
			//simulate
			return DateTime.Now;
		}
		#region Private TDL emulator methods

		private void CancelTilt()
		{
			_cancelElectronicBubbleCalibration = true;
		}

		private TiltValues getNewRandomTilValues()
		{
			// Both tilt components are drawn from [0, 1); GetTiltValues builds its values the same
			// way.
			return  new TiltValues
				{
					X = Rnd.NextDouble(),
					Y = Rnd.NextDouble()
				};
		}

		internal TiltValues GetTiltValues()
		{
			return new TiltValues
				{
					X = Rnd.NextDouble(),
					Y = Rnd.NextDouble()
				};
		}
		#endregion

		internal void SimulateInstallHardwareFeature(string code)
		{
			if (code == null) throw new ArgumentNullException("code");

			/* example Option code: 
				  {696C365F-3536-4538-A802-65AA0AF180CA}
				  OptionName: DevelopmentOptions,
				  SSiCode: 1508,
				  Code: {697C365F-3536-4538-A802-65AA0AF180CA},
				  Description: Used by the mock components, gets activated by the test framework.
				  initpos:51.185725,10.416944,134;
				  graceperiods:true;                  
              */

			MatchCollection matches = Regex.Matches(code, @"initpos:([-+]?[0-9]*\.?[0-9]+),([-+]?[0-9]*\.?[0-9]+),([-+]?[0-9]*\.?[0-9]+);");
			// Only the first initpos match is used; each number is an optional sign, digits and an
			// optional decimal point parsed with invariant culture, so
			// initpos:51.185725,10.416944,134; gives latitude 51.185725, longitude 10.416944,
			// height 134.
			if (matches.Count > 0)
			{
				double lat = double.Parse(matches[0].Groups[1].Value, CultureInfo.InvariantCulture);
				double lon = double.Parse(matches[0].Groups[2].Value, CultureInfo.InvariantCulture);
				double alt = double.Parse(matches[0].Groups[3].Value, CultureInfo.InvariantCulture);


				// Reordered to longitude first for Coordinates.
				_InitialPosition = new Coordinates(lon, lat, alt);
			}


			// Only this exact GUID string passes; any other text throws, after any initpos it
			// contained has already moved the position.
			if (code != "{696C365F-3536-4538-A802-65AA0AF180CA}")
			{
				throw new SsiException("Option code unknown.", 1508);
			}

		}

		#region IGpsPositionProvider Members

		/// <summary>
		/// Provides the positioning observations
		/// </summary>
		public event EventHandler<PositioningObservationEventArgs> NewPositioningObservations;

		/// <summary>
		/// Starts the positioning timer
		/// </summary>
		public void StartPositioning()
		{
			// The flag is set after the wait here and cleared before it in StopPositioning, as
			// with the tilt stream.
			WaitTimeOut(500);
			DoPositioningEvents = true;
		}

		/// <summary>
		/// Stops the positioning timer
		/// </summary>
		public void StopPositioning()
		{
			DoPositioningEvents = false;
            WaitTimeOut(500);
		}

		/// <summary>
		/// Gets randomized coordinates
		/// </summary>
		/// <returns></returns>
		protected Coordinates GetRandomizedCoordinates()
		{
			int sign;

            // counter flips between -1 and 1 on each call, so the sign alternates +1, -1, +1 and
            // successive fixes fall on opposite sides of the initial position; offsets reach
            // 0.00034 in longitude and latitude and 1.0 in height.
            switch (counter)
			{
				case -1:
					sign = 1;
					counter = 1;
					break;
				default:
					sign = -1;
					counter = -1;
					break;
			}

            return new Coordinates(
                _InitialPosition.Longitude + sign * RandomValueGenerator(Rnd, 0, 0.00034),
                        _InitialPosition.Latitude + sign * RandomValueGenerator(Rnd, 0, 0.00034),
                        _InitialPosition.Height + sign * RandomValueGenerator(Rnd, 0.00, 1.00));
		}

		private double RandomValueGenerator(Random random, double min, double max)
		{
			// Maps NextDouble onto [min, max); e.g. min 0.05, max 0.1 and a draw of 0.5 give
			// 0.075.
			return min + (random.NextDouble() * (max - min));
		}

		/// <summary>
		/// Gets randomized dilution of precision
		/// </summary>
		/// <returns></returns>
		protected DilutionOfPrecisionObservation GetRandomizedDilutionofPrecision()
		{
			// All three dilution values fall in [0.05, 0.5).
			return new DilutionOfPrecisionObservation(
								RandomValueGenerator(Rnd, 0.05, 0.5),
								RandomValueGenerator(Rnd, 0.05, 0.5),
								RandomValueGenerator(Rnd, 0.05, 0.5));
		}
        #endregion

#region IReferenceStationProvider

		internal void SetReferenceStation(string refName)
		{
			// Resetting first means only a release issued during this call can abort it. The wait
			// runs as ten 100 ms slices, about one second. If the event is signalled in any slice,
			// the call throws and leaves the name and flags unchanged.
			manualResetEvent.Reset();
			for (int i = 0; i < 10; i++)
			{
				var res = manualResetEvent.WaitOne(100, false);


				if (res)
				{
					throw new OperationCanceledException("Cancelled by user.");
				}
			}
			_RefName = refName;

            DoReferenceStationEvents = true;
            HasReferenceStation = true;
		}

        internal void StopReferenceStation()
        {
            // Flags are cleared before the wait, so ticks during it already report autonomous
            // fixes and no station updates.
            DoReferenceStationEvents = false;
            HasReferenceStation = false;
            WaitTimeOut(200);
		}

        internal void ReleaseReferenceStation()
        {
            // Acts only while reference events are off, which covers a SetReferenceStation still
            // waiting; once a station is active this does nothing. The event stays signalled until
            // the next SetReferenceStation resets it.
            if (DoReferenceStationEvents == false)
            {
                manualResetEvent.Set();
                DoReferenceStationEvents = false;
                HasReferenceStation = false;
            }
        }


		public event EventHandler<ReferenceStationUpdateEventArgs> NewReferenceStationUpdate;

		#endregion

		public event EventHandler<SatelliteUpdateEventArgs> NewSatelliteValues;

		internal void SetSatelliteSupport(double elevation, bool trackGPS, bool trackGlonass, bool trackGalieo, bool trackBeiDou, bool trackQZSS)
		{
			// Elevation is taken in degrees; the tick converts it to radians. GetSatelliteSupport
			// returns these values along with a fixed maximum PDOP of 5.
			LimitSatellitesBelowElevation = elevation;
			TrackGPS = trackGPS;
			TrackGlonass = trackGlonass;
			TrackGalileo = trackGalieo;
			TrackQZSS = trackQZSS;
			TrackBeiDou = trackBeiDou;
		}

		internal void GetSatelliteSupport(out double minElevation, out double maxPdop, out bool trackGPS, out bool trackGlonass, out bool trackGalileo, out bool trackBeiDou, out bool trackQZSS)
		{
			minElevation = LimitSatellitesBelowElevation;
			maxPdop = 5;
			trackGPS = TrackGPS;
			trackGlonass = TrackGlonass;
			trackGalileo = TrackGalileo;
			trackBeiDou = TrackBeiDou;
			trackQZSS = TrackQZSS;
		}

		internal void PauseSatelliteStreaming()
		{
			// Unlike the other streams, pausing waits before clearing the flag and resuming sets
			// it before waiting, so table events can still fire during either wait.
			WaitTimeOut(200);
			DoSatelliteTableEvents = false;
		}

		internal void ResumeSatelliteStreaming()
		{
			DoSatelliteTableEvents = true;
			WaitTimeOut(200);
		}

		#endregion

		#region ISatelliteProvider Members

		public event EventHandler<SatelliteUpdateEventArgs> SatellitesUpdate;

		protected void OnSatellitesUpdate(ISatelliteContainer container)
		{
			// Raises SatellitesUpdate only when it has subscribers; the tick reports tables
			// through NewSatelliteValues instead.
			if (SatellitesUpdate != null)
			{
				SatellitesUpdate(this, new SatelliteUpdateEventArgs(container));
			}
		}

		#endregion

		internal void SetSatelliteEnabled(ISatellite satellite, bool enabled)
		{
			ISatellite predicateSatellite = satellite;
			// Disabling appends the satellite, so repeated calls can add duplicates; enabling
			// removes every entry with the same type and number. The list is applied to the
			// satellites only at the next 20-tick refresh.
			if (!enabled)
			{
				_settledSatellites.Add(predicateSatellite);
			}
			else
			{
				_settledSatellites.RemoveAll(s => s.SatelliteType == satellite.SatelliteType && s.Number == satellite.Number);
			}
		}

		private void InitializeSatellites()
		{
			this.satellites = new List<Satellite>();

			for (int i = 0; i < cSatCount; i++)
			{
				char stype = ' ';

				// The type is cast from an integer 0 to 3; a type without a case below keeps the
				// blank character.
				SatelliteType satType = (SatelliteType)Rnd.Next(0, 4);

				switch (satType)
				{
					case SatelliteType.GPS:
						stype = 'G';
						break;
					case SatelliteType.SBAS:
						stype = 'S';
						break;
					case SatelliteType.Glonass:
						stype = 'R';
						break;
					case SatelliteType.Omnistar:
						stype = 'O';
						break;
                    case SatelliteType.Galileo:
                        stype = 'E';
                        break;
				}

				// Elevation is 0.00–3.13 rad and azimuth 0.00–6.17 rad in 0.01 steps; numbers 1–99
				// are not kept unique, so two entries can share number and type.
				satellites.Add(new Satellite()
				{
					Elevation = Rnd.Next(0, 314) / 100.0,
					Azimuth = Rnd.Next(0, 618) / 100.0,
					Number = Rnd.Next(1, 100),
					Enabled = true,
					SatelliteType = satType,
					SatelliteTypeChar = stype
				});
			}
		}

		private void UpdateSatellites()
		{
			char stype = ' ';

			// One draw decides the change: below 0.2 adds a random satellite, above 0.8 removes
			// one, and 0.2–0.8 leaves the list as it is.
			double multiplier = Rnd.NextDouble();
			if (multiplier < 0.2)
			{
				SatelliteType satType = (SatelliteType)Rnd.Next(0, 4);

				switch (satType)
				{
					case SatelliteType.GPS:
						stype = 'G';
						break;
					case SatelliteType.SBAS:
						stype = 'S';
						break;
					case SatelliteType.Glonass:
						stype = 'R';
						break;
					case SatelliteType.Omnistar:
						stype = 'O';
						break;
                    case SatelliteType.Galileo:
                        stype = 'E';
                        break;
				}

                satellites.Add(new Satellite()
				{
					Elevation = Rnd.Next(0, 314) / 100.0,
					Azimuth = Rnd.Next(0, 618) / 100.0,
					Number = Rnd.Next(1, 100),
					Enabled = true,
					SatelliteType = satType,
					SatelliteTypeChar = stype
				});
			}

			if (multiplier > 0.8 && satellites.Count > 1)
			{
				// Removes the entry at index 1. This happens only when the list holds at least
				// two satellites.
				satellites.RemoveRange(1, 1);
			}
		}

		public AntennaHeightConfiguration GetInternalAntennaHeight()
		{
			return insAntennaHeight;
		}

		public AntennaHeightConfiguration GetAntennaHeight()
		{
			return antennaHeight;
		}

        /// <summary>
        /// Satellites returns the underlying list itself rather than a copy.
        /// </summary>
        public class SatelliteContainer : ISatelliteContainer
        {
            List<ISatellite> satelliteList = new List<ISatellite>();

            public void Add(ISatellite satellite)
            {
                satelliteList.Add(satellite);
            }

            public IEnumerable<ISatellite> Satellites
            {
                get { return satelliteList; }
            }
        }
    #endregion
}
}
