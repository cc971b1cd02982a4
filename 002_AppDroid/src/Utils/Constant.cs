/*
 * Collects application-wide constants and shared static slots. These cover correction data format
 * names, radio protocol, sensitivity and power strings, and trial limits. They also cover receiver
 * model names, antenna names with numeric codes, and a map from antenna measurement text to string
 * resource ids. PlateauService, CurrentLanguage and AppBaseConst.HomeActivity hold process-wide
 * state, and this file gives the service slots and HomeActivity no values. Several string and int
 * fields are public static but neither const nor readonly, so any code can overwrite them for the
 * whole process.
 */
using App.Services.Poco;
using App.Services.Utils;
using System;

namespace App.Droid.Utils
{
    /// <summary>
    /// Each value is identical to its field name. The fields are readonly, so they cannot be
    /// reassigned after type initialization.
    /// </summary>
    public class CorrectionDataFormatString
    {
		public static readonly string RTCM21 = "RTCM21";
		public static readonly string RTCM22 = "RTCM22";
		public static readonly string RTCM23 = "RTCM23";
		public static readonly string RTCM30 = "RTCM30";
		public static readonly string RTCMVRS = "RTCMVRS";
		public static readonly string RTCMFKP = "RTCMFKP";
		public static readonly string CMR = "CMR";
		public static readonly string CMRPLUS = "CMRPLUS";
		public static readonly string CMRX = "CMRX";
		public static readonly string CMRVRS = "CMRVRS";
    }

    /// <summary>
    /// A single process-wide LanguagePoco created with its default constructor; replacing or
    /// mutating it changes what every reader sees.
    /// </summary>
    public class CurrentLanguage
    {
        //the current language
        public static LanguagePoco language = new LanguagePoco();
    }

    /// <summary>
    /// Static slots for the service interfaces shared across the app. Each one starts null, so a
    /// call through a slot before it is assigned throws NullReferenceException.
    /// </summary>
    public class PlateauService
    {
        public static Services.Interface.IJobService jobService;
        public static Services.Interface.ISystemSettingService systemSettingService;
        public static Services.Interface.ICoordSysService coordSysService;
        public static Services.Interface.IAtomSurveyService surveyService;
        public static Services.Interface.IStakeoutService stakeoutService;
        public static Services.Interface.IDataService dataService;
        public static Services.Interface.IPositioningService positionService;
        public static Services.Interface.IImportExportService importExportService;
        public static Services.Interface.ICalculationService calculateService;
        public static Services.Interface.IAtomCogoService cogoService;
        public static Services.Interface.IUnitService unitService;
        public static Services.Interface.IInstrumentService instrumentService;
        public static Services.Interface.IReceiverService receiverService;
        public static Services.Interface.ITotalStationService totalStationService;
        public static Services.Interface.IAntennaService antennaService;
        public static Services.Interface.ICommunicateService communicateService;
        public static Services.Interface.IUpdateService updateService;
        public static Services.Interface.IAgreementService agreementService;

        public static Services.Interface.IUtilService utilService;
        public static Services.Interface.IRoadService roadService;
        public static Services.Interface.ITargetService targetService;
        public static Services.Interface.IOpticalAlgorithmService opticalAlgorithService;
		public static Services.Interface.IDataEnvironmentService dataEnvironmentService;
	}

    /// <summary>
    /// Display texts of the radio air protocols. Unlike CorrectionDataFormatString, these fields
    /// are neither const nor readonly.
    /// </summary>
    public class XDLRadioAirProtocal
    {
		public static string TrimTalk_450s = "TrimTalk 450s";
		public static string TRIMMARK3 = "TRIMMARK3";
		public static string TRIMMARK2 = "TrimMarkII/IIE";
		public static string TT450S_HW = "TT450S(HW)";
		public static string Satel = "SATEL";
		public static string TransparentEOT = "Transparent EOT";
		public static string Transparent_FST = "Transparent FST";
    }

    /// <summary>
    /// Compact forms of the same seven protocols, listed in the same order as XDLRadioAirProtocal,
    /// without spaces or slashes. The sixth entry, Transparent, sits where the other class has
    /// Transparent EOT.
    /// </summary>
    public class XDLRadioAirProtocalStr
    {
		public static string TrimTalk450S = "TrimTalk450S";
		public static string TrimMark3 = "TrimMark3";
		public static string TrimMark2 = "TrimMark2";
		public static string TT450S_HW = "TT450S_HW";
		public static string Satel = "Satel";
		public static string Transparent = "Transparent";
		public static string TransparentFST = "TransparentFST";
    }

    /// <summary>
    /// Three level names plus Off, all as plain text.
    /// </summary>
    public class XDLRadioSensitivity
    {
		public static string Low="Low";
		public static string Medium = "Medium";
		public static string High = "High";
		public static string Off = "Off";
    }

    /// <summary>
    /// Only two power settings are defined, each written as text with its unit.
    /// </summary>
    public class XDLRadioPower
    {
		public static string power_500mW = "500mW";
		public static string power_2W = "2W";
    }

