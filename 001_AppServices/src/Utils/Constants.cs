/*
 * String constants for delimiters, language and country codes, configuration keys and attribute
 * keys, plus two small mutable settings classes. ConfigTags builds its longer keys from its plain
 * tags during type initialization. Each head is a tag followed by ConfigSeparator, some with
 * ConfigReplace in between, and each pattern is a head followed by ConfigPattern. The attribute
 * classes hold fixed key strings, a few of which differ from their field names. Unit and
 * DecimalCount take their defaults from property initializers when an instance is created.
 */
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;

namespace App.Services.Utils
{
    /// <summary>
    /// These fields are static but not readonly, so any code can reassign them and every later
    /// reader sees the new value; the same holds for BatteryLevelStr, RoadPillarName and
    /// SolutionTypeStr below.
    /// </summary>
    public class Delimiter
    {
        public static string comma = ",";

        public static string blank = " ";

        public static string tab = "\t";

        public static string semicolon = ";";
    }

    /// <summary>
    /// Values are short lowercase codes except Auto, which holds the word auto. Because they are
    /// static readonly rather than const, they are fixed after type initialization and read at run
    /// time instead of being copied into callers.
    /// </summary>
    public class LanguageList
    {
        public static readonly string Auto = "auto";

        public static readonly string Chinese = "zh";

        public static readonly string English = "en";

        public static readonly string French = "fr";

        public static readonly string German = "de";

        public static readonly string Indonesia = "in";

        public static readonly string Italian = "it";

        public static readonly string Spanish = "es";

        public static readonly string Portuguese = "pt";

        public static readonly string Russian = "ru";

        public static readonly string Polish = "pl";

        public static readonly string Japanese = "ja";

        public static readonly string Turkish = "tr";

        public static readonly string Greek = "el";

        public static readonly string Serbian = "sr";

        public static readonly string Lithuanian = "lt";

        public static readonly string Danish = "da";
    }

    public class CountryList
    {
        public static readonly string Empty = string.Empty;

        public static readonly string Brazil = "br";
    }

    /// <summary>
    /// Static readonly fields initialize in the order written, so each composed field below must
    /// stay after every field it uses. If ConfigSeparator moved below JobConfigHead, it would still
    /// be null during that concatenation and JobConfigHead would come out as plain "atom_job".
    /// </summary>
    public static class ConfigTags
    {
        /// <summary>
        /// Every plain tag starts with atom_, and the heads and patterns further down are built
        /// from these values, so changing a tag here also changes each key derived from it.
        /// </summary>
        public static readonly string GnssInstrumentSerie =
            "atom_gnss_instrument_serie";

        public static readonly string OpticalInstrumentSerie =
            "atom_optical_instrument_serie";

        public static readonly string Job =
         "atom_job";

        public static readonly string Road =
            "atom_road";

        public static readonly string Alignment =
            "atom_alignment";

        public static readonly string CrossSection =
            "atom_cross_section";

        public static readonly string JobLastOpened =
         "atom_job_last_opened";

        public static readonly string Setting =
         "atom_setting";

        public static readonly string ReceiverRoverConfig =
         "atom_receiver_rover_config";

        public static readonly string ReceiverRoverConfigDefault =
         "atom_receiver_rover_config_default";

        public static readonly string ReceiverBaseConfig =
         "atom_receiver_base_config";

        public static readonly string ReceiverBaseConfigDefault =
         "atom_receiver_base_config_default";

        public static readonly string ReceiverDevice =
         "atom_receiver_device";

        public static readonly string ReceiverSelectedDevice =
         "atom_receiver_selected_device";

        public static readonly string PdopMask =
         "atom_pdop_mask";

        public static readonly string Antenna =
         "atom_antenna";

        public static readonly string VersionCheck =
         "atom_version_check";

        public static readonly string AgreementCheck =
         "atom_agreement_check";

        public static readonly string Language =
         "atom_language";

        public static readonly string VersionNoSaved =
         "atom_version_no_saved";

        public static readonly string CoordinateSystemEncryption =
         "atom_coordinate_system_encryption";

        public static readonly string StakeoutGuideType =
         "atom_stakeout_guide_type";

        public static readonly string Tryout =
         "atom_tryout";

        public static readonly string StaticSurveyReport =
         "atom_static_survey_report";

        public static readonly string StopAndGoSurveyReport =
         "atom_stop_and_go_survey_report";

        public static readonly string ImportCustomizeTemplate =
         "atom_import_customize_template";

