/*
 * Defines the total station's capability interfaces as named keys. Each public static readonly
 * field pairs one interface type, given as the generic argument of InterfaceType<T>, with a string
 * name. The static initializers create every field once, and all callers share them. The generic
 * argument holds the interface at compile time, while the string holds the name. All twenty-one
 * names here are distinct, so a new field should pick a name that none of them uses.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation
{
    public class InterfaceTypeTotalStation : Brimeto.Ssi.InterfaceType
    {
        /// <summary>
        /// Every field name matches its string name, from Measurement down to IdleData. Keep the
        /// two aligned when adding a key, so that the field and the name it registers can be read
        /// from each other.
        /// </summary>
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiMeasurement> Measurement = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiMeasurement>("Measurement");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiMeasurePoints> MeasurePoints = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiMeasurePoints>("MeasurePoints");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiSearchAndMeasure> SearchAndMeasure = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiSearchAndMeasure>("SearchAndMeasure");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiTracking> Tracking = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiTracking>("Tracking");
        /// <summary>
        /// Search and MultiTargetSearch come from the Search namespace rather than Observations.
        /// They are two separate keys with two different interfaces.
        /// </summary>
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Search.ISsiSearch> Search = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Search.ISsiSearch>("Search");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Search.ISsiMultiTargetSearch> MultiTargetSearch = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Search.ISsiMultiTargetSearch>("MultiTargetSearch");
        /// <summary>
        /// The key is named Target in the singular but is bound to the plural ISsiTargets
        /// interface.
        /// </summary>
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Targets.ISsiTargets> Target = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Targets.ISsiTargets>("Target");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiTrackLight> TrackLight = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiTrackLight>("TrackLight");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiReticle> Reticle = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiReticle>("Reticle");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiReferenceCircle> ReferenceCircle = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiReferenceCircle>("ReferenceCircle");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiHorizontalAngleAdjustment> HorizontalAngleAdjustment = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiHorizontalAngleAdjustment>("HorizontalAngleAdjustment");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiLaserPlummet> LaserPlummet = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiLaserPlummet>("LaserPlummet");
        /// <summary>
        /// The key name TargetAiming is bound to ISsiTargetAimingBeta. Changing the interface here
        /// changes the static type of this field, and any code that uses the field with the beta
        /// interface stops compiling.
        /// </summary>
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.TargetAiming.ISsiTargetAimingBeta> TargetAiming = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.TargetAiming.ISsiTargetAimingBeta>("TargetAiming");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiFace> Face = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiFace>("Face");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiIdleAngles> IdleAngles = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiIdleAngles>("IdleAngles");
        /// <summary>
        /// ServoFocus and ServoFocusAdvanced are two separate keys bound to two different
        /// interfaces. The focus event argument classes live in the ServoFocusAdvanced namespace.
        /// </summary>
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiServoFocus> ServoFocus = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiServoFocus>("ServoFocus");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiServoFocusAdvanced> ServoFocusAdvanced = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiServoFocusAdvanced>("ServoFocusAdvanced");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS.ISsiRadioConfigurationTS> RadioConfigurationTS = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS.ISsiRadioConfigurationTS>("RadioConfigurationTS");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.InternalMotionSensor.ISsiInternalMotionSensor> InternalMotionSensor = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.InternalMotionSensor.ISsiInternalMotionSensor>("InternalMotionSensor");
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiTargetIdScanning> TargetIdScanning = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.ISsiTargetIdScanning>("TargetIdScanning");
        /// <summary>
        /// IdleData is an Observations interface placed after the other keys. Its change events use
        /// IdleDataChangedEventArgs.
        /// </summary>
        public static readonly Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiIdleData> IdleData = new Brimeto.Ssi.InterfaceType<Brimeto.Ssi.Interfaces.TotalStation.Observations.ISsiIdleData>("IdleData");
        /// <summary>
        /// The constructor is protected, so only derived classes can create further keys through
        /// base(name). The shown code creates its keys through InterfaceType&lt;T&gt;, never
        /// through this class.
        /// </summary>
        protected InterfaceTypeTotalStation(string name) : base(name) { }
    }
}
