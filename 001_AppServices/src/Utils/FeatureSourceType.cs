/*
 * Marks a feature's source as bit values in a short, plus aliases that share those bits. Sources
 * combine by OR, so Measured | KeyIn gives 2 + 8 = 10.
 */
namespace App.Services.Utils {
    public enum FeatureSourceType : short {
        /// <summary>
        /// None is 1, not 0, so the default value 0 matches no member.
        /// </summary>
        None        = 1,
        Measured    = 2,
        Stakeouted  = 4,
        KeyIn       = 8,
        Calculated  = 16,
        Imported    = 32,
        DXF         = 64,
        /// <summary>
        /// 255 sets all eight low bits, so it covers every source from 1 through 128, Control
        /// included.
        /// </summary>
        All         = 255,
        ALL = All,
        AllFeature = All,
        AllItems = All,
        StakeOut = Stakeouted,
        Stakeout = Stakeouted,
        Staked = Stakeouted,
        MeasuredStakeout = Stakeouted,
        Dxf = DXF,
        Import = Imported,
        Input = KeyIn,
        Manual = KeyIn,
        Survey = Measured,
        Control = 128,
        // The app's names. A job's four data sets are named after PointObservation, MeasuredEntity,
        // PdFeature and ImageFeature and take the measured, staked, keyed-in and calculated points.
        PointObservation = Measured,
        MeasuredEntity = Stakeouted,
        PdFeature = KeyIn,
        ImageFeature = Calculated,
        GpsSurvey = Measured,
        SurveyGNSS = Measured,
        SurveyTotalStation = Measured,
        ManualTS = Measured,
        MeasuredAutomatic = Measured,
        /// <summary>
        /// The only alias that combines two sources: 2 | 4 gives 6.
        /// </summary>
        MeasuredAnywhere = Measured | Stakeouted,
        GpsStakeout = Stakeouted,
        GuidedGpsSurvey = Stakeouted,
        FSCOGO_MASK_STAKE_OUT = Stakeouted,
        Creator = KeyIn,
        Conventional = KeyIn,
        Design = KeyIn,
        MeasuredManual = KeyIn,
        Osm = KeyIn,
        Computed = Calculated,
        Transformed = Imported,
        Raw = Imported,
        AuxiliaryPoints = None
    }
}