    /// <summary>
    /// Caps on the counts named by the fields: one job, 20 points per job, and one of each other
    /// element per job. The caps also allow one road, one cross section, one DXF and 20 stakeout
    /// stations. These are mutable static ints, so reassigning one changes the limit for every
    /// reader.
    /// </summary>
    public class TrialVersionLimitation
    {
		public static int JobNumber = 1;

        public static int PointNumberInJob = 20;
        public static int LineNumberInJob = 1;
        public static int ArcNumberInJob = 1;
        public static int TransitionNumberInJob = 1;
        public static int AlignmentNumberInJob = 1;
        public static int TraverseNumberInJob = 1;
        public static int RoadNumber = 1;
        public static int CrossSectionNumber = 1;
        public static int DxfNumber = 1;

        //stakeout
        public static int StationNumberStakeout = 20;
    }

    /// <summary>
    /// Receiver model identifiers; each value repeats its field name.
    /// </summary>
    public class AppBaseConst
    {
		public static readonly string SP60 = "SP60";
		public static readonly string SMAX = "SMAX";
		public static readonly string R4S = "R4S";
		public static readonly string SP80 = "SP80";
		public static readonly string MB2 = "MB2";
		public static readonly string SP20 = "SP20";
		public static readonly string TDC150 = "TDC150";
		public static readonly string SP90M = "SP90M";
		public static readonly string FAZA2 = "FAZA2";
		public static readonly string MPS865 = "MPS865";
		public static readonly string R2 = "R2";
		public static readonly string R8S = "R8S";
		public static readonly string SPS985 = "SPS985";

        /// <summary>
        /// A System.Type kept for later use; it is null until some code sets it.
        /// </summary>
        public static Type HomeActivity;

    }

    //Antenna model names
    public class AntennaModelConst
    {
        /// <summary>
        /// Antenna model display names. The class also holds MeasureToList, whose initializer maps
        /// measurement-method texts to string resource ids. Its keys must stay unique, or type
        /// initialization throws. Indexing it with an unknown text throws KeyNotFoundException, so
        /// TryGetValue suits input that may not match.
        /// </summary>
        public const string ASH111661 = "ASH 111661";
        public const string SPGARover = "SPGA Rover";
        public const string Zephyr3Rover = "Zephyr 3 Rover";
        public const string Zephyr3Base = "Zephyr 3 Base";
        public const string GA830 = "GA830";
        public const string GNSSChokeRing = "GNSS Choke Ring";
        public const string GNSSChokeRingv2 = "GNSS Choke Ring v2";
        public const string GNSSChokeRingv2SCISDome = "GNSS Choke Ring v2 w/SCIS Dome";
        public const string RNGA3R = "RNGA3R";

        /// <summary>
        /// One numeric code per name constant above, matched by prefix so that NAME_Code goes with
        /// NAME. The codes are all distinct and are not in name order.
        /// </summary>
        public const int ASH111661_Code = 387;
        public const int SPGARover_Code = 592;
        public const int Zephyr3Rover_Code = 512;
        public const int Zephyr3Base_Code = 570;
        public const int GA830_Code = 470;
        public const int GNSSChokeRing_Code = 209;
        public const int GNSSChokeRingv2_Code = 586;
        public const int GNSSChokeRingv2SCISDome_Code = 614;
        public const int RNGA3R_Code = 627;

        //antenna model measure name to resource id
        public static readonly System.Collections.Generic.Dictionary<string, int> MeasureToList = new System.Collections.Generic.Dictionary<string, int>
        {
            { "Bottom of antenna mount", Resource.String.Antenna_Bottom_of_Mount },
            { "Slant measure mark", Resource.String.Antenna_Slant_Measure_Mark },
            { "Bottom of UHF extension", Resource.String.Antenna_Bottom_of_UHF },
            { "Bottom of half pole adapter", Resource.String.Antenna_Bottom_of_Pole_Adapter },
            { "Bottom of antenna", Resource.String.Antenna_Bottom_of_Antenna },
            { "Top of notch", Resource.String.Antenna_Top_of_Notch },
            { "Center of bumper", Resource.String.Antenna_Center_of_Bumper },
            { "Lever of 0.150m extension", Resource.String.Antenna_Extension_Lever },
            { "Lever of R10 extension", Resource.String.Antenna_Extension_Lever_R10 },
            { "Bottom of V10", Resource.String.Antenna_Bottom_V10 },
            { "Lever of V10 extension", Resource.String.Antenna_V10_Extension },
            { "Bottom of magnetic mount", Resource.String.Antenna_Bottom_of_Magnetic_Mount },
            { "Bottom of pole mount", Resource.String.Antenna_Bottom_of_Pole_Mount },
            { "Aerial target", Resource.String.Antenna_Aerial_Target },
            { "Bottom of quick release", Resource.String.Antenna_Bottom_of_Quick_Release },
            { "Lever of SPS985 extension", Resource.String.Antenna_Extension_Lever_SPS985 },
            { "Lever of SPS985 extension, with QR", Resource.String.Antenna_Extension_Lever_SPS985_with_QR },
            { "Bottom of notch", Resource.String.Antenna_Bottom_Of_Notch },
            { "Bottom edge of choke ring", Resource.String.Antenna_Bottom_Of_ChokeRing },
        };

    }

}