        public static readonly string ExportCustomizeTemplate =
         "atom_exprot_customize_template";

        public static readonly string ImportCustomizeTemplateOptical =
         "atom_import_customize_template_optical";

        public static readonly string ExportCustomizeTemplateOptical =
         "atom_exprot_customize_template_optical";

        public static readonly string MapSettings =
         "atom_map_settings";

        public static readonly string InstrumentType =
         "atom_instrument_type";

        public static readonly string OpticalTarget =
         "atom_optical_target";

        public static readonly string MeasureRoundsSettings =
         "atom_measure_rounds_settings";

        public static readonly string Traverse =
         "atom_traverse";

        public static readonly string TraverseSettings =
         "atom_traverse_settings";

        public static readonly string OpticalSurveySettings =
         "atom_optical_survey_settings";

        public static readonly string StationSetup =
         "atom_station_setup";

        public static readonly string OpticalLicenseDate =
         "atom_optical_license_date";

        public static readonly string LicenseOnlineCheckDate =
         "atom_license_online_check_date";

        public static readonly string ReferenceStation =
            "atom_reference_station";

        public static readonly string ReceiverRecord =
            "atom_receiver_record";

        public static readonly string AntennaRecord =
            "atom_antenna_record";

        public static readonly string BaseAntennaRecord =
            "atom_base_antenna_record";

        public static readonly string TotalStationRecord =
            "atom_total_station_record";

        public static readonly string StationRecord =
            "atom_station_record";

        public static readonly string TargetRecord =
            "atom_target_record";

        public static readonly string PostProcessingDirectory =
                "atom_post_processing_directroy";

        public static readonly string CameraViewParameters =
            "atom_camera_view_parameters";

        public static readonly string PointCodes =
         "atom_point_codes";

        public static readonly string QuickCodes =
         "atom_quick_codes";

        /// <summary>
        /// Joins a tag, or a tag plus marker, to the end of each head below.
        /// </summary>
        public static readonly string ConfigSeparator = ":";

        /// <summary>
        /// Appended once to the end of a head to form each pattern field.
        /// </summary>
        public static readonly string ConfigPattern = "%";

        /// <summary>
        /// Placed between tag and separator in seven heads only: Traverse, Alignment,
        /// ReferenceStation, AntennaRecord, BaseAntennaRecord, StationRecord and TargetRecord; the
        /// other heads go straight from tag to separator.
        /// </summary>
        public static readonly string ConfigReplace = "XXX";

        /// <summary>
        /// Example: "atom_job" plus ":" gives "atom_job:", which contains no marker.
        /// </summary>
        public static readonly string JobConfigHead =
            Job + ConfigSeparator;

        public static readonly string RoadConfigHead =
            Road + ConfigSeparator;

        public static readonly string CrossSectionConfigHead =
            CrossSection + ConfigSeparator;

        public static readonly string SettingConfigHead =
            Setting + ConfigSeparator;

        public static readonly string ReceiverRoverConfigHead =
            ReceiverRoverConfig + ConfigSeparator;

        public static readonly string ReceiverBaseConfigHead =
            ReceiverBaseConfig + ConfigSeparator;

        public static readonly string ReceiverDeviceHead =
            ReceiverDevice + ConfigSeparator;

        /// <summary>
        /// With the marker this evaluates to "atom_traverseXXX:", so it does not begin with
        /// "atom_traverse:", and a string built from the plain tag and separator will not equal it.
        /// </summary>
        public static readonly string TraverseHead =
            Traverse + ConfigReplace + ConfigSeparator;

        public static readonly string StatonSetupHead =
            StationSetup + ConfigSeparator;

        /// <summary>
        /// Also marked, giving "atom_alignmentXXX:", while RoadConfigHead and
        /// CrossSectionConfigHead above carry no marker.
        /// </summary>
        public static readonly string AlignmentHead =
            Alignment + ConfigReplace + ConfigSeparator;

        public static readonly string PointCodesHead =
            PointCodes + ConfigSeparator;

        public static readonly string QuickCodesHead =
            QuickCodes + ConfigSeparator;

        /// <summary>
        /// The record heads split two ways: ReceiverRecord and TotalStationRecord omit the marker,
        /// while ReferenceStation, AntennaRecord, BaseAntennaRecord, StationRecord and TargetRecord
        /// include it.
        /// </summary>
        public static readonly string ReferenceStationConfigHead =
            ReferenceStation + ConfigReplace + ConfigSeparator;

        public static readonly string ReceiverRecordConfigHead =
            ReceiverRecord + ConfigSeparator;

        public static readonly string AntennaRecordConfigHead =
            AntennaRecord + ConfigReplace + ConfigSeparator;

        public static readonly string BaseAntennaRecordConfigHead =
            BaseAntennaRecord + ConfigReplace + ConfigSeparator;

        public static readonly string TotalStationRecordConfigHead =
            TotalStationRecord + ConfigSeparator;

        public static readonly string StationRecordConfigHead =
            StationRecord + ConfigReplace + ConfigSeparator;

        public static readonly string TargetRecordConfigHead =
            TargetRecord + ConfigReplace + ConfigSeparator;

        /// <summary>
        /// Fifteen of the nineteen heads get a pattern, each being the head with "%" appended, so
        /// JobPattern is "atom_job:%"; the Road, CrossSection, PointCodes and QuickCodes heads have
        /// none.
        /// </summary>
        public static readonly string JobPattern =
            JobConfigHead + ConfigPattern;

        public static readonly string SettingPattern =
            SettingConfigHead + ConfigPattern;

        public static readonly string ReceiverRoverPattern =
            ReceiverRoverConfigHead + ConfigPattern;

        public static readonly string ReceiverBasePattern =
           ReceiverBaseConfigHead + ConfigPattern;

        public static readonly string ReceiverDevicePattern =
            ReceiverDeviceHead + ConfigPattern;

        /// <summary>
        /// Carries both the marker and the pattern sign: "atom_traverseXXX:%".
        /// </summary>
        public static readonly string TraversePattern =
            TraverseHead + ConfigPattern;

        /// <summary>
        /// Built from StatonSetupHead, whose value is "atom_station_setup:", so this is
        /// "atom_station_setup:%".
        /// </summary>
        public static readonly string StationSetupPattern =
            StatonSetupHead + ConfigPattern;

        public static readonly string AlignmentPattern =
            AlignmentHead + ConfigPattern;

        public static readonly string ReferenceStationPattern =
            ReferenceStationConfigHead + ConfigPattern;

        public static readonly string ReceiverRecordPattern =
            ReceiverRecordConfigHead + ConfigPattern;

        public static readonly string AntennaRecordPattern =
            AntennaRecordConfigHead + ConfigPattern;

        public static readonly string BaseAntennaRecordPattern =
            BaseAntennaRecordConfigHead + ConfigPattern;

        public static readonly string TotalStationRecordPattern =
            TotalStationRecordConfigHead + ConfigPattern;

        public static readonly string StationRecordPattern =
            StationRecordConfigHead + ConfigPattern;

        /// <summary>
        /// Like every pattern, this depends on its head and ConfigPattern both being initialized
        /// above it; its value is "atom_target_recordXXX:%".
        /// </summary>
        public static readonly string TargetRecordPattern =
            TargetRecordConfigHead + ConfigPattern;
    }

    /// <summary>
    /// Most values equal their field names, but not all, so compare against the value when matching
    /// a string to one of these keys.
    /// </summary>
    public static class PointAttribute
    {
        // Measurement/Creation
        public static readonly string CreationType =
            "CreationType";

        public static readonly string Name =
            "Name";

        public static readonly string Code =
            "Code";

        public static readonly string AntennaHeight =
            "AntennaHeight";

        /// <summary>
        /// HPrecision and VPrecision hold "H_Precision" and "V_Precision", with an underscore that
        /// their field names lack.
        /// </summary>
        public static readonly string HPrecision =
         "H_Precision";

        public static readonly string VPrecision =
        "V_Precision";

        public static readonly string NumberOfSatellites =
        "NumberOfSatellites";

        public static readonly string PDOP =
        "PDOP";

        public static readonly string HDOP =
        "HDOP";

        public static readonly string VDOP =
        "VDOP";

        public static readonly string RMS =
        "RMS";

        /// <summary>
        /// Six keys, one per index pair xx, xy, xz, yy, yz and zz; there are no yx, zx or zy keys.
        /// </summary>
        public static readonly string VCVxx =
        "VCVxx";

        public static readonly string VCVxy =
        "VCVxy";

        public static readonly string VCVxz =
        "VCVxz";

        public static readonly string VCVyy =
        "VCVyy";

        public static readonly string VCVyz =
        "VCVyz";

        public static readonly string VCVzz =
        "VCVzz";

        public static readonly string UnitVariance =
        "UnitVariance";

        /// <summary>
        /// The field is SolutionType, but the key value is "Solution".
        /// </summary>
        public static readonly string SolutionType =
            "Solution";

        public static readonly string Azimuth =
            "Azimuth";

        /// <summary>
        /// These three values contain a dot, as in "ECEFDeltas.DeltaX", where the field names use
        /// an underscore.
        /// </summary>
        public static readonly string ECEFDeltas_DeltaX =
        "ECEFDeltas.DeltaX";

        public static readonly string ECEFDeltas_DeltaY =
        "ECEFDeltas.DeltaY";

        public static readonly string ECEFDeltas_DeltaZ =
        "ECEFDeltas.DeltaZ";

        public static readonly string ECEFX =
        "ECEFX";

        public static readonly string ECEFY =
        "ECEFY";

        public static readonly string ECEFZ =
        "ECEFZ";

        public static readonly string NumberOfPositionsUsed =
        "NumberOfPositionsUsed";

        public static readonly string OffsetNorth =
        "OffsetNorth";

        public static readonly string OffsetEast =
        "OffsetEast";

        public static readonly string OffsetUp =
        "OffsetUp";

        public static readonly string ReferenceFrame =
        "ReferenceFrame";

        public static readonly string ReferenceSystemEpoch =
        "ReferenceSystemEpoch";

        public static readonly string ReferenceSystemTectonicPlate =
        "ReferenceSystemTectonicPlate";

        public static readonly string RTXPositionType =
        "RTXPositionType";

        public static readonly string LatitudeRTX =
        "LatitudeRTX";

        public static readonly string LongitudeRTX =
        "LongitudeRTX";

        public static readonly string HeightRTX =
        "HeightRTX";

        // Automatic/Manual/Intersection/BestFire/Averge
        public static readonly string SourcePoint =
            "SourcePoint";

        // OffsetPoint
        public static readonly string OffsetAzimuth =
            "OffsetAzimuth";

        public static readonly string OffsetHD =
         "OffsetHD";

        public static readonly string OffsetVD =
         "OffsetVD";

        // OneMeasurement
        public static readonly string HA =
         "HA";

        public static readonly string VA =
         "VA";

        public static readonly string SD =
         "SD";

        public static readonly string Face =
         "Face";

        // TwoFaceMeasurement
        public static readonly string FirstHA =
        "FirstHA";

        public static readonly string FirstVA =
        "FirstVA";

        public static readonly string FirstSD =
        "FirstSD";

        public static readonly string FirstFace =
        "FirstFace";

        public static readonly string SecondHA =
        "SecondHA";

        public static readonly string SecondVA =
        "SecondVA";

        public static readonly string SecondSD =
        "SecondSD";

        public static readonly string SecondFace =
        "SecondFace";

        // OffsetMeasurement
        public static readonly string LeftRightOffset =
            "LeftRightOffset";

        public static readonly string InOutOffset =
            "InOutOffset";

        public static readonly string DownUpOffset =
            "DownUpOffset";

        public static readonly string InstrumentHeight =
         "InstrumentHeight";

        public static readonly string TargetHeight =
         "TargetHeight";

        public static readonly string ScaleFactor =
         "ScaleFactor";

        // Common
        public static readonly string StationName =
            "StationName";

        public static readonly string StationNorth =
            "StationNorth";

        public static readonly string StationEast =
            "StationEast";

        public static readonly string StationElevation =
            "StationElevation";

        /// <summary>
        /// Inside PointAttribute the simple name DateTime means this string field, so any code
        /// added to this class must write System.DateTime to reach the type.
        /// </summary>
        public static readonly string DateTime =
            "DateTime";

        public static readonly string DateTimeEnd =
            "DateTimeEnd";

        public static readonly string SuiteName =
         "SuiteName";

        public static readonly string ReferenceStationRecordName =
                    "ReferenceStationRecordName";

        public static readonly string ReceiverRecordName =
         "ReceiverRecordName";

        public static readonly string AntennaRecordName =
            "AntennaRecordName";

        public static readonly string BaseAntennaRecordName =
            "BaseAntennaRecordName";

        public static readonly string TotalStationRecordName =
            "TotalStationRecordName";

        public static readonly string StationRecordName =
            "StationRecordName";

        public static readonly string TargetRecordName =
            "TargetRecordName";

        public static readonly string Photo =
         "Photo";
    }

    /// <summary>
    /// Name, Code, StartPoint, Interval and StartStation also appear in ArcAttribute and
    /// TransitionAttribute, and Azimuth equals PointAttribute.Azimuth. Equal strings compare equal
    /// whichever class supplied them.
    /// </summary>
    public static class LineAttribute
    {
        public static readonly string Name =
            "Name";

        public static readonly string Code =
            "Code";

        public static readonly string StartPoint =
         "StartPoint";

        public static readonly string EndPoint =
         "EndPoint";

        public static readonly string Interval =
         "Interval";

        public static readonly string Length =
         "Length";

        // for stakeout
        public static readonly string Azimuth =
         "Azimuth";

        public static readonly string StartStation =
         "StartStation";
    }

    /// <summary>
    /// Adds CenterPoint, ArcPoint, ArcType, ArcDirection and ArcCenterLiesAtChord to the keys it
    /// shares with LineAttribute, and has no Azimuth key.
    /// </summary>
    public static class ArcAttribute
    {
        public static readonly string Name =
            "Name";

        public static readonly string Code =
            "Code";

        public static readonly string StartPoint =
         "StartPoint";

        public static readonly string EndPoint =
         "EndPoint";

        public static readonly string CenterPoint =
         "CenterPoint";

        public static readonly string ArcPoint =
         "ArcPoint";

        public static readonly string ArcType =
         "ArcType";

        public static readonly string ArcDirection =
         "ArcDirection";

        public static readonly string ArcCenterLiesAtChord =
         "ArcCenterLiesAtChord";

        public static readonly string Interval =
         "Interval";

        public static readonly string StartStation =
         "StartStation";

        public static readonly string Length =
         "Length";
    }

    /// <summary>
    /// The smallest key set: five keys, with no EndPoint or Length.
    /// </summary>
    public static class TransitionAttribute
    {
        public static readonly string Name =
            "Name";

        public static readonly string Code =
            "Code";

        public static readonly string StartPoint =
         "StartPoint";

        public static readonly string Interval =
         "Interval";

        public static readonly string StartStation =
         "StartStation";
    }

    /// <summary>
    /// Capitalized display words rather than codes; the field unknow holds "Unknown".
    /// </summary>
    public class BatteryLevelStr
    {
        public static string unknow = "Unknown";

        public static string ok = "OK";

        public static string low = "Low";

        public static string critical = "Critical";
    }

    public class RoadPillarName
    {
        public static string centralPillar = "CentralPillar";

        public static string leftPillar = "LeftPillar";

        public static string RightPillar = "RightPillar";
    }

    /// <summary>
    /// Values are short lowercase codes that mostly differ from the field names: differential is
    /// "dif", rtkFixed is "fix" and hdRtk is "hd". The field auto holds the same "auto" as
    /// LanguageList.Auto.
    /// </summary>
    public class SolutionTypeStr
    {
        public static string auto = "auto";

        public static string floatType = "float";

        public static string differential = "dif";

        public static string dgps = "dgps";

        public static string rtkFixed = "fix";

        public static string hdRtk = "hd";

        public static string internalGPS = "internalgps";

        public static string rtx = "rtx";

        public static string sbas = "sbas";
    }

    public class UtilsConstants
    {
        /// <summary>
        /// As a const, this char is copied into each calling assembly at compile time, so a change
        /// takes effect only after those callers are rebuilt.
        /// </summary>
        public const char decimalSeperator = '.';
    }

    /// <summary>
    /// Length, Area and Temperature have no initializer and start at their enum's zero value, while
    /// Angle and Pressure get explicit defaults on each new instance.
    /// </summary>
    public class Unit
    {
        public DistanceType Length { get; set; }

        public AreaType Area { get; set; }

        public AngleType Angle { get; set; } = AngleType.DegreesMinutesSeconds;

        public TemperatureType Temperature { get; set; }

        public PressureType Pressure { get; set; } = PressureType.Millibar;
    }

    /// <summary>
    /// Plain int counts with no range check, so zero or negative values are accepted. Each new
    /// instance starts from the defaults shown, and Angle is the only one above 4.
    /// </summary>
    public class DecimalCount
    {
        public int Distance { get; set; } = 4;

        public int Angle { get; set; } = 10;

        public int Area { get; set; } = 4;

        public int Temperature { get; set; } = 2;

        public int Pressure { get; set; } = 2;

        /// <summary>
        /// Decimals kept by a plain decimal field (DecimalEditText); no setting changes it.
        /// </summary>
        public int Range { get; set; } = 4;
    }
}
