#pragma warning disable 1591

namespace App.Droid
{
	public partial class Resource
	{
		public partial class String
		{

			public const int AC_TITLE_MANAGE_DATA = 2131429060;

			public const int AC_TITLE_MANAGE_DEVICE = 2131429061;

			public const int ALERT_CurrentJobIsNull = 2131429062;

			public const int ActionBarTitlePointcode = 2131429063;

			public const int ActionBarTitleRxl = 2131429064;

			public const int Add = 2131429065;

			public const int AlertMessage_FileAlreadyExist = 2131429066;

			public const int AlertTitleInformation = 2131429067;

			public const int AlertTitleWelcome = 2131429068;

			public const int AlertTitle_ValidateInput = 2131429069;

			public const int Alert_msg_set_valid_coordinate_system_first = 2131429070;

			public const int Alignment_Element_Circle = 2131429071;

			public const int Alignment_Element_Clothoid = 2131429072;

			public const int Alignment_Element_Line = 2131429073;

			public const int Alignment_Global_Insert = 2131429074;

			public const int Alignment_Global_MoveDown = 2131429075;

			public const int Alignment_Global_MoveUp = 2131429076;

			public const int Alignment_Horizontal_Edit_Title = 2131429077;

			public const int Alignment_Horizontal_EndPoint = 2131429078;

			public const int Alignment_Horizontal_EndPointExist = 2131429079;

			public const int Alignment_Horizontal_LS1Length = 2131429080;

			public const int Alignment_Horizontal_LS2Length = 2131429081;

			public const int Alignment_Horizontal_MoveAction = 2131429082;

			public const int Alignment_Horizontal_PIPoint = 2131429083;

			public const int Alignment_Horizontal_Parameter = 2131429084;

			public const int Alignment_Horizontal_StartPoint = 2131429085;

			public const int Alignment_Horizontal_StartPointExist = 2131429086;

			public const int Alignment_Horizontal_StationCalc = 2131429087;

			public const int Alignment_Horizontal_Title = 2131429088;

			public const int Alignment_Horizontal_TypeFirst = 2131429089;

			public const int Angle_Decimal = 2131429090;

			public const int Angle_Gon = 2131429091;

			public const int Angle_SDMS = 2131429092;

			public const int Angle_ZHUFEN = 2131429093;

			public const int AntennaHeight = 2131429094;

			public const int Antenna_Aerial_Target = 2131429095;

			public const int Antenna_Bottom_Of_ChokeRing = 2131429096;

			public const int Antenna_Bottom_Of_Notch = 2131429097;

			public const int Antenna_Bottom_V10 = 2131429098;

			public const int Antenna_Bottom_of_Antenna = 2131429099;

			public const int Antenna_Bottom_of_Magnetic_Mount = 2131429100;

			public const int Antenna_Bottom_of_Mount = 2131429101;

			public const int Antenna_Bottom_of_Pole_Adapter = 2131429102;

			public const int Antenna_Bottom_of_Pole_Mount = 2131429103;

			public const int Antenna_Bottom_of_Quick_Release = 2131429104;

			public const int Antenna_Bottom_of_UHF = 2131429105;

			public const int Antenna_Center_of_Bumper = 2131429106;

			public const int Antenna_Extension_Lever = 2131429107;

			public const int Antenna_Extension_Lever_R10 = 2131429108;

			public const int Antenna_Extension_Lever_SPS985 = 2131429109;

			public const int Antenna_Extension_Lever_SPS985_with_QR = 2131429110;

			public const int Antenna_Slant_Measure_Mark = 2131429111;

			public const int Antenna_Top_of_Notch = 2131429112;

			public const int Antenna_V10_Extension = 2131429113;

			public const int ApplicationName = 2131427332;

			public const int Arc = 2131429114;

			public const int ArcCenter_Left = 2131429115;

			public const int ArcCenter_Right = 2131429116;

			public const int ArcZone_CCW = 2131429117;

			public const int ArcZone_CW = 2131429118;

			public const int ArcZone_Radius = 2131429119;

			public const int Are_You_Sure = 2131429120;

			public const int Are_you_sure_delete_road = 2131429121;

			public const int Are_you_sure_delete_transition = 2131429122;

			public const int Area_Foot = 2131429123;

			public const int Area_Meter = 2131429124;

			public const int Area_Meter_ = 2131429125;

			public const int Area_US_Acers = 2131429126;

			public const int Area_US_Hectares = 2131429127;

			public const int Ascending = 2131429128;

			public const int AtomSelect = 2131429129;

			public const int Atom_AddSuccess = 2131429130;

			public const int Atom_Alignment_Stakeout = 2131429131;

			public const int Atom_Confirm = 2131429132;

			public const int Atom_CoordSys_Method_Plane_Translation = 2131429133;

			public const int Atom_CoordSys_Setting_Scale = 2131429134;

			public const int Atom_Dimension = 2131429135;

			public const int Atom_Lay_Out_Pt = 2131429136;

			public const int Atom_Left_Positive_Right_Negative = 2131429137;

			public const int Atom_Left_Side = 2131429138;

			public const int Atom_Measure_Cancelled = 2131429139;

			public const int Atom_Measurement_Failed = 2131429140;

			public const int Atom_No_Cross_Section = 2131429141;

			public const int Atom_None = 2131429142;

			public const int Atom_Offset = 2131429143;

			public const int Atom_Out_Of_Range = 2131429144;

			public const int Atom_Parameter = 2131429145;

			public const int Atom_Please_Confirm_North_East_EleVation = 2131429146;

			public const int Atom_Please_Input_Offset = 2131429147;

			public const int Atom_Please_Input_Range_Error = 2131429148;

			public const int Atom_Please_Input_Station = 2131429149;

			public const int Atom_Replay = 2131429150;

			public const int Atom_Revit = 2131429151;

			public const int Atom_Right_Side = 2131429152;

			public const int Atom_Road_Stakeout = 2131429153;

			public const int Atom_Save_Failed = 2131429154;

			public const int Atom_Save_Point = 2131429155;

			public const int Atom_Updating_Target = 2131429156;

			public const int Atom_You_Have_Not_Activate_A_Job = 2131429157;

			public const int Auto = 2131429158;

			public const int BT_DELETE = 2131429159;

			public const int BT_MANAGE = 2131429160;

			public const int BaseNetwork = 2131429161;

			public const int Bluetooth_is_switched_off = 2131429162;

			public const int Button_ApplyNewLicense = 2131429163;

			public const int Button_Measure = 2131429164;

			public const int Button_SkipAndExit = 2131429165;

			public const int Button_Start = 2131429166;

			public const int CF_DATAALIGNMENTS = 2131429167;

			public const int CF_DATAARCS = 2131429168;

			public const int CF_DATALINES = 2131429169;

			public const int CF_DATAPOINTCODES = 2131429170;

			public const int CF_DATAPOINTS = 2131429171;

			public const int CF_DATATRANSITIONS = 2131429172;

			public const int CF_DATATRAVERSES = 2131429173;

			public const int COMMON_DELETE = 2131429174;

			public const int COMMON_EDIT = 2131429175;

			public const int COMMON_MORE = 2131429176;

			public const int COMMON_REFRESH = 2131429177;

			public const int CartesianGrid = 2131429178;

			public const int Celsius = 2131429179;

			public const int Choice_title = 2131429180;

			public const int Comm_Even = 2131429181;

			public const int Comm_Mark = 2131429182;

			public const int Comm_None = 2131429183;

			public const int Comm_Odd = 2131429184;

			public const int Comm_One = 2131429185;

			public const int Comm_OneAndaHalf = 2131429186;

			public const int Comm_Space = 2131429187;

			public const int Comm_Two = 2131429188;

			public const int CommonTip_SaveFail = 2131429189;

			public const int CommonTip_SaveSuccessful = 2131429190;

			public const int CommonTip_SoftUnavailable = 2131429191;

			public const int ConfigNameAlreadyExist = 2131429192;

			public const int ConfigNameIsRequired = 2131429193;

			public const int ConfigSaveFailed = 2131429194;

			public const int ConfigSaveSuccess = 2131429195;

			public const int ConfigUpdateFailed = 2131429196;

			public const int ConfigUpdateSuccess = 2131429197;

			public const int ContentLabel_MeasurementInProgress = 2131429198;

			public const int ContentLabel_StakeoutTolerance = 2131429199;

			public const int Coordinate_Global = 2131429200;

			public const int Coordinate_Grid = 2131429201;

			public const int Coordinate_Local = 2131429202;

			public const int DIAGRAM_VIEW = 2131429203;

			public const int DISABLE_FAIL = 2131429204;

			public const int DISABLE_SUCCESS = 2131429205;

			public const int DataChange = 2131429206;

			public const int DataFunctionPoints = 2131429207;

			public const int DataOrder_Ascending = 2131429208;

			public const int DataOrder_Descending = 2131429209;

			public const int DataPointActivity_Search_Title = 2131429210;

			public const int DataPointActivity_Search_Wrong = 2131429211;

			public const int DataPointsActivityActionBarTitle = 2131429212;

			public const int DataRoadsActivityActionBarTitle = 2131429213;

			public const int DataTransitionsActivityActionBarTitle = 2131429214;

			public const int Datum_Broadcast_RTCM = 2131429215;

			public const int Datum_Grid_Factor_one = 2131429216;

			public const int Datum_None_Projection_None = 2131429217;

			public const int Decimal = 2131429218;

			public const int DegreesDecimal = 2131429219;

			public const int DegreesMinutesSeconds = 2131429220;

			public const int Delete = 2131429221;

			public const int Descending = 2131429222;

			public const int Descriptor_Traverse_Data = 2131429223;

			public const int DoYouWantToStartBroadcastRTCM = 2131429224;

			public const int DownloadGeoCancelSureTo = 2131429225;

			public const int DownloadGeoComplete = 2131429226;

			public const int DownloadGeoFail = 2131429227;

			public const int DownloadGeoSureTo = 2131429228;

			public const int DownloadGeoTitle = 2131429229;

			public const int ECef = 2131429230;

			public const int ENABLE_FAIL = 2131429231;

			public const int ENABLE_SUCCESS = 2131429232;

			public const int East = 2131429233;

			public const int Edit = 2131429234;

			public const int EditRightSlope = 2131429235;

			public const int EditRightWidth = 2131429236;

			public const int EditSlope = 2131429237;

			public const int EditWidth = 2131429238;

			public const int Elevation = 2131429239;

			public const int Ellipsoid_CGCS2000 = 2131429240;

			public const int Ellipsoid_Grs80 = 2131429241;

			public const int Ellipsoid_Krassovsky38 = 2131429242;

			public const int Ellipsoid_NSSA1975 = 2131429243;

			public const int Ellipsoid_WGS72 = 2131429244;

			public const int Ellipsoid_WGS84 = 2131429245;

			public const int EmptyFileName = 2131429246;

			public const int EmptyInput_Errror_tip = 2131429247;

			public const int EmptyRoadItem = 2131429248;

			public const int EnterInclinedPlaneVaPara = 2131429249;

			public const int ErrorMessage_VerifyOffset = 2131429250;

			public const int ErrorTitle = 2131429251;

			public const int ExceedingTrialDXF = 2131429252;

			public const int ExceedingTrialJob = 2131429253;

			public const int ExceedingTrialJobFeature = 2131429254;

			public const int ExceedingTrialRoad = 2131429255;

			public const int ExceedingTrialStakeout = 2131429256;

			public const int ExportFailure = 2131429257;

			public const int ExportRoadFailure = 2131429258;

			public const int Exported = 2131429259;

			public const int ExportedRoad = 2131429260;

			public const int FTemplate_ManageConfig = 2131429261;

			public const int FaceAdditionalObservations = 2131429262;

			public const int Fahrenheit = 2131429263;

			public const int Favor_Serie_5600_name = 2131429264;

			public const int Favor_Serie_Brimeto5700_name = 2131429265;

			public const int Favor_Serie_Brimeto5800_name = 2131429266;

			public const int Favor_Serie_NetRS_name = 2131429267;

			public const int Favor_Serie_R10_name = 2131429268;

			public const int Favor_Serie_R7_name = 2131429269;

			public const int Favor_Serie_R8_name = 2131429270;

			public const int Favor_Serie_S3_name = 2131429271;

			public const int Favor_Serie_TDL450_name = 2131429272;

			public const int FeatureArc = 2131429273;

			public const int FeatureTransition = 2131429274;

			public const int FeetInternational = 2131429275;

			public const int FeetUS = 2131429276;

			public const int FileNameVaild = 2131429277;

			public const int Filename = 2131429278;

			public const int FormatFt = 2131429279;

			public const int FormatFtUS = 2131429280;

			public const int FormatHec = 2131429281;

			public const int FormatM = 2131429282;

			public const int FormatMu = 2131429283;

			public const int FormatSf = 2131429284;

			public const int FormatSm = 2131429285;

			public const int FormatSy = 2131429286;

			public const int GNNSGeoids400_margin_coordinatsystem = 2131429287;

			public const int GNNSGeoids400_margin_customizedcoordinatsystem = 2131429288;

			public const int GNNSGeoids400_margin_title_coordinatesystem = 2131429289;

			public const int GNNSGeoids400_message_pleasewait = 2131429290;

			public const int GNSSGeoids400_message_deletefailed = 2131429291;

			public const int GNSSGeoids400_message_pleaseselectdatums = 2131429292;

			public const int GNSS_menu_delete = 2131429293;

			public const int GNSS_menu_edit = 2131429294;

			public const int GNSS_menu_view = 2131429295;

			public const int GNSS_message_cannot_delete_coordinate_system = 2131429296;

			public const int GNSS_plateau_popup_choose = 2131429297;

			public const int GeoSelectFile_AddGeoFileComplete = 2131429298;

			public const int GeoSelectFile_AddGeoFileFailed = 2131429299;

			public const int Global_Delete = 2131429300;

			public const int Global_Edit = 2131429301;

			public const int Global_PointName = 2131429302;

			public const int Global_ProcessingCopy = 2131429303;

			public const int Global_Radius = 2131429304;

			public const int Global_ValueNotEqual = 2131429305;

			public const int Globals_Information = 2131429306;

			public const int Gon = 2131429307;

			public const int GridSpiral_Grid = 2131429308;

			public const int GridSpiral_Spiral = 2131429309;

			public const int HasExist_tip = 2131429310;

			public const int Hectare = 2131429311;

			public const int Hello = 2131427331;

			public const int HorHP = 2131429312;

			public const int IPVaild = 2131429313;

			public const int ImportExportColumnCode = 2131429314;

			public const int ImportExportColumnComponentNotExist = 2131429315;

			public const int ImportExportColumnDateTime = 2131429316;

			public const int ImportExportColumnEast = 2131429317;

			public const int ImportExportColumnElevation = 2131429318;

			public const int ImportExportColumnGnssHPrecision = 2131429319;

			public const int ImportExportColumnGnssPDOP = 2131429320;

			public const int ImportExportColumnGnssPhoto = 2131429321;

			public const int ImportExportColumnGnssSolution = 2131429322;

			public const int ImportExportColumnGnssVPrecision = 2131429323;

			public const int ImportExportColumnHeight = 2131429324;

			public const int ImportExportColumnLatitude = 2131429325;

			public const int ImportExportColumnLongitude = 2131429326;

			public const int ImportExportColumnName = 2131429327;

			public const int ImportExportColumnNameNotExist = 2131429328;

			public const int ImportExportColumnNorth = 2131429329;

			public const int ImportExportColumnOpticalHA = 2131429330;

			public const int ImportExportColumnOpticalInstrumentHeight = 2131429331;

			public const int ImportExportColumnOpticalPrismHeight = 2131429332;

			public const int ImportExportColumnOpticalSD = 2131429333;

			public const int ImportExportColumnOpticalScaleFactor = 2131429334;

			public const int ImportExportColumnOpticalVA = 2131429335;

			public const int ImportExportCustomizationBlank = 2131429336;

			public const int ImportExportCustomizationComma = 2131429337;

			public const int ImportExportCustomizationExport = 2131429338;

			public const int ImportExportCustomizationImport = 2131429339;

			public const int ImportExportCustomizationSemicolon = 2131429340;

			public const int ImportExportCustomizationTab = 2131429341;

			public const int InchesOfHg = 2131429342;

			public const int InclinedPlaneVa = 2131429343;

			public const int Info_check_receiver = 2131429344;

			public const int Information = 2131429345;

			public const int Initialized = 2131427548;

			public const int InitializingBroadcastRTCM = 2131429346;

			public const int InputExceed_Length = 2131429347;

			public const int Instrument_PropertyTitle = 2131429348;

			public const int Job_Name_Input = 2131429349;

			public const int LIST_VIEW = 2131429350;

			public const int LanguageNative_Auto = 2131429351;

			public const int Laptop_does_not_support_Bluetooth = 2131429352;

			public const int Laptop_is_not_bonded_to_instrument = 2131429353;

			public const int Latitude = 2131429354;

			public const int Length_Foot = 2131429355;

			public const int Length_FootDecimal = 2131429356;

			public const int Length_Meter = 2131429357;

			public const int Lic_Status_FailedToSaveLicese = 2131429358;

			public const int Lic_Status_InválidOrderNumber = 2131429359;

			public const int Lic_Status_NetCheckFailed = 2131429360;

			public const int Lic_Status_NoBody = 2131429361;

			public const int Lic_Status_PopnAlreadyUsed = 2131429362;

			public const int Lic_Status_PopnNotFound = 2131429363;

			public const int Lic_Status_TrailAlreadyUsed = 2131429364;

			public const int Lic_Status_UnkonwError = 2131429365;

			public const int Lic_Status_WrongWithNetChecking = 2131429366;

			public const int License_Expire = 2131429367;

			public const int LineString = 2131429368;

			public const int LinesExceedingTrialJob = 2131429369;

			public const int Link_BT_Broadcast = 2131429370;

			public const int Link_BT_Control = 2131429371;

			public const int Link_External = 2131429372;

			public const int Link_Internal = 2131429373;

			public const int Link_Modem = 2131429374;

			public const int Link_NTRIP = 2131429375;

			public const int Link_Net = 2131429376;

			public const int Link_SSL = 2131429377;

			public const int Link_Serial = 2131429378;

			public const int Link_USB = 2131429379;

			public const int ListTitle_Backward = 2131429380;

			public const int ListTitle_Down = 2131429381;

			public const int ListTitle_Forward = 2131429382;

			public const int ListTitle_Left = 2131429383;

			public const int ListTitle_Right = 2131429384;

			public const int ListTitle_Up = 2131429385;

			public const int Loading = 2131429386;

			public const int Longitude = 2131429387;

			public const int MSG_CANNOT_DELETE_CONNECTED_DEVICE = 2131429388;

			public const int MSG_FAIL_TO_DELETE = 2131429389;

			public const int MainGPSNotMeasure = 2131429390;

			public const int Main_Popup_Format_Error = 2131429391;

			public const int Map_Settings = 2131429392;

			public const int MeasMethod_Field = 2131429393;

			public const int MeasMethod_Normal = 2131429394;

			public const int MeasZone_BirdEye = 2131429395;

			public const int MeasZone_Both = 2131429396;

			public const int MeasZone_Direct = 2131429397;

			public const int MeasZone_Left = 2131429398;

			public const int MeasZone_Prod = 2131429399;

			public const int MeasZone_ProdLong = 2131429400;

			public const int MeasZone_Radial = 2131429401;

			public const int MeasZone_Right = 2131429402;

			public const int MeasZone_Single = 2131429403;

			public const int MeasZone_Station = 2131429404;

			public const int Measurement_Type_ClosedTr = 2131429405;

			public const int Measurement_Type_OpenTr = 2131429406;

			public const int Measurement_Type_Traverse = 2131429407;

			public const int MessageComment_InstrumentConnect_disconnectMessage = 2131429408;

			public const int Message_CantSaveStaked = 2131429409;

			public const int Message_InvalidStakeoutPoint = 2131429410;

			public const int Message_Loading = 2131429411;

			public const int Message_NoJob = 2131429412;

			public const int Message_NotGetCorrectPoint = 2131429413;

			public const int Message_OperationCancelled = 2131429414;

			public const int Message_SOLUTION = 2131429415;

			public const int Meter = 2131429416;

			public const int Millibars = 2131429417;

			public const int MillimeterHg = 2131429418;

			public const int Mils = 2131429419;

			public const int Miscellaneous = 2131429420;

			public const int Modem_Empty = 2131429421;

			public const int MoveDown = 2131429422;

			public const int MoveUp = 2131429423;

			public const int Msg_Cmd_Download = 2131429424;

			public const int Msg_Commands = 2131429425;

			public const int Msg_DeleteAllReceiverFilesFailed = 2131429426;

			public const int Msg_DeleteAllReceiverFilesSuccess = 2131429427;

			public const int Msg_DeleteReceiverFileFailed = 2131429428;

			public const int Msg_DeleteReceiverFileSuccess = 2131429429;

			public const int Msg_Deleting = 2131429430;

			public const int Msg_DownloadReceiverFileFailure = 2131429431;

			public const int Msg_DownloadReceiverFileSucceeded = 2131429432;

			public const int Msg_Downloading = 2131429433;

			public const int Msg_NetworkEmpty = 2131429434;

			public const int Msg_Reading = 2131429435;

			public const int Msg_ReceiverDownload = 2131429436;

			public const int NameNotRange_tip = 2131429437;

			public const int NetworkTypeAndIPPort = 2131429438;

			public const int New = 2131429439;

			public const int NoReferenceStation = 2131429440;

			public const int NoRtkNetworkRtxSelected = 2131429441;

			public const int North = 2131429442;

			public const int NotRange_tip = 2131429443;

			public const int OpenSiteDatum = 2131429444;

			public const int Operation = 2131429445;

			public const int PLOT_VIEW = 2131429446;

			public const int PROGRESSING = 2131429447;

			public const int Pile_GridCoordinates = 2131429448;

			public const int Pile_GridHeight = 2131429449;

			public const int Pile_LocalCoordinates = 2131429450;

			public const int Pile_LocalHeight = 2131429451;

			public const int PointCode = 2131429452;

			public const int PointName = 2131429453;

			public const int PointType_Calculated = 2131429454;

			public const int PointType_Control = 2131429455;

			public const int PointType_Design = 2131429456;

			public const int PointType_Short_Measured = 2131429457;

			public const int PointType_Transformed = 2131429458;

			public const int Points = 2131429459;

			public const int PointsExceedingTrialJob = 2131429460;

			public const int PopupTips_Cancel = 2131429461;

			public const int Pressure_BAR = 2131429462;

			public const int Pressure_HPA = 2131429463;

			public const int Pressure_InHg = 2131429464;

			public const int Pressure_MMHG = 2131429465;

			public const int ProgressDialogGetData = 2131429466;

			public const int ProgressWait = 2131429467;

			public const int QuestionDeletePoint = 2131429468;

			public const int RXLStatus_GeoidAddedMissingUsernameOrPassword = 2131429469;

			public const int RXLStatus_GnssPairAddedMissingLpropsAddonId = 2131429470;

			public const int RXLStatus_GnssPairAddedMissingRtkRefStationId = 2131429471;

			public const int RXLStatus_GnssPairCreatedAlreadyExist = 2131429472;

			public const int RXLStatus_HeightTypeAlreadyExist = 2131429473;

			public const int RXLStatus_HeightTypeCreated = 2131429474;

			public const int RXLStatus_LineNamingProfileAlreadyExist = 2131429475;

			public const int RXLStatus_LineNamingProfileCreated = 2131429476;

			public const int RXLStatus_OpticalCreated = 2131429477;

			public const int RXLStatus_OpticalCreatedAlreadyExist = 2131429478;

			public const int RXLStatus_ParseFailed = 2131429479;

			public const int RXLStatus_Success = 2131429480;

			public const int ReceiverStatusTracked = 2131429481;

			public const int ReceiverStatusUsed = 2131429482;

			public const int Receiver_Base = 2131429483;

			public const int Receiver_Connection = 2131429484;

			public const int Receiver_Rover = 2131429485;

			public const int Receiver_Status = 2131429486;

			public const int RecievingRTCM = 2131429487;

			public const int ReferencePoint = 2131429488;

			public const int ReofHeight = 2131429489;

			public const int Report_RTXWarning = 2131429490;

			public const int RoadDefineTransverseMethodTwo = 2131429491;

			public const int Rtk_Connection_Failed = 2131429492;

			public const int Rtk_Connection_Stop = 2131429493;

			public const int Rtk_Connection_Stop_Failed = 2131429494;

			public const int Rtk_Connection_Success = 2131429495;

			public const int Rtx_Connection_Failed = 2131429496;

			public const int Rtx_Connection_Stop = 2131429497;

			public const int Rtx_Connection_Stop_Failed = 2131429498;

			public const int Rtx_Connection_Success = 2131429499;

			public const int SATELLITE_INVALID_MIN_ELEVATION_ERROR = 2131429500;

			public const int SATELLITE_SET_MIN_ELEVATION_FAIL_MESSAGE = 2131429501;

			public const int SATELLITE_SET_MIN_ELEVATION_SUCCESS_MESSAGE = 2131429502;

			public const int SATELLITE_TITLE = 2131429503;

			public const int SET_SATELLITE_FAIL = 2131429504;

			public const int SET_SATELLITE_SUCCESS = 2131429505;

			public const int SURVEYING_CONTINUOUS = 2131429506;

			public const int SURVEYING_CONTINUOUS_EXIT_HINT = 2131429507;

			public const int SURVEYING_CTRLPOINT = 2131429508;

			public const int SURVEYING_OFFSET = 2131429509;

			public const int SURVEYING_SURVEY = 2131429510;

			public const int SaveAs = 2131429511;

			public const int SaveAsPoint = 2131429512;

			public const int SaveFailed = 2131429513;

			public const int Second = 2131429514;

			public const int Setting = 2131429515;

			public const int SettingLeftWidth = 2131429516;

			public const int Setting_Failure_Read = 2131429517;

			public const int Setting_Failure_Update = 2131429518;

			public const int Setting_Failure_Update_DataNotExist = 2131429519;

			public const int Setting_Failure_Update_Information = 2131429520;

			public const int Setting_Failure_Update_NotExist = 2131429521;

			public const int ShapefileAlignment = 2131429522;

			public const int ShapefileCrossSection = 2131429523;

			public const int Solution_Auto = 2131429524;

			public const int Solution_DGPS = 2131429525;

			public const int Solution_Differential = 2131429526;

			public const int Solution_Fixed = 2131429527;

			public const int Solution_Float = 2131429528;

			public const int Solution_HDRtk = 2131429529;

			public const int Solution_Int = 2131429530;

			public const int Solution_RTX = 2131429531;

			public const int Solution_SBAS = 2131429532;

			public const int SquareFeet = 2131429533;

			public const int SquareFeetUS = 2131429534;

			public const int SquareMeter = 2131429535;

			public const int Stakeout = 2131429536;

			public const int StakeoutIncorrectPosition = 2131429537;

			public const int StakeoutPointPDOP = 2131429538;

			public const int StakeoutThePointCl = 2131429539;

			public const int StartPoint = 2131429540;

			public const int SubtypeBackshightPoint = 2131429541;

			public const int SubtypeBothPoint = 2131429542;

			public const int SubtypeCalibrateHz = 2131429543;

			public const int SubtypeInstrumentPoint = 2131429544;

			public const int SubtypeOrientation = 2131429545;

			public const int SystemSettingFilterFilter = 2131429546;

			public const int SystemSetting_NotExist = 2131429547;

			public const int TT_TITLE_NEW_DEVICE = 2131429548;

			public const int TXT_DEVICE = 2131429549;

			public const int Temperature_Celsius = 2131429550;

			public const int Temperature_Fahrenheit = 2131429551;

			public const int TeriaSat_Connection_Failed = 2131429552;

			public const int TeriaSat_Connection_Stop = 2131429553;

			public const int TeriaSat_Connection_Stop_Failed = 2131429554;

			public const int TeriaSat_Connection_Success = 2131429555;

			public const int TerraSta_data_is_required = 2131429556;

			public const int TextDisconnected = 2131429557;

			public const int TheValueMustBeGreater = 2131429558;

			public const int Title_StakeoutPoint = 2131429559;

			public const int Tolerance = 2131429560;

			public const int TotalStation_Off = 2131429561;

			public const int TotalStation_On = 2131429562;

			public const int TotalStation_Range = 2131429563;

			public const int TotalStation_TargetsSettingTitle = 2131429564;

			public const int Transition = 2131429565;

			public const int Traverse = 2131429566;

			public const int Traverse_Deleting = 2131429567;

			public const int Traverse_Miss_EndPointWithForsight = 2131429568;

			public const int Traverse_Miss_StartPointWithBacksight = 2131429569;

			public const int Traverse_New_Failure = 2131429570;

			public const int Traverse_New_Successfully = 2131429571;

			public const int UNUSE = 2131429572;

			public const int USED = 2131429573;

			public const int Unit = 2131429574;

			public const int UnitFoot = 2131429575;

			public const int UnitSecond = 2131429576;

			public const int UnitShortMeter = 2131429577;

			public const int UnitShortMilliMeter = 2131429578;

			public const int UpdateData = 2131429579;

			public const int UpdateFailed = 2131429580;

			public const int ValidateError_EmptyFillIn = 2131429581;

			public const int ValidateError_PleaseCheckNetworkState = 2131429582;

			public const int VerVP = 2131429583;

			public const int WGS84DegMinSec = 2131429584;

			public const int Zone = 2131429585;

			public const int Zone_Azimuth = 2131429586;

			public const int Zone_Back = 2131429587;

			public const int Zone_Clock = 2131429588;

			public const int Zone_CounterClock = 2131429589;

			public const int Zone_CurveCircle = 2131429590;

			public const int Zone_Definetermsoflocal = 2131429591;

			public const int Zone_Forward = 2131429592;

			public const int Zone_GridCoordinates = 2131429593;

			public const int Zone_Horizontal = 2131429594;

			public const int Zone_Left = 2131429595;

			public const int Zone_Parabola = 2131429596;

			public const int Zone_Products = 2131429597;

			public const int Zone_Right = 2131429598;

			public const int _footInt = 2131429599;

			public const int _footUSSurvey = 2131429600;

			public const int _meter = 2131429601;

			public const int ab_east = 2131428165;

			public const int ab_elevation = 2131428168;

			public const int ab_height = 2131428171;

			public const int ab_horizontal_precision = 2131428812;

			public const int ab_latitude = 2131428170;

			public const int ab_longitude = 2131428169;

			public const int ab_north = 2131428164;

			public const int ab_solution_type = 2131428814;

			public const int ab_south = 2131428166;

			public const int ab_vertical_precision = 2131428813;

			public const int ab_west = 2131428167;

			public const int abandon = 2131427851;

			public const int about = 2131428232;

			public const int act_traverse_item_settings = 2131429602;

			public const int action_accept = 2131428122;

			public const int action_classify = 2131428128;

			public const int action_edit = 2131428123;

			public const int action_file = 2131428130;

			public const int action_filter = 2131428126;

			public const int action_map = 2131428127;

			public const int action_new = 2131428124;

			public const int action_preview = 2131428125;

			public const int action_setting = 2131428129;

			public const int action_title_station_setup = 2131429603;

			public const int actionbar_RTX = 2131429604;

			public const int activation_date = 2131428075;

			public const int active = 2131428023;

			public const int active_already = 2131428025;

			public const int active_failed = 2131428026;

			public const int active_get_code = 2131428044;

			public const int active_task_needed = 2131429605;

			public const int activity_import = 2131429606;

			public const int actvt_id_license_file_check = 2131429607;

			public const int add = 2131428267;

			public const int add_failed = 2131427524;

			public const int add_point_failed = 2131427392;

			public const int add_point_success = 2131427393;

			public const int add_round = 2131428700;

			public const int add_success = 2131428100;

			public const int adjust = 2131429608;

			public const int adjust_failure = 2131429609;

			public const int adjust_orientation = 2131428080;

			public const int adjust_orientation_after_changing_distance_unit = 2131428093;

			public const int adjust_orientation_failed = 2131428091;

			public const int adjusted_orientation = 2131428079;

			public const int adjusted_orientation_success = 2131428088;

			public const int adjusting_orientation = 2131428090;

			public const int aerial_target = 2131429018;

			public const int agree_terms = 2131428095;

			public const int agreement = 2131427999;

			public const int air_link_speed = 2131427595;

			public const int albers_conic_equal_area = 2131428373;

			public const int alert_cannot_get_radio_channel = 2131429610;

			public const int alert_delete = 2131429611;

			public const int alert_device_not_support = 2131429612;

			public const int alert_disconnect_first_to_search = 2131429613;

			public const int alert_input_name = 2131429614;

			public const int alert_invalid_input = 2131429615;

			public const int alert_invalid_name = 2131429616;

			public const int alert_noResults = 2131429617;

			public const int alert_noSolution = 2131429618;

			public const int alert_oneResultsSelection = 2131429619;

			public const int alert_point_name = 2131429620;

			public const int alert_save_point_fail = 2131429621;

			public const int alert_search_frequency = 2131429622;

			public const int alert_set_configuration = 2131429623;

			public const int alignment = 2131428866;

			public const int alignment_exit_info = 2131428869;

			public const int alignment_h_name = 2131429624;

			public const int alignment_list = 2131428874;

			public const int alignment_vertical_intersection_point = 2131428858;

			public const int alignments = 2131428867;

			public const int all = 2131428479;

			public const int all_permission_request = 2131429625;

			public const int already_a_quick_code = 2131429052;

			public const int already_exists = 2131428533;

			public const int americas_address = 2131427988;

			public const int americas_division = 2131427985;

			public const int americas_phone = 2131427991;

			public const int angle = 2131428246;

			public const int angle_closure_error = 2131428738;

			public const int angle_from_rectified_to_skew_grid = 2131428406;

			public const int angle_offset = 2131428644;

			public const int angle_offset_between_rounds = 2131428669;

			public const int angle_offset_between_rounds_tolerance = 2131428673;

			public const int angle_unit = 2131429050;

			public const int angles = 2131428777;

			public const int angles_and_distance = 2131428778;

			public const int antenna = 2131428278;

			public const int antenna_ab = 2131428287;

			public const int antenna_and_datum_shift_recreation = 2131429626;

			public const int antenna_height = 2131428281;

			public const int antenna_height_below_marks = 2131429627;

			public const int antenna_height_error = 2131427561;

			public const int antenna_model = 2131428953;

			public const int antenna_model_empty = 2131428959;

			public const int antenna_set_failed = 2131427499;

			public const int antenna_set_success = 2131427498;

			public const int antenna_title = 2131429628;

			public const int antenna_type = 2131428279;

			public const int antenna_type_empty = 2131427500;

			public const int antenna_warning1 = 2131429629;

			public const int antenna_warning2 = 2131429630;

			public const int antennatype_item_undefined = 2131429631;

			public const int apn = 2131427587;

			public const int app_common_detail_popup_delete = 2131429632;

			public const int app_common_select = 2131429633;

			public const int app_common_warning = 2131429634;

			public const int app_menu_data_traverse_detail = 2131429635;

			public const int app_menu_data_traverses = 2131429636;

			public const int app_menu_traverse = 2131429637;

			public const int app_name = 2131427330;

			public const int app_quit_info = 2131428105;

			public const int app_quit_title = 2131428104;

			public const int app_warning = 2131429638;

			public const int application = 2131428334;

			public const int apply = 2131428448;

			public const int apply_camera_calibration_failed = 2131429008;

			public const int apply_camera_calibration_success = 2131429007;

			public const int apply_single_point_site_calibration_failed = 2131427396;

			public const int apply_single_point_site_calibration_success = 2131427395;

			public const int apply_site_calibration_failed = 2131429639;

			public const int apply_site_calibration_success = 2131429640;

			public const int arc = 2131428176;

			public const int arc_list = 2131428834;

			public const int arc_point = 2131428817;

			public const int arc_three_points = 2131428821;

			public const int arc_two_points_and_center_point = 2131428819;

			public const int arc_two_points_and_radius = 2131428820;

			public const int arcs = 2131428815;

			public const int are_you_sure_adjust = 2131429641;

			public const int area = 2131428416;

			public const int area_2d = 2131428195;

			public const int area_3d = 2131428196;

			public const int area_feet = 2131429642;

			public const int area_hectare = 2131429643;

			public const int area_meter = 2131429644;

			public const int area_mu = 2131429645;

			public const int area_perimeter_2d = 2131428199;

			public const int area_perimeter_3d = 2131428200;

			public const int area_size = 2131428245;

			public const int area_yards = 2131429646;

			public const int asia_pacific_address = 2131427990;

			public const int asia_pacific_division = 2131427987;

			public const int asia_pacific_phone = 2131427993;

			public const int atLeast2IntersectionErrorDetected = 2131429647;

			public const int at_eastings_northings = 2131429648;

			public const int atom_Please_Write_Value = 2131429649;

			public const int atom_alignment_element = 2131429650;

			public const int atom_alignment_element_type_arc = 2131429651;

			public const int atom_alignment_element_type_line = 2131429652;

			public const int atom_alignment_element_type_spiral = 2131429653;

			public const int atom_alignment_spiralEndRadius = 2131429654;

			public const int atom_alignment_spiralStartRadius = 2131429655;

			public const int atom_alignment_startRadius = 2131429656;

			public const int atom_check_start_value = 2131429657;

			public const int atom_input_parse_error = 2131429658;

			public const int atom_latitudelongigutde = 2131429659;

			public const int atom_lengthMustBeGreaterThanZero = 2131429660;

			public const int atom_mdefine_point = 2131429661;

			public const int atom_mfailed_to_save = 2131429662;

			public const int atom_move_up_down_error = 2131429663;

			public const int atom_mplease_enter_a_name_manually = 2131429664;

			public const int atom_mpoint_fill_in_full = 2131429665;

			public const int atom_new_alignment_start_settings = 2131429666;

			public const int atom_northeast = 2131429667;

			public const int atom_point_defined = 2131429668;

			public const int atom_prismConstant = 2131429669;

			public const int atom_road_element_info = 2131429670;

			public const int atom_save = 2131429671;

			public const int atom_setTargetSuccess = 2131429672;

			public const int atom_setWaypointFailed = 2131429673;

			public const int atom_title_coordinate_system_change = 2131429674;

			public const int atom_title_create_job_failed = 2131429675;

			public const int atom_title_create_job_failed_2 = 2131429676;

			public const int atom_title_create_job_modify = 2131429677;

			public const int atom_title_create_job_no_coordinate_datum = 2131429678;

			public const int atom_title_create_system = 2131429679;

			public const int atom_title_creating_transformer = 2131429680;

			public const int atom_title_error_broadcast_rtcm = 2131429681;

			public const int atom_title_failed_create_coordinate_system = 2131429682;

			public const int atom_title_failed_no_datum = 2131429683;

			public const int atom_title_geofile_lost_can_not_ba_used = 2131429684;

			public const int atom_title_grid_north = 2131429685;

			public const int atom_title_grid_south = 2131429686;

			public const int atom_title_job = 2131429687;

			public const int atom_title_north_azimuth = 2131429688;

			public const int atom_title_null_job_name = 2131429689;

			public const int atom_title_select_datum = 2131429690;

			public const int atom_title_south_azimuth = 2131429691;

			public const int atom_waitForTargetCompare = 2131429692;

			public const int atom_xyz = 2131429693;

			public const int att_export_TXODOT_dat = 2131429694;

			public const int att_export_TXODOT_txt = 2131429695;

			public const int auth_failed = 2131428031;

			public const int auth_reject = 2131428030;

			public const int auto_cad_dxf = 2131427815;

			public const int auto_language = 2131427997;

			public const int auto_scroll = 2131428494;

			public const int autonomous = 2131428436;

			public const int available_device = 2131428237;

			public const int average = 2131428701;

			public const int azimuth = 2131428204;

			public const int azimuth_of_initial_line = 2131428405;

			public const int azimuth_origin = 2131428409;

			public const int azimuth_to_target_point = 2131427411;

			public const int azimuth_type = 2131428546;

			public const int azimuthal_equidistant_3 = 2131429696;

			public const int back_to_home = 2131428849;

			public const int background_map = 2131428082;

			public const int background_map_management = 2131428083;

			public const int backsight = 2131428606;

			public const int backsight_azimuth = 2131428773;

			public const int backsight_height = 2131428621;

			public const int backsight_included = 2131428683;

			public const int backsight_not_measured = 2131428626;

			public const int backsight_of_start_point = 2131428723;

			public const int backsight_title = 2131429697;

			public const int backward = 2131428505;

			public const int backward_forward_offset = 2131428649;

			public const int backward_offset_to_target = 2131427477;

			public const int baseList_warning1 = 2131429698;

			public const int base_ = 2131428255;

			public const int base_config_delete_failed = 2131428786;

			public const int base_index = 2131428256;

			public const int base_index_error = 2131427557;

			public const int base_index_out_of_range_cmr_cmrplus_rtcm23 = 2131427562;

			public const int base_info = 2131427570;

			public const int base_line = 2131427569;

			public const int base_line_length = 2131429057;

			public const int base_mode = 2131427566;

			public const int base_site = 2131428257;

			public const int base_site_coordinate_not_match_current_position = 2131428788;

			public const int battery = 2131428283;

			public const int battery_ab = 2131428285;

			public const int baudrate_115200 = 2131427623;

			public const int baudrate_1200 = 2131427616;

			public const int baudrate_150 = 2131427613;

			public const int baudrate_19200 = 2131427620;

			public const int baudrate_230400 = 2131427624;

			public const int baudrate_2400 = 2131427617;

			public const int baudrate_300 = 2131427614;

			public const int baudrate_38400 = 2131427621;

			public const int baudrate_4800 = 2131427618;

			public const int baudrate_57600 = 2131427622;

			public const int baudrate_600 = 2131427615;

			public const int baudrate_75 = 2131427612;

			public const int baudrate_9600 = 2131427619;

			public const int beidou = 2131428179;

			public const int beijing_1954 = 2131428348;

			public const int better = 2131429699;

			public const int bits_4 = 2131427625;

			public const int bits_5 = 2131427626;

			public const int bits_6 = 2131427627;

			public const int bits_7 = 2131427628;

			public const int bits_8 = 2131427629;

			public const int blank = 2131427843;

			public const int blm = 2131428365;

			public const int bluetooth = 2131428239;

			public const int bluetooth_modem = 2131428306;

			public const int body_arc = 2131429700;

			public const int body_line = 2131429701;

			public const int body_measuring = 2131429702;

			public const int body_offset_direction = 2131429703;

			public const int body_offset_to_back = 2131429704;

			public const int body_offset_to_down = 2131429705;

			public const int body_offset_to_end = 2131429706;

			public const int body_offset_to_front = 2131429707;

			public const int body_offset_to_in = 2131429708;

			public const int body_offset_to_left = 2131429709;

			public const int body_offset_to_out = 2131429710;

			public const int body_offset_to_right = 2131429711;

			public const int body_offset_to_start = 2131429712;

			public const int body_offset_to_up = 2131429713;

			public const int body_stake_line_offset_value = 2131429714;

			public const int body_stake_offset_to_left = 2131429715;

			public const int body_stake_offset_to_right = 2131429716;

			public const int body_stake_to_left = 2131429717;

			public const int body_stake_to_right = 2131429718;

			public const int body_stake_transition = 2131429719;

			public const int born_holm = 2131429720;

			public const int bottom_edge_of_choke_ring = 2131429023;

			public const int bottom_of_antenna = 2131428951;

			public const int bottom_of_antenna_mount = 2131428429;

			public const int bottom_of_half_pole_adapter = 2131428950;

			public const int bottom_of_magnetic_mount = 2131429016;

			public const int bottom_of_mono_pole_adapter = 2131429013;

			public const int bottom_of_notch = 2131429022;

			public const int bottom_of_pole_mount = 2131429017;

			public const int bottom_of_quick_release = 2131429019;

			public const int bottom_of_uhf_extension = 2131428931;

			public const int bottom_of_v10 = 2131428972;

			public const int broadcast_format = 2131428260;

			public const int broadcast_rtcm = 2131428917;

			public const int broadcast_rtcm_datum_update_failed = 2131428924;

			public const int broadcast_rtcm_datum_update_success = 2131428923;

			public const int broadcast_rtcm_datum_updated = 2131428922;

			public const int btn_add = 2131429721;

			public const int btn_alignment = 2131429722;

			public const int btn_delete = 2131429723;

			public const int btn_edit = 2131429724;

			public const int btn_finish_and_save = 2131429725;

			public const int btn_ok = 2131429726;

			public const int btn_save = 2131429727;

			public const int btn_save_and_view_map = 2131429728;

			public const int btn_save_fail = 2131429729;

			public const int btn_save_success = 2131429730;

			public const int btn_view_point_listed = 2131429731;

			public const int buttonTextDelete = 2131429732;

			public const int buttonTextEdit = 2131429733;

			public const int buttonTextSave = 2131429734;

			public const int calc = 2131428230;

			public const int calc_3_7_param = 2131427363;

			public const int calc_centerline_error = 2131427898;

			public const int calc_constant = 2131427365;

			public const int calc_constant_failed = 2131427375;

			public const int calc_datum_failed = 2131427373;

			public const int calc_failed = 2131427372;

			public const int calc_inclined_plane = 2131427366;

			public const int calc_inclined_plane_failed = 2131427376;

			public const int calc_left_right_point_name_same = 2131427382;

			public const int calc_left_right_point_value_same = 2131427383;

			public const int calc_new_coordinate_system_create_apply = 2131427380;

			public const int calc_original_point = 2131427399;

			public const int calc_plane_trans = 2131427364;

			public const int calc_plane_trans_constant = 2131427367;

			public const int calc_plane_trans_failed = 2131427374;

			public const int calc_plane_trans_inclined_plane = 2131427368;

			public const int calc_point = 2131427379;

			public const int calc_point_number_less_than_one = 2131427370;

			public const int calc_point_number_less_than_two = 2131427371;

			public const int calc_result = 2131427359;

			public const int calc_result_apply_failed = 2131427378;

			public const int calc_result_apply_success = 2131427377;

			public const int calc_single_point = 2131427369;

			public const int calc_start_station = 2131428875;

			public const int calc_station_from_1_point = 2131427917;

			public const int calc_station_from_2_point = 2131427918;

			public const int calc_station_point_failed_by_resection = 2131428637;

			public const int calc_sub_type = 2131427358;

			public const int calc_target_point = 2131427400;

			public const int calc_type = 2131427357;

			public const int calculate = 2131428465;

			public const int calculate_station_point_coordinate_success_by_resection = 2131428638;

			public const int calculating = 2131428775;

			public const int calibrateOffline = 2131429735;

			public const int calibration = 2131429006;

			public const int calibration_values_do_not_exist = 2131429736;

			public const int camera = 2131428960;

			public const int cancel = 2131428528;

			public const int cancel_current_round = 2131428698;

			public const int cancel_measure_successful = 2131429737;

			public const int cancel_measuring_success = 2131428762;

			public const int cancel_rtx_quick_start_failed = 2131427551;

			public const int cancel_rtx_quick_start_success = 2131427550;

			public const int cancel_single_point_site_calibration_failed = 2131427398;

			public const int cancel_single_point_site_calibration_success = 2131427397;

			public const int canceling = 2131428323;

			public const int cannotBeCreatedWithoutAlignmentHorizontal = 2131429738;

			public const int cannot_delete_average_result = 2131428706;

			public const int cassini_soldner = 2131428378;

			public const int category = 2131428443;

			public const int celsius_name = 2131428593;

			public const int center_at_chord = 2131428824;

			public const int center_of_bumper = 2131428969;

			public const int center_point = 2131428818;

			public const int centerline = 2131427935;

			public const int centerline_has_been_measured = 2131428887;

			public const int centimeter = 2131428521;

			public const int cgcs_2000 = 2131428351;

			public const int change_face = 2131428764;

			public const int change_face_to_measure = 2131428765;

			public const int change_language_fail = 2131429739;

			public const int charging = 2131427482;

			public const int check = 2131428335;

			public const int checkStationOutRange = 2131429740;

			public const int check_failed_line = 2131427847;

			public const int check_new_version = 2131427970;

			public const int check_new_version_failed = 2131427971;

			public const int check_new_version_failed_no_permission = 2131427972;

			public const int check_road = 2131427923;

			public const int checking = 2131428316;

			public const int chinese = 2131428004;

			public const int chop_confirm_delete_point = 2131429741;

			public const int circle = 2131428175;

			public const int circle_radius = 2131427914;

			public const int cleaned_up_diagnostic_files = 2131428002;

			public const int cleanup_diagnostic_files = 2131429056;

			public const int clear_receiver_memory = 2131427454;

			public const int clear_receiver_memory_failed = 2131427456;

			public const int clear_receiver_memory_successfully = 2131427455;

			public const int clearing = 2131428321;

			public const int click_import_button = 2131429742;

			public const int clockwise = 2131428822;

			public const int close = 2131428460;

			public const int closed_traverse = 2131428735;

			public const int closed_traverse_station_number_at_least_four = 2131428757;

			public const int clothoid = 2131428851;

			public const int cm = 2131428359;

			public const int cogo = 2131428231;

			public const int cogo_calc_area_perimeter = 2131427872;

			public const int cogo_calc_azimuth = 2131427868;

			public const int cogo_calc_distance_azimuth = 2131427869;

			public const int cogo_calc_distance_azimuth_by_point_to_line = 2131427871;

			public const int cogo_calc_distance_azimuth_by_point_to_point = 2131427870;

			public const int cogo_calc_point_by_distance_azimuth = 2131427866;

			public const int cogo_calc_point_by_distance_distance = 2131428804;

			public const int cogo_calc_point_by_distance_turned_angle = 2131427867;

			public const int cogo_calculate_area_perimeter_title = 2131429743;

			public const int cogo_calculate_distance_azimuth_title = 2131429744;

			public const int cogo_get_offset_survey_title = 2131429745;

			public const int cogo_move_down = 2131429746;

			public const int cogo_move_down_by = 2131429747;

			public const int cogo_move_down_n_rows = 2131427878;

			public const int cogo_move_down_one_row = 2131427877;

			public const int cogo_move_not_allowed = 2131429748;

			public const int cogo_move_up = 2131429749;

			public const int cogo_move_up_by = 2131429750;

			public const int cogo_move_up_n_rows = 2131427876;

			public const int cogo_move_up_one_row = 2131427875;

			public const int collect_msg_geometry_empty = 2131429751;

			public const int com_brimeto_empower_modulemanager_app_name = 2131427333;

			public const int comma = 2131427842;

			public const int comment_warning_title = 2131429752;

			public const int common_csv = 2131429753;

			public const int common_export_coordinate_system = 2131429754;

			public const int common_export_cross_sections = 2131429755;

			public const int common_feet = 2131429756;

			public const int common_file_name = 2131429757;

			public const int common_international_foot = 2131429758;

			public const int common_meter = 2131429759;

			public const int common_metres = 2131429760;

			public const int common_msg_title_tip = 2131429761;

			public const int common_recovery_txt = 2131429762;

			public const int common_survey_foot = 2131429763;

			public const int common_us_feet = 2131429764;

			public const int config = 2131428270;

			public const int config_cors_null = 2131427512;

			public const int config_network_single_base_null = 2131427513;

			public const int config_rtk = 2131427519;

			public const int config_rtk_bluetooth_null = 2131427511;

			public const int config_rtk_network_null = 2131427510;

			public const int config_rtk_or_rtx = 2131427520;

			public const int config_rtk_radio_null = 2131427509;

			public const int config_rtk_radio_or_cors_or_network_single_base = 2131427516;

			public const int config_rtk_radio_or_network_single_base = 2131427515;

			public const int config_rtk_radio_or_rtk_network = 2131427517;

			public const int config_rtk_radio_or_rtk_network_or_rtx = 2131427518;

			public const int config_rtx_null = 2131427514;

			public const int config_teriasat_null = 2131429040;

			public const int configure_antenna = 2131428958;

			public const int confirm = 2131429765;

			public const int confirm_action_delete = 2131429766;

			public const int confirm_action_edit = 2131429767;

			public const int confirm_add_round = 2131428708;

			public const int confirm_cancel_download_geodetic_file = 2131427705;

			public const int confirm_cancel_rtx_quick_start = 2131427549;

			public const int confirm_data_points_body = 2131429768;

			public const int confirm_data_points_title = 2131429769;

			public const int confirm_delete_round = 2131428707;

			public const int confirm_delete_snap_to_points = 2131428916;

			public const int confirm_download_geodetic_file = 2131427704;

			public const int confirm_exit_continuous_survey = 2131428811;

			public const int confirm_exit_message = 2131429770;

			public const int confirm_import = 2131427852;

			public const int confirm_last_station = 2131428761;

			public const int confirm_not_complete_close = 2131429771;

			public const int confirm_select_option = 2131429772;

			public const int confirm_stop_continuous_survey = 2131428810;

			public const int confirm_stop_stop_and_go_survey = 2131427453;

			public const int confirm_title = 2131429773;

			public const int connect = 2131428213;

			public const int connect_failed = 2131428221;

			public const int connect_failed_check_leveling = 2131428576;

			public const int connect_failed_other_app_running = 2131429012;

			public const int connect_instrument_first = 2131428763;

			public const int connect_receiver_first = 2131427435;

			public const int connect_success = 2131428220;

			public const int connect_to_network = 2131428797;

			public const int connect_type = 2131428219;

			public const int connected = 2131428217;

			public const int connecting = 2131428313;

			public const int connecting_traverse = 2131428736;

			public const int connecting_traverse_station_number_at_least_three = 2131428756;

			public const int connection = 2131428224;

			public const int constant = 2131427686;

			public const int constant_no_residual_rms = 2131427390;

			public const int constant_parameter_incomplete = 2131427684;

			public const int contact_us = 2131427981;

			public const int continue_ = 2131428477;

			public const int control_point = 2131429774;

			public const int controller_internet = 2131428303;

			public const int controller_modem = 2131428305;

			public const int coord_datum = 2131429775;

			public const int coord_horiz_adjust = 2131429776;

			public const int coord_projection = 2131429777;

			public const int coord_sys_coor_name = 2131429778;

			public const int coord_system = 2131429779;

			public const int coord_vert_adjust = 2131429780;

			public const int coordinate = 2131428512;

			public const int coordinateType_BLH = 2131429781;

			public const int coordinateType_NEH = 2131429782;

			public const int coordinateType_XYZ = 2131429783;

			public const int coordinate_distance_error = 2131428634;

			public const int coordinate_from = 2131427858;

			public const int coordinate_not_in_selected_tectonic_plate = 2131427553;

			public const int coordinate_system = 2131428341;

			public const int coordinate_system_create_failed = 2131427692;

			public const int coordinate_system_create_success = 2131427693;

			public const int coordinate_system_delete_failed = 2131427695;

			public const int coordinate_system_name = 2131427700;

			public const int coordinate_system_not_support_rtx_transformation = 2131427419;

			public const int coordinate_system_transform_failed = 2131427696;

			public const int coordinate_system_update_failed = 2131427694;

			public const int coordinate_system_used_by_job_can_not_delete = 2131427701;

			public const int coordinate_system_used_by_job_modify = 2131427702;

			public const int coordinate_systems = 2131428342;

			public const int coordinates = 2131428513;

			public const int copyright0 = 2131427975;

			public const int copyright1 = 2131427976;

			public const int correction = 2131428455;

			public const int correction_age = 2131428161;

			public const int corrections = 2131428612;

			public const int corrections_title = 2131429784;

			public const int cors = 2131427507;

			public const int counterclockwise = 2131428823;

			public const int covered_distance = 2131428809;

			public const int create = 2131428261;

			public const int create_alignment_failed = 2131428872;

			public const int create_alignment_success = 2131428870;

			public const int create_layer_failed = 2131427955;

			public const int create_license_file_failed = 2131428069;

			public const int create_new_grid_calc_warning = 2131429785;

			public const int create_no_datum_no_projection_coordinate_system_failed = 2131427355;

			public const int create_road_model_error = 2131427897;

			public const int create_time = 2131428514;

			public const int create_traverse_failed = 2131428726;

			public const int create_traverse_success = 2131428725;

			public const int cross_section = 2131428882;

			public const int cross_section_alignment = 2131427885;

			public const int cross_section_coordinates = 2131429786;

			public const int cross_section_default_name = 2131428885;

			public const int cross_section_list = 2131428886;

			public const int cross_section_management = 2131428884;

			public const int cross_section_offset = 2131427934;

			public const int cross_section_offset_elevation = 2131429787;

			public const int cross_section_pointname_pointcode_nee_template = 2131428893;

			public const int cross_section_pointname_pointcode_offset_elevation_template = 2131428894;

			public const int cross_section_settings = 2131427924;

			public const int cross_section_survey = 2131428883;

			public const int cross_section_survey_management = 2131428927;

			public const int crs_name = 2131427770;

			public const int csv = 2131427756;

			public const int csv_uppercase = 2131427763;

			public const int cubic_parabola = 2131428850;

			public const int current_station = 2131427946;

			public const int current_value = 2131428332;

			public const int curvature = 2131428615;

			public const int curve_radius = 2131427890;

			public const int custom_coordinate_system = 2131427698;

			public const int custom_offset = 2131427938;

			public const int customize = 2131428957;

			public const int customize_template = 2131427855;

			public const int customized_geodetic_file_lost = 2131427706;

			public const int danish = 2131428018;

			public const int dat = 2131427757;

			public const int dat_uppercase = 2131427764;

			public const int data = 2131428268;

			public const int dataArcDelete = 2131429789;

			public const int dataCrossSectionDelete = 2131429790;

			public const int dataCrossSectionsTableTitle = 2131429791;

			public const int dataLineDelete = 2131429792;

			public const int dataLinesTableTitle = 2131429793;

			public const int dataPointCodeAllClear = 2131429794;

			public const int dataPointCodeDelete = 2131429795;

			public const int dataPointCodeExceedMaximum = 2131429796;

			public const int dataPointCodeExist = 2131429797;

			public const int dataPointCodesTitle = 2131429798;

			public const int dataRepeat = 2131429799;

			public const int dataTableTitle = 2131429800;

			public const int data_alignments = 2131429801;

			public const int data_order = 2131428782;

			public const int data_receiving = 2131427563;

			public const int data_traverses_traverse_delete = 2131429802;

			public const int date_time = 2131428803;

			public const int datum = 2131427648;

			public const int datum_3_parameter_incomplete = 2131427664;

			public const int datum_7_parameter_incomplete = 2131427665;

			public const int datum_ab = 2131427650;

			public const int datum_grid = 2131427662;

			public const int datum_gridError = 2131429803;

			public const int datum_grid_parameter_incomplete = 2131427663;

			public const int datum_heightFileName = 2131427661;

			public const int datum_latFileName = 2131427659;

			public const int datum_lonFileName = 2131427660;

			public const int datum_name = 2131429035;

			public const int datum_rotation_x = 2131427655;

			public const int datum_rotation_y = 2131427656;

			public const int datum_rotation_z = 2131427657;

			public const int datum_scale = 2131427658;

			public const int datum_template = 2131427649;

			public const int datum_transformations = 2131429804;

			public const int datum_translation_x = 2131427652;

			public const int datum_translation_y = 2131427653;

			public const int datum_translation_z = 2131427654;

			public const int datum_type = 2131427651;

			public const int db_failed_get_active_job = 2131429805;

			public const int debug_mode_switch_off = 2131427980;

			public const int debug_mode_switch_on = 2131427979;

			public const int @decimal = 2131428247;

			public const int default_export_directory = 2131428945;

			public const int default_template = 2131427854;

			public const int define = 2131428471;

			public const int define_alignment = 2131428868;

			public const int define_arc = 2131428825;

			public const int define_arc_center_error = 2131429806;

			public const int define_arc_failed = 2131428826;

			public const int define_arc_interval_error = 2131429807;

			public const int define_arc_interval_label = 2131429808;

			public const int define_arc_radius_label = 2131429809;

			public const int define_arc_success = 2131428827;

			public const int define_arc_title = 2131429810;

			public const int define_elements = 2131427919;

			public const int define_horizontal_alignment_first = 2131428864;

			public const int define_intersection_points = 2131427920;

			public const int define_line = 2131427714;

			public const int define_line_error = 2131427725;

			public const int define_line_error_interval = 2131427726;

			public const int define_line_failed = 2131427730;

			public const int define_line_interval_error = 2131429811;

			public const int define_line_name_label = 2131429812;

			public const int define_line_samest_point = 2131429813;

			public const int define_line_success = 2131427729;

			public const int define_line_title = 2131429814;

			public const int define_lines_arctype_center_label = 2131429815;

			public const int define_lines_arctype_chord_label = 2131429816;

			public const int define_lines_arctype_straight_label = 2131429817;

			public const int define_lines_centeratchord_left_label = 2131429818;

			public const int define_lines_centeratchord_right_label = 2131429819;

			public const int define_lines_direction_anticlockwise_label = 2131429820;

			public const int define_lines_direction_clockwise_label = 2131429821;

			public const int define_lines_transitiontype_clothoid_label = 2131429822;

			public const int define_lines_transitiontype_custom_label = 2131429823;

			public const int define_lines_type_arc_label = 2131429824;

			public const int define_lines_type_transition_label = 2131429825;

			public const int define_point = 2131427736;

			public const int define_point_failed = 2131427732;

			public const int define_point_list = 2131427728;

			public const int define_point_success = 2131427731;

			public const int define_transition = 2131428828;

			public const int define_transition_end_radius = 2131429826;

			public const int define_transition_failed = 2131428829;

			public const int define_transition_interval_error = 2131429827;

			public const int define_transition_length = 2131429828;

			public const int define_transition_query_error = 2131429829;

			public const int define_transition_start_azimuth = 2131429830;

			public const int define_transition_start_radius = 2131429831;

			public const int define_transition_success = 2131428830;

			public const int define_transition_title = 2131429832;

			public const int define_type = 2131427727;

			public const int define_validation_greater_than = 2131429833;

			public const int degree_name = 2131428299;

			public const int delele_all_files_success = 2131427462;

			public const int delele_file_success = 2131427460;

			public const int delete = 2131428262;

			public const int delete_active_job_msg = 2131429834;

			public const int delete_alignment_confirm = 2131428880;

			public const int delete_all = 2131428263;

			public const int delete_all_files_failed = 2131427463;

			public const int delete_all_or_not = 2131428266;

			public const int delete_all_points_in_job = 2131428265;

			public const int delete_arc_confirm = 2131428878;

			public const int delete_attention = 2131429835;

			public const int delete_background_map_failed = 2131428085;

			public const int delete_background_map_success = 2131428084;

			public const int delete_confirm = 2131429836;

			public const int delete_cross_section_confirm = 2131428888;

			public const int delete_data_fail = 2131429837;

			public const int delete_device_failed = 2131427522;

			public const int delete_file_failed = 2131427461;

			public const int delete_job_delete_survey_data = 2131427350;

			public const int delete_job_fail = 2131429838;

			public const int delete_job_msg = 2131429839;

			public const int delete_line_confirm = 2131428877;

			public const int delete_or_not = 2131428264;

			public const int delete_point_code_confirm = 2131427413;

			public const int delete_point_confirm = 2131428876;

			public const int delete_road_confirm = 2131428881;

			public const int delete_round = 2131428699;

			public const int delete_transition_confirm = 2131428879;

			public const int delete_traverse_confirm = 2131428749;

			public const int delete_traverse_point_confirm = 2131428750;

			public const int deleting = 2131428315;

			public const int delimiter = 2131427846;

			public const int delta_east = 2131428633;

			public const int delta_north = 2131428632;

			public const int denmark = 2131428388;

			public const int design_elevation = 2131427718;

			public const int details = 2131429840;

			public const int device = 2131428233;

			public const int device_antenna_undefined = 2131429841;

			public const int device_connected = 2131428240;

			public const int device_connected_not_delete = 2131427528;

			public const int device_disconnected = 2131428241;

			public const int device_disconnected_cannot_refresh_mount_point = 2131427536;

			public const int device_id = 2131428933;

			public const int device_type = 2131428967;

			public const int devices = 2131428234;

			public const int dgps = 2131428433;

			public const int diagnosticEnabled = 2131429842;

			public const int diagnostics = 2131428000;

			public const int diagnosticsCleanup = 2131429843;

			public const int diagnostics_folder_created = 2131428001;

			public const int diagram = 2131428899;

			public const int dialogSearchMsg = 2131429844;

			public const int dialog_message_unsupported_feature = 2131429845;

			public const int dialog_title_message = 2131429846;

			public const int differential = 2131428432;

			public const int direct_reflex = 2131428579;

			public const int direct_reflex_advanced = 2131428581;

			public const int direct_reflex_high_power_laser = 2131428580;

			public const int direction = 2131427911;

			public const int disable = 2131428458;

			public const int disconnect = 2131428214;

			public const int disconnect_correction_resource_to_load_radio_frequency = 2131428997;

			public const int disconnect_failed = 2131428223;

			public const int disconnect_reboot = 2131428216;

			public const int disconnect_shutdown = 2131428215;

			public const int disconnect_success = 2131428222;

			public const int disconnected = 2131428218;

			public const int disconnecting = 2131428314;

			public const int distance = 2131428243;

			public const int distance_azimuth_offset = 2131428331;

			public const int distance_closure_error = 2131428739;

			public const int distance_interval = 2131427887;

			public const int distance_offset = 2131428647;

			public const int distance_offset_between_rounds = 2131428670;

			public const int distance_offset_between_rounds_tolerance = 2131428675;

			public const int distance_offset_in_round = 2131428668;

			public const int distance_offset_in_rounds_tolerance = 2131428674;

			public const int distance_relative_closure_error = 2131428740;

			public const int distance_to_target_point = 2131427410;

			public const int distance_unit = 2131428244;

			public const int dms_name = 2131428300;

			public const int doItNow = 2131429847;

			public const int do_setting = 2131428898;

			public const int down = 2131428660;

			public const int down_up_offset = 2131428650;

			public const int download = 2131428516;

			public const int download_failed = 2131428496;

			public const int download_file_failed = 2131427459;

			public const int download_file_success = 2131427458;

			public const int download_geodetic_file = 2131427703;

			public const int download_success = 2131428495;

			public const int download_user_manual = 2131427978;

			public const int downloading = 2131428324;

			public const int drag_button_to_reorder_or_delete = 2131427860;

			public const int drag_button_to_the_list_to_delete = 2131427861;

			public const int driver_unlicensed = 2131428058;

			public const int dump_diagnostic_files = 2131429055;

			public const int duplicated_operation = 2131428792;

			public const int dxf = 2131427758;

			public const int dxf_map = 2131428089;

			public const int dxf_name = 2131427840;

			public const int dxf_name_existed = 2131427838;

			public const int dxf_number_limited_in_trial_version = 2131428121;

			public const int dxf_point = 2131428087;

			public const int dxf_properties = 2131427841;

			public const int dxf_uppercase = 2131427765;

			public const int dxf_version = 2131427859;

			public const int e_coordinate_system = 2131428360;

			public const int east = 2131428147;

			public const int east_error = 2131428912;

			public const int east_offset = 2131428327;

			public const int east_positive_direction = 2131428394;

			public const int edit = 2131428486;

			public const int edit_fail = 2131429848;

			public const int elapse_time = 2131427431;

			public const int element = 2131427912;

			public const int element_settings = 2131427906;

			public const int elements = 2131428853;

			public const int elements_number = 2131428081;

			public const int elevation = 2131428148;

			public const int elevation_error = 2131428913;

			public const int elevation_fit = 2131429849;

			public const int elevation_mask = 2131428185;

			public const int elevation_offset = 2131428329;

			public const int ellipsoid = 2131427642;

			public const int ellipsoidError = 2131429850;

			public const int ellipsoid_flattening = 2131427645;

			public const int ellipsoid_must_be_config = 2131427647;

			public const int ellipsoid_name = 2131429036;

			public const int ellipsoid_parameter_incomplete = 2131427646;

			public const int ellipsoid_semi_major = 2131427644;

			public const int ellipsoid_type = 2131427643;

			public const int ems_common_commandbutton_label_off = 2131429851;

			public const int ems_common_commandbutton_label_on = 2131429852;

			public const int ems_prism_exterior = 2131429853;

			public const int ems_prism_interior = 2131429854;

			public const int enable = 2131428457;

			public const int enable_bluetooth = 2131428795;

			public const int enable_camera = 2131429855;

			public const int enable_device_diagnostics = 2131429054;

			public const int enable_locationpermission = 2131429856;

			public const int enable_or_disable_rtk = 2131429857;

			public const int enable_phonestate = 2131429858;

			public const int enable_storagepermission = 2131429859;

			public const int enable_wifi = 2131428796;

			public const int encryption = 2131428501;

			public const int end = 2131428450;

			public const int end_and_save = 2131428451;

			public const int end_azimuth = 2131428836;

			public const int end_date = 2131427580;

			public const int end_define_point_in_line_failed = 2131427734;

			public const int end_define_point_in_line_success = 2131427733;

			public const int end_face = 2131428677;

			public const int end_point = 2131428210;

			public const int end_point_exists = 2131428863;

			public const int end_radius = 2131427909;

			public const int end_reference_azimuth = 2131428745;

			public const int end_reference_point = 2131428744;

			public const int end_round = 2131428678;

			public const int end_stakeout = 2131427468;

			public const int end_station = 2131427907;

			public const int end_traverse = 2131428732;

			public const int english = 2131428003;

			public const int enter_active = 2131428043;

			public const int enter_antenna_height = 2131427497;

			public const int enter_antenna_offset = 2131428956;

			public const int enter_backsight_height = 2131428617;

			public const int enter_base_index = 2131427556;

			public const int enter_config_name = 2131427532;

			public const int enter_correction_parameters = 2131428619;

			public const int enter_end_station = 2131427941;

			public const int enter_foresight_height = 2131428618;

			public const int enter_instrument_height = 2131428616;

			public const int enter_ip_port = 2131427530;

			public const int enter_job_name = 2131427335;

			public const int enter_line_name = 2131427723;

			public const int enter_login = 2131428042;

			public const int enter_point_north_east_error = 2131429860;

			public const int enter_start_end_ref_azimuth = 2131428741;

			public const int enter_start_station = 2131427940;

			public const int enter_tolerance = 2131427470;

			public const int ep_IDs = 2131429861;

			public const int epoch = 2131427541;

			public const int epoches = 2131428290;

			public const int epsg_id = 2131429010;

			public const int error_alert_another = 2131429862;

			public const int error_alert_ellipsoid1 = 2131429863;

			public const int error_alert_projection = 2131429864;

			public const int error_face_I = 2131429865;

			public const int error_fatal = 2131429866;

			public const int error_instrument_not_connect = 2131429867;

			public const int error_measuring = 2131429868;

			public const int error_msg_save_point = 2131429869;

			public const int error_occured = 2131429870;

			public const int error_rtk_rtx_type_empty = 2131429871;

			public const int error_save_point = 2131429872;

			public const int error_service_device_add = 2131429873;

			public const int error_servie_device_update = 2131429874;

			public const int error_system = 2131429875;

			public const int error_tpsdk_driver = 2131428060;

			public const int europe_middle_east_africa_address = 2131427989;

			public const int europe_middle_east_africa_division = 2131427986;

			public const int europe_middle_east_africa_phone = 2131427992;

			public const int ex_Not_available_point = 2131429876;

			public const int exit = 2131428478;

			public const int expiration_date = 2131428076;

			public const int export = 2131428228;

			public const int exportAutocadDxf = 2131429877;

			public const int exportCrs = 2131429878;

			public const int exportEmbededCad3dPoints = 2131429879;

			public const int exportJsg = 2131429880;

			public const int exportTitle = 2131429881;

			public const int export_coordinate_system = 2131427792;

			public const int export_coordinate_system_failed = 2131427774;

			public const int export_coordinate_system_success = 2131427773;

			public const int export_cross_section = 2131428892;

			public const int export_cross_section_data_invalid = 2131428897;

			public const int export_cross_section_failed = 2131428896;

			public const int export_cross_section_success = 2131428895;

			public const int export_customization = 2131427784;

			public const int export_dxf_points_as_blocks_text = 2131428996;

			public const int export_jxl = 2131427793;

			public const int export_jxl_failed = 2131427798;

			public const int export_jxl_success = 2131427797;

			public const int export_man = 2131429882;

			public const int export_manage = 2131427804;

			public const int export_point = 2131427791;

			public const int export_point_code = 2131429027;

			public const int export_point_code_failed = 2131429029;

			public const int export_point_code_success = 2131429028;

			public const int export_point_data_invalid = 2131427744;

			public const int export_point_failed = 2131427738;

			public const int export_point_success = 2131427739;

			public const int export_rxl = 2131427799;

			public const int export_rxl_failed = 2131427800;

			public const int export_rxl_success = 2131427801;

			public const int export_static_report = 2131427803;

			public const int export_static_survey_report_failed = 2131427776;

			public const int export_static_survey_report_success = 2131427775;

			public const int export_tender2020 = 2131429883;

			public const int export_tender_2020 = 2131427794;

			public const int export_tender_2020_failed = 2131427796;

			public const int export_tender_2020_success = 2131427795;

			public const int export_type = 2131427778;

			public const int exporting = 2131428318;

			public const int ext_radio_bits = 2131427609;

			public const int ext_radio_parity = 2131427610;

			public const int ext_radio_port = 2131427607;

			public const int ext_radio_rate = 2131427608;

			public const int ext_radio_stopbits = 2131427611;

			public const int external_ = 2131428312;

			public const int external_antenna = 2131429884;

			public const int external_battery = 2131427484;

			public const int external_power = 2131427485;

			public const int external_radio = 2131428308;

			public const int f1 = 2131428687;

			public const int f1_all_f2_all = 2131428691;

			public const int f1_f2 = 2131428690;

			public const int f1_only = 2131428689;

			public const int f1f2_all = 2131428692;

			public const int f2 = 2131428688;

			public const int face = 2131428676;

			public const int face_error_cannot_end_face = 2131428697;

			public const int face_error_change_face = 2131428766;

			public const int face_order = 2131428680;

			public const int fahrenheit_name = 2131428594;

			public const int failed_points_line_count = 2131427850;

			public const int failed_to_measure = 2131429885;

			public const int failed_to_request_license = 2131429886;

			public const int false_easting = 2131428400;

			public const int false_northing = 2131428401;

			public const int feet = 2131428518;

			public const int feet_name = 2131428294;

			public const int feet_str = 2131429887;

			public const int feet_us = 2131428519;

			public const int feet_us_name = 2131428295;

			public const int feet_us_str = 2131429888;

			public const int ferro_constant = 2131428415;

			public const int fieldbookTitle = 2131429889;

			public const int file_name = 2131428272;

			public const int file_name_existed = 2131427779;

			public const int file_name_part = 2131428273;

			public const int file_type = 2131428274;

			public const int filter_feature_flag_anchor = 2131429890;

			public const int filter_feature_flag_main = 2131429891;

			public const int filter_feature_flag_variance = 2131429892;

			public const int filter_feature_source_type_all_items = 2131429893;

			public const int filter_feature_source_type_anywhere = 2131429894;

			public const int filter_feature_source_type_automatic = 2131429895;

			public const int filter_feature_source_type_calculated = 2131429896;

			public const int filter_feature_source_type_import = 2131429897;

			public const int filter_feature_source_type_manual = 2131429898;

			public const int filter_flag = 2131427959;

			public const int filter_instrument_name = 2131428780;

			public const int filter_library = 2131427960;

			public const int filter_solution_type = 2131427961;

			public const int filter_solution_type_Computed_Point = 2131429899;

			public const int filter_solution_type_autonomous = 2131429900;

			public const int filter_solution_type_cartesian_fix = 2131429901;

			public const int filter_solution_type_dgps = 2131429902;

			public const int filter_solution_type_itra_fix = 2131429903;

			public const int filter_solution_type_manual = 2131429904;

			public const int filter_solution_type_nav_fix = 2131429905;

			public const int filter_solution_type_pppgnss = 2131429906;

			public const int filter_solution_type_rtk_fix = 2131429907;

			public const int firmware_expire_date = 2131427585;

			public const int firmware_warranty_date = 2131427586;

			public const int first_123_then_123 = 2131428693;

			public const int first_123_then_321 = 2131428694;

			public const int first_element_must_be_start_point = 2131428859;

			public const int first_intersection_point = 2131428855;

			public const int float_type = 2131428431;

			public const int folder = 2131428517;

			public const int foresight = 2131428605;

			public const int foresight_azimuth = 2131428774;

			public const int foresight_height = 2131428622;

			public const int foresight_of_end_point = 2131428724;

			public const int forward = 2131428504;

			public const int forward_error_correction = 2131427598;

			public const int forward_leftward = 2131427481;

			public const int forward_offset_to_target = 2131427476;

			public const int free_tryout = 2131428062;

			public const int french = 2131428005;

			public const int from_prism = 2131428664;

			public const int from_station = 2131428663;

			public const int ft_us = 2131428366;

			public const int functionmenu_alignment = 2131429908;

			public const int galileo = 2131428181;

			public const int gauss_kruger = 2131428358;

			public const int general = 2131428445;

			public const int general_add = 2131429909;

			public const int general_delete = 2131429910;

			public const int general_edit = 2131429911;

			public const int general_insert = 2131429912;

			public const int general_move_down = 2131429913;

			public const int general_move_up = 2131429914;

			public const int general_save = 2131429915;

			public const int general_success = 2131429916;

			public const int general_warning_point_name = 2131429917;

			public const int geofencing_not_in_china = 2131429918;

			public const int geofencing_only_used_in_china = 2131428099;

			public const int geoid = 2131428337;

			public const int geoid_type = 2131428338;

			public const int german = 2131428006;

			public const int get_active_job_failed = 2131427345;

			public const int get_files_failed = 2131427745;

			public const int get_job_info_failed = 2131427346;

			public const int get_point_pair_failed = 2131427394;

			public const int getting_properties = 2131428325;

			public const int global_datum_epsg_id = 2131429009;

			public const int glonass = 2131428180;

			public const int gnssmeasurementspage_startrtk = 2131429919;

			public const int gnssmeasurementspage_stoprtk = 2131429920;

			public const int gon_name = 2131428592;

			public const int google_mercator = 2131428371;

			public const int gprs_password = 2131427590;

			public const int gprs_user = 2131427589;

			public const int gps = 2131428178;

			public const int greek = 2131428016;

			public const int green_high_power_laser = 2131428582;

			public const int green_high_power_laser_cr7 = 2131429921;

			public const int grid_azimuth_out_of_range = 2131427874;

			public const int grid_coordinate_display_order = 2131429038;

			public const int grid_direction = 2131428547;

			public const int grid_file = 2131428417;

			public const int grid_nee = 2131428347;

			public const int grid_projection = 2131428391;

			public const int grs1980 = 2131428356;

			public const int gsm_modem_not_available = 2131428789;

			public const int h_angle = 2131428554;

			public const int h_angle_offset = 2131428645;

			public const int h_distance = 2131428202;

			public const int h_precision = 2131428157;

			public const int ha = 2131428556;

			public const int ha_expected = 2131428557;

			public const int ha_not_equal_first_observation = 2131428658;

			public const int ha_offset = 2131428561;

			public const int ha_precision = 2131428567;

			public const int ha_std = 2131428703;

			public const int hd_error = 2131428630;

			public const int hd_rtk = 2131428435;

			public const int head_continue = 2131429922;

			public const int head_start = 2131429923;

			public const int hecFormat = 2131429924;

			public const int hectare = 2131428520;

			public const int hectare_name = 2131428298;

			public const int height = 2131428151;

			public const int height_rtx = 2131428154;

			public const int hello = 2131427329;

			public const int high = 2131427602;

			public const int hint_file = 2131429925;

			public const int hold_hd_ha_of_first_observation = 2131428656;

			public const int hold_hd_of_first_observation = 2131428654;

			public const int hold_sd_va_of_first_observation = 2131428655;

			public const int horizontalAlignment = 2131429926;

			public const int horizontalElementsDefine = 2131429927;

			public const int horizontal_adjustment = 2131427672;

			public const int horizontal_adjustment_ab = 2131427673;

			public const int horizontal_alignment = 2131427883;

			public const int horizontal_angle = 2131428551;

			public const int horizontal_angle_offset = 2131428558;

			public const int horizontal_angle_precision = 2131428564;

			public const int horizontal_offset = 2131428954;

			public const int horizontal_precision = 2131428155;

			public const int horizontal_precision_tolerance = 2131428096;

			public const int horizontal_tolerance = 2131428250;

			public const int horizontal_tolerance_cm = 2131428249;

			public const int horizontal_vertical_adjustment = 2131427676;

			public const int hotine_oblique_mercator = 2131428379;

			public const int hotine_oblique_mercator_2_points = 2131429928;

			public const int hotine_oblique_mercator_point_azimuth = 2131429929;

			public const int hungarianEOV = 2131428389;

			public const int i_BadObservation = 2131429930;

			public const int i_Cancel = 2131429931;

			public const int i_ChangeExportDestinationText = 2131429932;

			public const int i_ExportTitle = 2131429933;

			public const int i_Ignore = 2131429934;

			public const int i_ImportTitle = 2131429935;

			public const int i_Overwrite = 2131429936;

			public const int i_SelectExportDestinationDirText = 2131429937;

			public const int i_SelectImportDirectoryText = 2131429938;

			public const int i_Tips = 2131429939;

			public const int iag_1975 = 2131428355;

			public const int id_There_is_no_selected_item = 2131429940;

			public const int importCoordinateSystem = 2131429941;

			public const int importError = 2131429942;

			public const int importExistName = 2131429943;

			public const int importExportEmptyCsv = 2131429944;

			public const int importExportEmptyDXF = 2131429945;

			public const int importExportEmptyDat = 2131429946;

			public const int importExportEmptyJXL = 2131429947;

			public const int importExportEmptyRXL = 2131429948;

			public const int importExportEmptySCS = 2131429949;

			public const int importExportEmptyTxt = 2131429950;

			public const int importTitle = 2131429951;

			public const int import_ = 2131428472;

			public const int import_completed = 2131429952;

			public const int import_coordinate_system = 2131427787;

			public const int import_coordinate_system_failed = 2131427772;

			public const int import_coordinate_system_success = 2131427771;

			public const int import_customization = 2131427785;

			public const int import_dxf = 2131427839;

			public const int import_dxf_complete = 2131427836;

			public const int import_dxf_failed = 2131427837;

			public const int import_dxf_success = 2131427835;

			public const int import_fail_description = 2131429953;

			public const int import_failed = 2131429954;

			public const int import_file_completed = 2131429955;

			public const int import_file_failed = 2131429956;

			public const int import_file_from_specified_directory = 2131428942;

			public const int import_file_not_selected = 2131429957;

			public const int import_file_type_csvFile = 2131429958;

			public const int import_file_type_nameNmeaFile = 2131429959;

			public const int import_jxl = 2131427788;

			public const int import_jxl_crs_failed = 2131427822;

			public const int import_jxl_failed = 2131427821;

			public const int import_jxl_success = 2131427820;

			public const int import_manage = 2131427790;

			public const int import_point = 2131427786;

			public const int import_point_code = 2131429030;

			public const int import_point_code_failed = 2131429032;

			public const int import_point_code_success = 2131429031;

			public const int import_point_complete = 2131427742;

			public const int import_point_data_invalid = 2131427743;

			public const int import_point_failed = 2131427740;

			public const int import_point_preview = 2131427853;

			public const int import_point_success = 2131427741;

			public const int import_result = 2131427862;

			public const int import_rxl = 2131427789;

			public const int import_rxl_failed = 2131427824;

			public const int import_rxl_failed_bad_file = 2131427827;

			public const int import_rxl_failed_not_found = 2131427825;

			public const int import_rxl_failed_parse_error = 2131427826;

			public const int import_rxl_failed_type_not_match = 2131427829;

			public const int import_rxl_failed_unsupport_mutil_transverse = 2131427833;

			public const int import_rxl_failed_unsupport_road_scale = 2131427828;

			public const int import_rxl_failed_unsupport_spiral = 2131427832;

			public const int import_rxl_failed_unsupport_superelevation = 2131427831;

			public const int import_rxl_failed_unsupport_widening = 2131427830;

			public const int import_rxl_success = 2131427823;

			public const int import_success_description = 2131429960;

			public const int import_text_template1 = 2131429961;

			public const int import_text_template2 = 2131429962;

			public const int import_text_template3 = 2131429963;

			public const int import_text_template4 = 2131429964;

			public const int import_type = 2131427777;

			public const int importing = 2131428317;

			public const int inch_mercury_name = 2131428596;

			public const int inclined_plane = 2131427687;

			public const int inclined_plane_no_residual_rms = 2131427391;

			public const int inclined_plane_parameter_incomplete = 2131427685;

			public const int indonesian = 2131428007;

			public const int info = 2131428438;

			public const int info_cannot_empty_and_space = 2131429965;

			public const int info_deviceInfo = 2131429966;

			public const int info_exporting = 2131429967;

			public const int info_failed = 2131429968;

			public const int info_file_exist_when_save_as = 2131429969;

			public const int info_point_delect_error_message = 2131429970;

			public const int info_success = 2131429971;

			public const int info_switchToTrial_content = 2131429972;

			public const int info_target_no_selected = 2131429973;

			public const int info_trialConfirm_content = 2131429974;

			public const int info_trialTimeRemainingCfmtTitle = 2131429975;

			public const int informationpage_savingchanges = 2131429976;

			public const int init_failed = 2131428106;

			public const int init_tpsdk_driver = 2131428059;

			public const int initial_export_failed = 2131429977;

			public const int initial_export_success = 2131429978;

			public const int initializable = 2131427546;

			public const int initialize_failed = 2131429979;

			public const int initialize_success = 2131429980;

			public const int initializing = 2131427547;

			public const int initingRoadModel = 2131429981;

			public const int input_code = 2131428046;

			public const int input_coordinate_system_name = 2131427699;

			public const int input_hint = 2131428531;

			public const int input_incompleted = 2131428103;

			public const int input_organization = 2131428064;

			public const int input_phone = 2131428045;

			public const int input_point = 2131429982;

			public const int input_province = 2131428065;

			public const int input_str = 2131429983;

			public const int input_string_exceed_length = 2131428532;

			public const int input_string_is_invalid = 2131428537;

			public const int input_username = 2131428063;

			public const int insert = 2131428500;

			public const int installed_memory = 2131427583;

			public const int instrumentInternet = 2131429984;

			public const int instrumentMual_measureRounds_result = 2131429985;

			public const int instrumentMual_measureRounds_result_average = 2131429986;

			public const int instrumentMual_measureRounds_result_msg_addMeasureRounds = 2131429987;

			public const int instrumentMual_measureRounds_result_msg_confirmMeasureRoundsResult = 2131429988;

			public const int instrumentMual_measureRounds_result_msg_confirmTraverseAngleMRResult = 2131429989;

			public const int instrumentMual_measureRounds_result_msg_deleteMeasureRounds = 2131429990;

			public const int instrumentMual_measureRounds_result_msg_notselectround = 2131429991;

			public const int instrumentMual_setUpInstruments_BacksightOrientationRound = 2131429992;

			public const int instrument_height = 2131428620;

			public const int instrument_not_ready = 2131429993;

			public const int interior_angle = 2131428731;

			public const int internalInternet = 2131429994;

			public const int internal_ = 2131428311;

			public const int internal_antenna = 2131429995;

			public const int internal_battery = 2131427483;

			public const int internal_gps = 2131428437;

			public const int internal_internet = 2131428302;

			public const int internal_modem = 2131428304;

			public const int internal_radio = 2131428307;

			public const int internal_radio_configuration = 2131427592;

			public const int intersectionPointsDefine = 2131429996;

			public const int intersection_point = 2131428854;

			public const int intersection_points = 2131428856;

			public const int intersection_points_settings = 2131428857;

			public const int interval = 2131427717;

			public const int interval_less_than_arc_length = 2131428832;

			public const int interval_less_than_transition_length = 2131428833;

			public const int invalid_parameters = 2131428497;

			public const int invalid_security_code = 2131428038;

			public const int invisible = 2131428511;

			public const int ip = 2131428525;

			public const int ip_is_invalid = 2131428536;

			public const int irnss = 2131429051;

			public const int italian = 2131428008;

			public const int item_arc = 2131429997;

			public const int item_straight_line = 2131429998;

			public const int item_transition = 2131429999;

			public const int japanese = 2131428013;

			public const int job = 2131428226;

			public const int jobWithNoCoordinateSystem = 2131430000;

			public const int job_close = 2131430001;

			public const int job_contractmgr = 2131430002;

			public const int job_coordinate_system_changed = 2131427343;

			public const int job_create_failed = 2131427337;

			public const int job_create_failed_datum = 2131427338;

			public const int job_delete_data_failed = 2131427341;

			public const int job_delete_failed = 2131427340;

			public const int job_grid_coordinate_system_not_exist = 2131427342;

			public const int job_is_actived_continue = 2131427344;

			public const int job_list = 2131427352;

			public const int job_modify = 2131430003;

			public const int job_modify_failed = 2131427339;

			public const int job_name = 2131427334;

			public const int job_name_exists = 2131427336;

			public const int job_number_limited_in_trial_version = 2131428116;

			public const int job_point = 2131428086;

			public const int job_select = 2131430004;

			public const int judgementTitle = 2131430005;

			public const int jutland = 2131430006;

			public const int jxl = 2131427760;

			public const int jxl_export = 2131430007;

			public const int jxl_export_title = 2131430008;

			public const int jxl_uppercase = 2131427767;

			public const int keep_waiting = 2131428920;

			public const int known_azimuth = 2131428610;

			public const int known_point = 2131428609;

			public const int krassowsky_1940 = 2131428354;

			public const int krovak = 2131428374;

			public const int label_NoCoordinateSystem = 2131430009;

			public const int lambert = 2131430010;

			public const int lambert_conic_conformal_1sp = 2131428376;

			public const int lambert_conic_conformal_2sp = 2131428377;

			public const int language = 2131427996;

			public const int language_CzechPolish = 2131430011;

			public const int language_Friesland = 2131430012;

			public const int language_German = 2131430013;

			public const int language_GermanSwiss = 2131430014;

			public const int language_Hungarian = 2131430015;

			public const int language_Italian = 2131430016;

			public const int language_NorthernSaami = 2131430017;

			public const int language_Portuguese = 2131430018;

			public const int language_Romanian = 2131430019;

			public const int language_Russian = 2131430020;

			public const int language_Spanish = 2131430021;

			public const int language_Turkish = 2131430022;

			public const int language_Ukranian = 2131430023;

			public const int language_Vietnamese = 2131430024;

			public const int language_auto = 2131430025;

			public const int language_chinese = 2131430026;

			public const int language_danish = 2131430027;

			public const int language_english = 2131430028;

			public const int language_french = 2131430029;

			public const int language_german = 2131430030;

			public const int language_greek = 2131430031;

			public const int language_indonesia = 2131430032;

			public const int language_italian = 2131430033;

			public const int language_japanese = 2131430034;

			public const int language_polish = 2131430035;

			public const int language_portuguese = 2131430036;

			public const int language_russian = 2131430037;

			public const int language_setting = 2131430038;

			public const int language_spanish = 2131430039;

			public const int language_turkish = 2131430040;

			public const int laser = 2131428570;

			public const int laser_ab = 2131428573;

			public const int laser_set_failed = 2131428590;

			public const int laser_set_success = 2131428591;

			public const int lastPVITypeNotPVI = 2131430041;

			public const int last_element_must_be_end_point = 2131428860;

			public const int last_station = 2131428759;

			public const int last_station_can_only_checked_at_start_of_round = 2131428760;

			public const int lat_and_scale_at_eastings_northings = 2131430042;

			public const int latitude = 2131428150;

			public const int latitude_of_false_origin = 2131428397;

			public const int latitude_of_first_standard_parallel = 2131428402;

			public const int latitude_of_natural_origin = 2131428395;

			public const int latitude_of_pseudo_standard_parallel = 2131428404;

			public const int latitude_of_second_standard_parallel = 2131428403;

			public const int latitude_rtx = 2131428153;

			public const int launch_gps = 2131430043;

			public const int layer_id = 2131428137;

			public const int left = 2131428661;

			public const int left_angle = 2131428729;

			public const int left_edge = 2131427936;

			public const int left_edge_point_count = 2131428890;

			public const int left_equal_to_right = 2131427943;

			public const int left_offset_to_alignment = 2131428845;

			public const int left_offset_to_arc = 2131428841;

			public const int left_offset_to_line = 2131427474;

			public const int left_offset_to_road = 2131428847;

			public const int left_offset_to_transition = 2131428843;

			public const int left_right_offset = 2131428648;

			public const int left_slope = 2131427928;

			public const int left_width = 2131427927;

			public const int leftward = 2131428502;

			public const int length = 2131427719;

			public const int lever_of_150m_extension = 2131428970;

			public const int lever_of_r10_extension = 2131428971;

			public const int lever_of_sps985_extention = 2131429020;

			public const int lever_of_sps985_extention_with_qr = 2131429021;

			public const int lever_of_v10_extension = 2131428973;

			public const int lic_server_not_response = 2131428039;

			public const int lic_setup_failed = 2131428041;

			public const int lic_success = 2131428024;

			public const int lic_system_error = 2131428040;

			public const int license = 2131428019;

			public const int license_coppied_wrong = 2131430044;

			public const int license_error_license_time_invaild = 2131428055;

			public const int license_error_not_found_product = 2131428053;

			public const int license_error_ok = 2131428050;

			public const int license_error_parse_xml_failed = 2131428051;

			public const int license_error_signature_not_correct = 2131428054;

			public const int license_error_sn_not_match = 2131428052;

			public const int license_expired = 2131428074;

			public const int license_expired_confirm = 2131428801;

			public const int license_expired_switch_to_trial_version = 2131428073;

			public const int license_failure_message = 2131430045;

			public const int license_help = 2131428929;

			public const int license_information = 2131428077;

			public const int license_logout = 2131428048;

			public const int license_logout_message = 2131428049;

			public const int license_message_DataConnectorBluetooth = 2131430046;

			public const int license_message_DataConnectorUSB = 2131430047;

			public const int license_not_authority = 2131430048;

			public const int license_note = 2131428021;

			public const int license_success_message = 2131430049;

			public const int license_version_date_confirm = 2131428072;

			public const int licese_error_verify_failed = 2131428056;

			public const int line = 2131428173;

			public const int line_azimuth = 2131427720;

			public const int line_end_point = 2131427716;

			public const int line_list = 2131428276;

			public const int line_name = 2131427710;

			public const int line_name_existed = 2131428102;

			public const int line_number_in_job_limited_in_trial_version = 2131428119;

			public const int line_offset = 2131427712;

			public const int line_offset_note = 2131427713;

			public const int line_point_number_more_than_two = 2131427735;

			public const int line_start_point = 2131427715;

			public const int line_start_station = 2131427721;

			public const int line_station = 2131427711;

			public const int lines = 2131427966;

			public const int link_type = 2131427502;

			public const int linktype_satellite = 2131429045;

			public const int list = 2131428269;

			public const int list_exceed_limit = 2131430050;

			public const int listed_number = 2131427957;

			public const int listed_points = 2131430051;

			public const int lithuanian = 2131428017;

			public const int loadAdjustment_title = 2131430052;

			public const int load_file_failed = 2131428964;

			public const int load_file_success = 2131428963;

			public const int load_geodetic_file = 2131428961;

			public const int load_more = 2131427951;

			public const int load_radio_frequency_failed = 2131428998;

			public const int load_radio_parameters_failed = 2131428999;

			public const int loading = 2131428962;

			public const int locateMachine = 2131430053;

			public const int logItemOpenFile = 2131430054;

			public const int log_duration = 2131427423;

			public const int log_file = 2131427429;

			public const int log_interval = 2131427424;

			public const int log_ongoing_cannot_exit = 2131427452;

			public const int log_ongoing_cannot_stop = 2131427451;

			public const int log_point = 2131427432;

			public const int log_raw_data = 2131427421;

			public const int log_state = 2131427426;

			public const int logging = 2131427427;

			public const int logging_point_cannot_log_again = 2131427433;

			public const int login = 2131428022;

			public const int login_failed = 2131428029;

			public const int login_failed_already_use = 2131428037;

			public const int login_failed_invalid_uid = 2131428035;

			public const int login_failed_not_match = 2131428036;

			public const int login_out_of_max_device_number = 2131428028;

			public const int logout_failed = 2131428034;

			public const int longitude = 2131428149;

			public const int longitude_of_false_origin = 2131428398;

			public const int longitude_of_natural_origin = 2131428396;

			public const int longitude_rtx = 2131428152;

			public const int low = 2131427600;

			public const int lt_static = 2131430055;

			public const int lt_stop_and_go = 2131430056;

			public const int mainConnectForm_checkTSSettings = 2131430057;

			public const int mainConnectForm_configure = 2131430058;

			public const int mainConnectForm_connect = 2131430059;

			public const int mainConnectForm_connectFail = 2131430060;

			public const int mainConnectForm_connectSuccess = 2131430061;

			public const int mainConnectForm_connetOccupiedBluetooth = 2131430062;

			public const int mainConnectForm_disconnect = 2131430063;

			public const int mainConnectForm_disconnectFail = 2131430064;

			public const int mainConnectForm_disconnectSuccess = 2131430065;

			public const int mainConnectForm_noDevice = 2131430066;

			public const int mainConnectForm_restart = 2131430067;

			public const int mainConnectForm_shutDown = 2131430068;

			public const int main_grid_compute = 2131430069;

			public const int main_grid_dataManagement = 2131430070;

			public const int main_grid_stakeout = 2131430071;

			public const int main_grid_survey = 2131430072;

			public const int main_grid_traverse = 2131430073;

			public const int main_grid_traverse_title = 2131430074;

			public const int manage = 2131428227;

			public const int manage_config_hint = 2131430075;

			public const int manage_config_save_fail = 2131430076;

			public const int manage_config_save_ok = 2131430077;

			public const int manage_config_update_fail = 2131430078;

			public const int manage_config_update_ok = 2131430079;

			public const int manage_config_warning1 = 2131430080;

			public const int manage_config_warning11 = 2131430081;

			public const int manage_config_warning2 = 2131430082;

			public const int manage_config_warning3 = 2131430083;

			public const int manage_config_warning4 = 2131430084;

			public const int manage_config_warning5 = 2131430085;

			public const int manage_station_save_warning1 = 2131430086;

			public const int manage_station_start_fail = 2131430087;

			public const int manage_station_start_ok = 2131430088;

			public const int manage_station_stop_fail = 2131430089;

			public const int manage_station_stop_fail1 = 2131430090;

			public const int manage_station_stop_fail2 = 2131430091;

			public const int manage_station_stop_fail3 = 2131430092;

			public const int manage_station_stop_fail4 = 2131430093;

			public const int manage_station_stop_fail5 = 2131430094;

			public const int manage_station_stop_ok = 2131430095;

			public const int manage_station_warning_base_and_coordinate = 2131430096;

			public const int map = 2131428492;

			public const int map_settings = 2131428493;

			public const int map_source = 2131429025;

			public const int max_limitation = 2131427942;

			public const int measure = 2131428467;

			public const int measure_h_angle = 2131428651;

			public const int measure_h_angle_v_angle = 2131428653;

			public const int measure_method = 2131428282;

			public const int measure_rounds = 2131428642;

			public const int measure_rounds_completed = 2131428696;

			public const int measure_rounds_completed_not_save = 2131428711;

			public const int measure_rounds_not_completed = 2131428709;

			public const int measure_rounds_result = 2131428686;

			public const int measure_rounds_settings = 2131428685;

			public const int measure_to_empty = 2131427501;

			public const int measure_v_angle = 2131428652;

			public const int measuring = 2131428776;

			public const int medium = 2131427601;

			public const int menu_data_view_alignments = 2131430097;

			public const int menu_data_view_arcs = 2131430098;

			public const int menu_data_view_job_point_codes = 2131430099;

			public const int menu_data_view_lines = 2131430100;

			public const int menu_data_view_points = 2131430101;

			public const int menu_data_view_string_transitions = 2131430102;

			public const int menu_data_view_traverses = 2131430103;

			public const int menu_label_savepoint = 2131430104;

			public const int menu_main_title = 2131430105;

			public const int menu_map_title = 2131430106;

			public const int menu_opticalsurveysettings = 2131430107;

			public const int menu_opticalsurveysettings_measurerounds = 2131430108;

			public const int mercator = 2131428368;

			public const int mercator_1sp = 2131428369;

			public const int mercator_2sp = 2131428370;

			public const int message = 2131428507;

			public const int message_confirm_exit = 2131430109;

			public const int message_dialog_content_adjust_not_support_selected_original = 2131430110;

			public const int message_dialog_content_dxf_properites_unit = 2131430111;

			public const int message_dialog_content_update_geometries_error_support_properties = 2131430112;

			public const int message_inputallcorrection = 2131430113;

			public const int message_measuring = 2131430114;

			public const int message_notarrivedyet = 2131430115;

			public const int message_set_up_antenna_failed = 2131430116;

			public const int message_set_up_antenna_success = 2131430117;

			public const int meter = 2131428522;

			public const int meter_name = 2131428293;

			public const int meter_str = 2131430118;

			public const int method = 2131428336;

			public const int mi_save = 2131430119;

			public const int millibar_name = 2131428595;

			public const int millimeter_mercury_name = 2131428597;

			public const int minute = 2131428482;

			public const int miscellaneous = 2131428779;

			public const int model = 2131429005;

			public const int model_verification_fail = 2131430120;

			public const int modified_transverse_mercator = 2131430121;

			public const int modify = 2131428485;

			public const int modify_tolerance = 2131427402;

			public const int more = 2131428439;

			public const int more_ = 2131428440;

			public const int mount_point = 2131428252;

			public const int mrbca_base = 2131430122;

			public const int mrbca_delConfig = 2131430123;

			public const int mrbca_rover = 2131430124;

			public const int msgBeforeConnectTheInstrument = 2131430125;

			public const int msgNTRIP_Ip_Port = 2131430126;

			public const int msgPortShould = 2131430127;

			public const int msg_AtLeastIntersection = 2131430128;

			public const int msg_Cancel = 2131430129;

			public const int msg_DeleteBaseConfigFailed = 2131430130;

			public const int msg_DeleteRoverConfigFailed = 2131430131;

			public const int msg_ReceiverUsing = 2131430132;

			public const int msg_SaveConfirmation = 2131430133;

			public const int msg_UnableLoadMap = 2131430134;

			public const int msg_WhatToDo = 2131430135;

			public const int msg_antenna_data_invalid = 2131430136;

			public const int msg_clear_memory_confirm = 2131430137;

			public const int msg_clear_memory_fail = 2131430138;

			public const int msg_clear_memory_success = 2131430139;

			public const int msg_clearing_memory = 2131430140;

			public const int msg_common_ItemsAndConfigurationWillBeDeleted = 2131430141;

			public const int msg_common_ItemsAndConfigurationWillBeSaved = 2131430142;

			public const int msg_confirm = 2131430143;

			public const int msg_cross_section_export_failed = 2131430144;

			public const int msg_cross_section_export_ok = 2131430145;

			public const int msg_logging = 2131430146;

			public const int msg_not_logging = 2131430147;

			public const int msg_notifyr_permission_not_granted = 2131430148;

			public const int msg_pdu_CheckPointName = 2131430149;

			public const int msg_pdu_ClearMemory = 2131430150;

			public const int msg_pdu_ClearMemory_Failure = 2131430151;

			public const int msg_pdu_ClearMemory_Success = 2131430152;

			public const int msg_pdu_LogState_StarLogging = 2131430153;

			public const int msg_pdu_LogState_StopLogging = 2131430154;

			public const int msg_pdu_StartLogging_Failure = 2131430155;

			public const int msg_pdu_StartLogging_FilenameExisted = 2131430156;

			public const int msg_pdu_StartLogging_IsLogging = 2131430157;

			public const int msg_pdu_StartLogging_Success = 2131430158;

			public const int msg_pdu_Start_Failure = 2131430159;

			public const int msg_pdu_Start_Success = 2131430160;

			public const int msg_pdu_StopAndGo_Exit = 2131430161;

			public const int msg_pdu_StopLogging_Failure = 2131430162;

			public const int msg_pdu_StopLogging_Saving = 2131430163;

			public const int msg_pdu_StopLogging_StopSurvey = 2131430164;

			public const int msg_pdu_StopLogging_Success = 2131430165;

			public const int msg_pdu_StopStatic_Failure = 2131430166;

			public const int msg_pdu_StopStatic_Success = 2131430167;

			public const int msg_pdu_Stop_Failure = 2131430168;

			public const int msg_pdu_Stop_React = 2131430169;

			public const int msg_pdu_Stop_Success = 2131430170;

			public const int msg_position = 2131430171;

			public const int msg_pt_name = 2131430172;

			public const int msg_saf_CheckAntennaHeight = 2131430173;

			public const int msg_start = 2131430174;

			public const int msg_start_raw_data_fail = 2131430175;

			public const int msg_start_raw_data_success = 2131430176;

			public const int msg_stop = 2131430177;

			public const int msg_stop_raw_data_confirm = 2131430178;

			public const int msg_stop_raw_data_fail = 2131430179;

			public const int msg_stop_raw_data_success = 2131430180;

			public const int msg_stop_static_data_fail = 2131430181;

			public const int msg_stop_static_data_success = 2131430182;

			public const int msg_warning = 2131430183;

			public const int mu = 2131428523;

			public const int muFormat = 2131430184;

			public const int mu_name = 2131428297;

			public const int n_coordinate_system = 2131428362;

			public const int name = 2131428530;

			public const int name_exists_confirm = 2131427533;

			public const int name_is_invalid = 2131428535;

			public const int name_out_of_range = 2131428539;

			public const int nearest_station = 2131427473;

			public const int needUploadGeoFile = 2131430185;

			public const int need_help = 2131428928;

			public const int need_move_now = 2131430186;

			public const int network_connection_loss = 2131427974;

			public const int network_exception = 2131428057;

			public const int network_or_service_not_available_or_config_error = 2131428790;

			public const int network_single_base = 2131427506;

			public const int new_ = 2131428466;

			public const int new_beijing = 2131428349;

			public const int new_job = 2131427351;

			public const int new_license = 2131428798;

			public const int new_station_setup = 2131428771;

			public const int new_traverse = 2131428721;

			public const int new_version_is_checked = 2131427969;

			public const int new_warranty = 2131429049;

			public const int newzealand_map_grid = 2131428387;

			public const int next = 2131428453;

			public const int no = 2131428462;

			public const int noCoordinateSystem2 = 2131430187;

			public const int noFileOpenned = 2131430188;

			public const int no_active_job = 2131430189;

			public const int no_actived_job = 2131427347;

			public const int no_adjust_orientation_exist = 2131428092;

			public const int no_bluetooth_device_selected = 2131427555;

			public const int no_csv_file = 2131427747;

			public const int no_dat_file = 2131427748;

			public const int no_datum_no_projection = 2131427354;

			public const int no_device_selected = 2131427529;

			public const int no_dxf_file = 2131427752;

			public const int no_failed_line = 2131427863;

			public const int no_file_selected = 2131428115;

			public const int no_internet_connection = 2131430190;

			public const int no_job_selected = 2131430191;

			public const int no_jxl_file = 2131427750;

			public const int no_last_traverse = 2131428746;

			public const int no_license_proceed = 2131430192;

			public const int no_license_quit = 2131430193;

			public const int no_license_welcome = 2131430194;

			public const int no_more_point = 2131427952;

			public const int no_more_room_for_a_quick_code = 2131429053;

			public const int no_new_version = 2131427973;

			public const int no_par = 2131430195;

			public const int no_position_receiving = 2131427408;

			public const int no_project_coord_sys = 2131430196;

			public const int no_rxl_exists = 2131427802;

			public const int no_rxl_file = 2131427751;

			public const int no_scs_file = 2131427749;

			public const int no_static_survey_report_exists = 2131427780;

			public const int no_supported_link_type = 2131427521;

			public const int no_txt_file = 2131427746;

			public const int non_logging = 2131427428;

			public const int none = 2131428483;

			public const int north = 2131428146;

			public const int north_and_east = 2131428549;

			public const int north_azimuth = 2131428548;

			public const int north_east_elevation_or_latitude_longitude_height_is_mondatory = 2131427865;

			public const int north_east_up_offset = 2131428330;

			public const int north_error = 2131428911;

			public const int north_offset = 2131428326;

			public const int north_positive_direction = 2131428393;

			public const int northward_eastward = 2131427480;

			public const int not_control_point = 2131430197;

			public const int not_find_road_error = 2131427931;

			public const int not_find_transverse = 2131427932;

			public const int not_initializable = 2131427545;

			public const int not_listed_number = 2131427958;

			public const int not_receive_base_info = 2131429011;

			public const int not_receive_rtcm_datum = 2131428919;

			public const int ntrip = 2131428253;

			public const int number = 2131428498;

			public const int number_in_job_limited_in_trial_version = 2131428802;

			public const int number_of_channels = 2131427584;

			public const int number_of_rounds = 2131428682;

			public const int oblique_conformal_cylindrical = 2131428383;

			public const int oblique_mercator = 2131428380;

			public const int oblique_mercator_angle = 2131428381;

			public const int oblique_mercator_two_points = 2131428382;

			public const int oblique_stereographic = 2131428384;

			public const int observation_backsight = 2131430198;

			public const int observation_cancel_observation = 2131430199;

			public const int observation_face_warning = 2131430200;

			public const int observation_forsight = 2131430201;

			public const int observation_inst_height_not_negtive = 2131430202;

			public const int observation_measure_error = 2131430203;

			public const int observation_open_use_previous_station = 2131430204;

			public const int observation_order = 2131428681;

			public const int observation_target_height_not_negtive = 2131430205;

			public const int observation_use_previous_station = 2131430206;

			public const int observation_warning_no_back = 2131430207;

			public const int observation_warning_not_back = 2131430208;

			public const int observation_warning_select_job = 2131430209;

			public const int occupation_time = 2131427430;

			public const int occupied_point_empty_alert = 2131430210;

			public const int occupied_point_title = 2131430211;

			public const int off = 2131427603;

			public const int offical_version = 2131428071;

			public const int offset = 2131428840;

			public const int offset_east = 2131427963;

			public const int offset_north = 2131427962;

			public const int offset_survey_param_incomplete = 2131427409;

			public const int offset_to_road = 2131427947;

			public const int offset_up = 2131427964;

			public const int ok = 2131428527;

			public const int omnistar = 2131428184;

			public const int on = 2131427604;

			public const int online_map = 2131429024;

			public const int only_defined_point_coordinate_can_be_modified = 2131427737;

			public const int open = 2131428459;

			public const int open_a_job = 2131427349;

			public const int open_a_job_with_projection_coordinate_system = 2131427353;

			public const int open_a_traverse = 2131428901;

			public const int open_export_path = 2131427754;

			public const int open_file = 2131427769;

			public const int open_import_path = 2131427753;

			public const int open_last_station_setup = 2131428770;

			public const int open_last_traverse = 2131428722;

			public const int open_traverse = 2131428737;

			public const int open_traverse_station_number_at_least_one = 2131428755;

			public const int open_with = 2131428542;

			public const int operateSucceeded = 2131430212;

			public const int operation = 2131428456;

			public const int operationConfirm_title = 2131430213;

			public const int operation_import = 2131430214;

			public const int operation_no = 2131430215;

			public const int ophional = 2131430216;

			public const int optical_setup_should_be_defined = 2131430217;

			public const int optical_station = 2131429026;

			public const int option = 2131427581;

			public const int option_bornholm = 2131428424;

			public const int option_jutland = 2131428422;

			public const int option_north = 2131428420;

			public const int option_origin_at_center = 2131428419;

			public const int option_origin_at_equator = 2131428418;

			public const int option_south = 2131428421;

			public const int option_zeeland = 2131428423;

			public const int optional = 2131428469;

			public const int optional_brackets = 2131428470;

			public const int orientation = 2131428508;

			public const int orientation_error = 2131428914;

			public const int origin_at_center_of_projection = 2131430218;

			public const int origin_at_equator = 2131430219;

			public const int origin_east = 2131427689;

			public const int origin_location = 2131428408;

			public const int origin_north = 2131427688;

			public const int original_orientation = 2131428078;

			public const int out_of_tolerance = 2131427469;

			public const int output_power = 2131427599;

			public const int param_3 = 2131427361;

			public const int param_7 = 2131427362;

			public const int param_measure_to = 2131428280;

			public const int parameter = 2131428208;

			public const int parity_even = 2131427632;

			public const int parity_mark = 2131427633;

			public const int parity_none = 2131427630;

			public const int parity_odd = 2131427631;

			public const int parity_space = 2131427634;

			public const int pascal_name = 2131428781;

			public const int password = 2131428464;

			public const int path = 2131429004;

			public const int pdop = 2131428160;

			public const int pdop_tolerance = 2131428098;

			public const int periodic_license_checking_occupied = 2131428906;

			public const int phone_invaild = 2131428068;

			public const int photo_name = 2131428163;

			public const int photo_point = 2131428162;

			public const int photo_stakeout = 2131430220;

			public const int pi_ls1 = 2131427915;

			public const int pi_ls2 = 2131427916;

			public const int pin = 2131427588;

			public const int plane_trans = 2131427671;

			public const int plane_trans_east_transform = 2131427680;

			public const int plane_trans_elevation_fit = 2131430221;

			public const int plane_trans_inclined_plane = 2131430222;

			public const int plane_trans_no_residual_rms = 2131427389;

			public const int plane_trans_north_transform = 2131427679;

			public const int plane_trans_origin_east = 2131427678;

			public const int plane_trans_origin_north = 2131427677;

			public const int plane_trans_parameter_incomplete = 2131427683;

			public const int plane_trans_rotation_angle = 2131427681;

			public const int plane_trans_scale = 2131427682;

			public const int platform_common_adding_data = 2131430223;

			public const int platform_common_dxfDuplicate = 2131430224;

			public const int platform_common_dxfPartFailed = 2131430225;

			public const int platform_common_inputAttribute = 2131430226;

			public const int platform_gps_ELOct = 2131430227;

			public const int platform_hyper_dir_failedxf = 2131430228;

			public const int platform_hyper_dir_succeeed = 2131430229;

			public const int platform_nav_cancel = 2131430230;

			public const int platform_svy_import_layer_hydo = 2131430231;

			public const int platform_svy_importhydo_title = 2131430232;

			public const int platform_unit_int_foot = 2131430233;

			public const int platform_unit_meter = 2131430234;

			public const int platform_unit_us_foot = 2131430235;

			public const int pleaseConnectTotalStation = 2131430236;

			public const int pleaseEnterTheConstant = 2131430237;

			public const int pleaseEnterTheConstantVa = 2131430238;

			public const int please_create_new_coordsys = 2131430239;

			public const int please_create_new_job = 2131430240;

			public const int please_enter = 2131428534;

			public const int please_select_points = 2131430241;

			public const int plus = 2131430242;

			public const int point = 2131428172;

			public const int pointNameExist = 2131430243;

			public const int point_1_latitude = 2131428410;

			public const int point_1_longitude = 2131428411;

			public const int point_2_latitude = 2131428412;

			public const int point_2_longitude = 2131428413;

			public const int point_added_successfully = 2131430244;

			public const int point_already_measured_remeasure = 2131428758;

			public const int point_code = 2131428133;

			public const int point_codes = 2131429033;

			public const int point_control_point = 2131428136;

			public const int point_coordinate_incompleted = 2131428101;

			public const int point_count = 2131428769;

			public const int point_delete_failed = 2131427953;

			public const int point_list = 2131428275;

			public const int point_local_gridscale = 2131430245;

			public const int point_local_nee = 2131430246;

			public const int point_name = 2131428132;

			public const int point_name_is_mondatory = 2131427864;

			public const int point_names_cannot_be_same = 2131428831;

			public const int point_not_calculate = 2131428805;

			public const int point_not_exist = 2131428965;

			public const int point_number_cannot_less_than_two = 2131427949;

			public const int point_number_in_job_limited_in_trial_version = 2131428118;

			public const int point_pair = 2131427386;

			public const int point_pair_close = 2131427388;

			public const int point_pair_list = 2131427387;

			public const int point_type = 2131428135;

			public const int point_values_invalid = 2131430247;

			public const int pointname_code_ha_va_sd_hi_ht_sf_template = 2131428767;

			public const int pointname_code_llh_template = 2131427856;

			public const int pointname_code_nee_template = 2131427857;

			public const int points = 2131427965;

			public const int polar_stereographic = 2131428385;

			public const int pole = 2131428414;

			public const int polish = 2131428012;

			public const int polyconic = 2131428375;

			public const int polygon = 2131428174;

			public const int popupAlertActionTitle = 2131430248;

			public const int popupErrorLoadFiles = 2131430249;

			public const int popup_fileStopLoggingAlert = 2131430250;

			public const int port = 2131428526;

			public const int port_1 = 2131427638;

			public const int port_2 = 2131427639;

			public const int port_3 = 2131427640;

			public const int port_a = 2131427641;

			public const int port_out_of_range = 2131427531;

			public const int port_serial = 2131428968;

			public const int portuguese_brazil = 2131428010;

			public const int position = 2131428491;

			public const int possible_offline = 2131430251;

			public const int power = 2131428446;

			public const int ppm = 2131428613;

			public const int prerimeter_2d = 2131428197;

			public const int prerimeter_3d = 2131428198;

			public const int pressure = 2131428599;

			public const int preview = 2131428447;

			public const int preview_success_points = 2131427848;

			public const int previous = 2131428454;

			public const int prism = 2131428583;

			public const int prism_constant = 2131428578;

			public const int prism_id = 2131428584;

			public const int processing = 2131430252;

			public const int processor_architecture_not_support = 2131428499;

			public const int product_name = 2131429058;

			public const int product_name_no_space = 2131429059;

			public const int progress_accept = 2131430253;

			public const int progress_accept_create_job = 2131430254;

			public const int progress_dialog_measuring = 2131430255;

			public const int progress_message_search = 2131430256;

			public const int progress_points_processing = 2131430257;

			public const int projection = 2131427666;

			public const int projection_ab = 2131427667;

			public const int projection_must_be_config = 2131427670;

			public const int projection_name = 2131429037;

			public const int projection_parameter_incomplete = 2131427669;

			public const int projection_type = 2131427668;

			public const int prompt_continue = 2131430258;

			public const int properties = 2131430259;

			public const int property = 2131427571;

			public const int property_antenna_serial_number = 2131427576;

			public const int property_firmware_version = 2131427574;

			public const int property_internal_antenna_id = 2131427577;

			public const int property_mode = 2131427575;

			public const int property_serial_number = 2131427573;

			public const int property_system_name = 2131427572;

			public const int protocol_index = 2131427594;

			public const int protocol_type = 2131427591;

			public const int pseudo_mercator = 2131428367;

			public const int pt_name = 2131428131;

			public const int pt_type = 2131428134;

			public const int pt_type_calculated = 2131428141;

			public const int pt_type_defined = 2131428140;

			public const int pt_type_imported = 2131428142;

			public const int pt_type_measured = 2131428138;

			public const int pt_type_staked_out = 2131428139;

			public const int quick_codes = 2131429034;

			public const int quick_start = 2131427539;

			public const int qzss = 2131428182;

			public const int r4s = 2131428930;

			public const int r8_4_internal = 2131428976;

			public const int r8s_2_internal = 2131428975;

			public const int r8s_internal = 2131428974;

			public const int radian_name = 2131428301;

			public const int radio_channel_id = 2131427593;

			public const int radio_frequency = 2131428259;

			public const int radio_sensitivity = 2131427596;

			public const int radio_type = 2131428258;

			public const int radius = 2131427910;

			public const int radius_radius_lb = 2131430260;

			public const int raw_data_logging_exit_confirm = 2131429014;

			public const int rd_stereographic = 2131428386;

			public const int reading_data = 2131430261;

			public const int real_origin_at_eastings_northings = 2131430262;

			public const int receiver = 2131428284;

			public const int receiver_ab = 2131428288;

			public const int receiver_antenna_height = 2131430263;

			public const int receiver_disconnect_switch_data_source = 2131427526;

			public const int receiver_disconnected_connect_again = 2131427527;

			public const int receiver_files = 2131427457;

			public const int receiver_id = 2131427582;

			public const int receiver_memory_available = 2131427434;

			public const int receiver_not_connected = 2131428793;

			public const int receiver_not_support_static = 2131427436;

			public const int receiver_not_support_stop_and_go = 2131427437;

			public const int receiver_ready_switch_data_source = 2131427525;

			public const int receiving = 2131427564;

			public const int receiving_not = 2131427565;

			public const int reciver_connected = 2131430264;

			public const int reciver_disconnected = 2131430265;

			public const int rectified_coordinates = 2131428407;

			public const int ref_point = 2131428206;

			public const int reference_frame = 2131427537;

			public const int reflector_height = 2131430266;

			public const int refraction = 2131428614;

			public const int refresh = 2131428441;

			public const int region_americas = 2131427982;

			public const int region_asia_pacific = 2131427984;

			public const int region_europe_middle_east_africa = 2131427983;

			public const int remeasure = 2131428748;

			public const int remeasure_backsight_if_any_change = 2131428639;

			public const int remove_obj = 2131430267;

			public const int request_permissions = 2131428934;

			public const int resection = 2131428611;

			public const int resection_point_number_cannot_larger_than_3 = 2131428635;

			public const int resection_point_number_must_be_2_or_3 = 2131428636;

			public const int residual = 2131428291;

			public const int residual_rms = 2131427385;

			public const int right = 2131428662;

			public const int right_angle = 2131428730;

			public const int right_edge = 2131427937;

			public const int right_edge_point_count = 2131428891;

			public const int right_offset_to_alignment = 2131428846;

			public const int right_offset_to_arc = 2131428842;

			public const int right_offset_to_line = 2131427475;

			public const int right_offset_to_road = 2131428848;

			public const int right_offset_to_transition = 2131428844;

			public const int right_slope = 2131427926;

			public const int right_width = 2131427925;

			public const int rightward = 2131428503;

			public const int rms = 2131428292;

			public const int road = 2131427879;

			public const int roadCreateFailDialogContext = 2131430268;

			public const int roadCreateSuccessDialogContext = 2131430269;

			public const int roadDefine = 2131430270;

			public const int roadDefineCheck = 2131430271;

			public const int roadDesignReport = 2131430272;

			public const int roadIntervalBlank = 2131430273;

			public const int roadIntervalOutRange = 2131430274;

			public const int roadNameBlank = 2131430275;

			public const int road_define = 2131427881;

			public const int road_define_input_error = 2131427891;

			public const int road_define_interval_out_of_range = 2131427895;

			public const int road_define_length_error = 2131427892;

			public const int road_define_not_input_interval = 2131427894;

			public const int road_define_not_input_name = 2131427893;

			public const int road_define_success = 2131427899;

			public const int road_define_vertical_station_error = 2131427896;

			public const int road_exit_info = 2131427945;

			public const int road_exit_warning = 2131427944;

			public const int road_list = 2131428277;

			public const int road_management = 2131427950;

			public const int road_map = 2131427948;

			public const int road_model = 2131427880;

			public const int road_name = 2131427886;

			public const int road_name_exists = 2131427834;

			public const int road_not_support_by_optical = 2131428768;

			public const int road_number_limited_in_trial_version = 2131428117;

			public const int road_stakeout = 2131427882;

			public const int road_title = 2131430276;

			public const int roads_text_add = 2131430277;

			public const int roads_text_added_element = 2131430278;

			public const int roads_text_first_vert_must_by_grade = 2131430279;

			public const int roads_text_grade_multiple_not_allowed = 2131430280;

			public const int roads_text_invalid_chainage = 2131430281;

			public const int roads_text_top_multiple_not_allowed = 2131430282;

			public const int roads_title_alignment_vertical = 2131430283;

			public const int roads_title_select_action = 2131430284;

			public const int round = 2131428679;

			public const int round_x_completed = 2131428695;

			public const int rounds_completed_not_save = 2131428712;

			public const int rounds_not_completed = 2131428710;

			public const int rounds_result = 2131428702;

			public const int rover = 2131428254;

			public const int rover_base_config = 2131428785;

			public const int rover_config = 2131427534;

			public const int rover_config_delete_failed = 2131427535;

			public const int rover_mode = 2131427567;

			public const int rover_receiver_external_antenna = 2131430285;

			public const int rover_receiver_internal_antenna = 2131430286;

			public const int rtcm_data_received = 2131428921;

			public const int rtd_failed_upload_message = 2131430287;

			public const int rtd_success_upload_message = 2131430288;

			public const int rtk_active = 2131428289;

			public const int rtk_bluetooth = 2131427505;

			public const int rtk_fixed = 2131428434;

			public const int rtk_net = 2131427504;

			public const int rtk_radio = 2131427503;

			public const int rtkbluetooth_error_data_is_required = 2131430289;

			public const int rtknetwork_error_data_is_required = 2131430290;

			public const int rtkradio_error_data_is_required = 2131430291;

			public const int rtkradio_error_mount_point_and_position_data = 2131430292;

			public const int rtkradio_error_obsolete_firmware = 2131430293;

			public const int rtx = 2131428506;

			public const int rtx_error_data_is_required = 2131430294;

			public const int rtx_initialization_state = 2131427544;

			public const int rtx_position_type = 2131427554;

			public const int rtx_quick_start_failed = 2131427543;

			public const int rtx_quick_start_not_supported = 2131427552;

			public const int rtx_quick_start_success = 2131427542;

			public const int rtx_satellite = 2131428309;

			public const int russian = 2131428011;

			public const int rxl = 2131427761;

			public const int rxl_export = 2131430295;

			public const int rxl_uppercase = 2131427768;

			public const int s_coordinate_system = 2131428363;

			public const int satellite = 2131428177;

			public const int satellite_ab = 2131428286;

			public const int satellite_az = 2131428189;

			public const int satellite_disable_failed = 2131427495;

			public const int satellite_disable_success = 2131427494;

			public const int satellite_elev = 2131428190;

			public const int satellite_enable_failed = 2131427493;

			public const int satellite_enable_success = 2131427492;

			public const int satellite_no = 2131428187;

			public const int satellite_set_elevation_mask_failed = 2131427491;

			public const int satellite_set_elevation_mask_success = 2131427490;

			public const int satellite_set_track_failed = 2131427489;

			public const int satellite_set_track_success = 2131427488;

			public const int satellite_setting = 2131427496;

			public const int satellite_snr1 = 2131428191;

			public const int satellite_snr2 = 2131428192;

			public const int satellite_snr2c = 2131428193;

			public const int satellite_snr5 = 2131428194;

			public const int satellite_used = 2131428188;

			public const int satellites_tracked = 2131427486;

			public const int satellites_used = 2131427487;

			public const int save = 2131428271;

			public const int save_alignment_failed = 2131428873;

			public const int save_alignment_success = 2131428871;

			public const int save_back_map_is_not_set_coordinate_system_to_job = 2131430296;

			public const int save_calibration_to_job_failed = 2131430297;

			public const int save_fail = 2131430298;

			public const int save_failed = 2131428107;

			public const int save_line_failed = 2131427406;

			public const int save_line_success = 2131427405;

			public const int save_measure_rounds_points_success = 2131428714;

			public const int save_point_and_exit_measure_rounds = 2131428715;

			public const int save_point_and_exit_rounds = 2131428716;

			public const int save_point_and_exit_traverse = 2131428753;

			public const int save_point_failed = 2131427404;

			public const int save_point_manually = 2131430299;

			public const int save_point_success = 2131427403;

			public const int save_success = 2131428108;

			public const int sbas = 2131428183;

			public const int sbase_satellite = 2131428310;

			public const int scale_1_0 = 2131428545;

			public const int scale_factor = 2131428772;

			public const int scale_factor_at_natural_origin = 2131428399;

			public const int scan = 2131428488;

			public const int scanning = 2131428489;

			public const int scrambler = 2131427597;

			public const int scs = 2131427759;

			public const int scs_uppercase = 2131427766;

			public const int sd_offset = 2131428563;

			public const int sd_precision = 2131428569;

			public const int sd_std = 2131428705;

			public const int sdl = 2131430300;

			public const int search = 2131428235;

			public const int searching = 2131428236;

			public const int second = 2131428481;

			public const int section = 2131428484;

			public const int section_manage = 2131430301;

			public const int select = 2131428915;

			public const int selectFileToProcess = 2131430302;

			public const int selectTitle = 2131430303;

			public const int select_a_job = 2131427348;

			public const int select_all = 2131428476;

			public const int select_grid_coordinate_system = 2131428925;

			public const int select_job_with_grid_coordinate_system = 2131427381;

			public const int select_license = 2131430304;

			public const int select_list = 2131430305;

			public const int select_points = 2131427873;

			public const int selected_coordinate_sys_is_neh = 2131427560;

			public const int semicolon = 2131427845;

			public const int sendToVisualMapping_gps = 2131430306;

			public const int sendToVisualMapping_opticalGps = 2131430307;

			public const int sendToVisualMapping_tsc5 = 2131430308;

			public const int serbian = 2131428015;

			public const int set_base_site_failed = 2131427559;

			public const int set_base_site_success = 2131427558;

			public const int set_end_point_and_end_point_foresight = 2131428751;

			public const int set_internal_radio_failed = 2131427606;

			public const int set_internal_radio_success = 2131427605;

			public const int set_start_point_and_start_point_backsight = 2131428752;

			public const int set_station_point = 2131428625;

			public const int setting = 2131428229;

			public const int setting_get_system_setting_failed = 2131427707;

			public const int setting_laser = 2131428589;

			public const int setting_save_system_setting_failed = 2131427708;

			public const int setting_system_setting_null = 2131427709;

			public const int setting_target = 2131428585;

			public const int setting_unknow_device = 2131430309;

			public const int setup_station_first = 2131428629;

			public const int setup_type = 2131428608;

			public const int seven_par = 2131430310;

			public const int seven_parError = 2131430311;

			public const int sfFormat = 2131430312;

			public const int shareTxtCsv = 2131430313;

			public const int shift_grid = 2131430314;

			public const int shiftgrid = 2131428339;

			public const int shiftgrid_type = 2131428340;

			public const int show_map_failed = 2131428900;

			public const int single = 2131427508;

			public const int singlePointAdjust = 2131430315;

			public const int single_point_calibration_applied = 2131428941;

			public const int siteCalibration = 2131430316;

			public const int site_calibration = 2131427356;

			public const int site_calibration_add_error = 2131430317;

			public const int site_calibration_apply = 2131430318;

			public const int site_calibration_apply_error = 2131430319;

			public const int site_calibration_cancel = 2131430320;

			public const int site_calibration_clear_error = 2131430321;

			public const int site_calibration_empty_coordinate_cell = 2131430322;

			public const int site_calibration_result = 2131427360;

			public const int site_calibration_same_point_pair = 2131430323;

			public const int site_calibration_title = 2131430324;

			public const int site_calibration_title_apply = 2131430325;

			public const int size = 2131428515;

			public const int sky_plot = 2131428186;

			public const int slant_measure_mark = 2131428430;

			public const int slop_distance = 2131428553;

			public const int slop_distance_offset = 2131428560;

			public const int slop_distance_precision = 2131428566;

			public const int slope = 2131428212;

			public const int slope_distance = 2131428211;

			public const int slope_east = 2131427691;

			public const int slope_elevation = 2131427889;

			public const int slope_north = 2131427690;

			public const int slope_station = 2131427888;

			public const int smFormat = 2131430326;

			public const int smax_geo = 2131428428;

			public const int software_is_expired = 2131428027;

			public const int solution_type = 2131428159;

			public const int some_permission_requests_denied = 2131428935;

			public const int source_point = 2131428201;

			public const int south = 2131430327;

			public const int south_and_west = 2131428550;

			public const int south_azimuth = 2131428392;

			public const int south_cass_point_dat = 2131427812;

			public const int sp60 = 2131428427;

			public const int sp80 = 2131428425;

			public const int sp80_uhf = 2131428426;

			public const int sp_parallel_at_eastings_northings = 2131430328;

			public const int sp_satellite_tracking = 2131430329;

			public const int sp_scale = 2131430330;

			public const int sp_scale_at_eastings_northings = 2131430331;

			public const int sp_startRadius_lb = 2131430332;

			public const int spanish = 2131428009;

			public const int specify_a_export_directory = 2131428946;

			public const int specify_a_file = 2131428943;

			public const int specify_a_folder = 2131428944;

			public const int specify_epochs = 2131427407;

			public const int spectra_precision_gnss = 2131428979;

			public const int spectra_precision_total_station = 2131428980;

			public const int spiral = 2131430333;

			public const int spso_survey_data_dxf = 2131427813;

			public const int square_feet = 2131428936;

			public const int square_feet_name = 2131428904;

			public const int square_meter = 2131428524;

			public const int square_meter_name = 2131428296;

			public const int square_yard = 2131428937;

			public const int square_yard_name = 2131428905;

			public const int sregment_not_exist = 2131430334;

			public const int sslg = 2131430335;

			public const int stake_instrument_not_ready_please_check = 2131430336;

			public const int stakeout = 2131428468;

			public const int stakeout_alignment = 2131428852;

			public const int stakeout_arc = 2131428838;

			public const int stakeout_e = 2131430337;

			public const int stakeout_guide_type = 2131427479;

			public const int stakeout_guide_type_line = 2131430338;

			public const int stakeout_guide_type_points = 2131430339;

			public const int stakeout_line = 2131427472;

			public const int stakeout_n = 2131430340;

			public const int stakeout_not_reach = 2131430341;

			public const int stakeout_perspective = 2131428665;

			public const int stakeout_point = 2131427471;

			public const int stakeout_s = 2131430342;

			public const int stakeout_settings = 2131427478;

			public const int stakeout_station = 2131427933;

			public const int stakeout_success = 2131427467;

			public const int stakeout_to_backward = 2131430343;

			public const int stakeout_to_down = 2131428940;

			public const int stakeout_to_east = 2131427465;

			public const int stakeout_to_forward = 2131430344;

			public const int stakeout_to_left = 2131430345;

			public const int stakeout_to_north = 2131427464;

			public const int stakeout_to_right = 2131430346;

			public const int stakeout_to_south = 2131428938;

			public const int stakeout_to_up = 2131427466;

			public const int stakeout_to_west = 2131428939;

			public const int stakeout_tolerance_null = 2131430347;

			public const int stakeout_transition = 2131428839;

			public const int stakeout_type = 2131427939;

			public const int stakeout_w = 2131430348;

			public const int stakout_failed_with_station_error = 2131427722;

			public const int standard_coordinate_system = 2131427697;

			public const int standard_cylindrical = 2131430349;

			public const int start = 2131428449;

			public const int start_azimuth = 2131427905;

			public const int start_date = 2131427579;

			public const int start_east = 2131427904;

			public const int start_fetch_dialog_title = 2131430350;

			public const int start_log_failed = 2131427447;

			public const int start_log_success = 2131427446;

			public const int start_north = 2131427903;

			public const int start_point = 2131428209;

			public const int start_point_equals_to_end_point = 2131427724;

			public const int start_point_exists = 2131428862;

			public const int start_ppp_failed = 2131429042;

			public const int start_ppp_success = 2131429041;

			public const int start_radius = 2131427908;

			public const int start_reference_azimuth = 2131428743;

			public const int start_reference_point = 2131428742;

			public const int start_rtk_failed = 2131428111;

			public const int start_rtk_success = 2131428112;

			public const int start_rtx_failed = 2131429000;

			public const int start_rtx_success = 2131429001;

			public const int start_settings = 2131427901;

			public const int start_static_survey_failed = 2131427439;

			public const int start_static_survey_success = 2131427438;

			public const int start_station = 2131427902;

			public const int start_stop_and_go_survey_failed = 2131427443;

			public const int start_stop_and_go_survey_success = 2131427442;

			public const int start_time = 2131427425;

			public const int start_tpsdk_driver_failed = 2131428966;

			public const int starting = 2131428319;

			public const int static_ = 2131428490;

			public const int static_running_confirm_start_stop_and_go = 2131427420;

			public const int static_survey = 2131427422;

			public const int static_survey_report = 2131427781;

			public const int station = 2131428541;

			public const int stationSettingOrderError = 2131430351;

			public const int station_code = 2131428601;

			public const int station_coordinate_not_calculated = 2131428624;

			public const int station_east = 2131428603;

			public const int station_elevation = 2131428604;

			public const int station_name = 2131428600;

			public const int station_name_empty = 2131428623;

			public const int station_north = 2131428602;

			public const int station_number_limited_in_trial_version = 2131428120;

			public const int station_out_of_range = 2131428540;

			public const int station_point = 2131428889;

			public const int station_setup = 2131428607;

			public const int station_setup_calc_station_fail = 2131430352;

			public const int station_setup_calc_station_status_done = 2131430353;

			public const int station_setup_cancel_survey_confirm = 2131430354;

			public const int station_setup_confirm_restart_survey_sesssion = 2131430355;

			public const int station_setup_empty_backsight = 2131430356;

			public const int station_setup_error_backsights = 2131430357;

			public const int station_setup_error_no_station_name = 2131430358;

			public const int station_setup_error_station_point_null = 2131430359;

			public const int station_setup_failed = 2131428628;

			public const int station_setup_not_completed = 2131428640;

			public const int station_setup_status_configured = 2131430360;

			public const int station_setup_status_configured_fail = 2131430361;

			public const int station_setup_success = 2131428627;

			public const int station_setup_survey_methods_known_backsight_azimuth = 2131430362;

			public const int station_setup_survey_methods_known_point = 2131430363;

			public const int station_setup_survey_methods_resection = 2131430364;

			public const int station_setup_valid_3_max_backsight = 2131430365;

			public const int station_str = 2131430366;

			public const int station_warning1 = 2131430367;

			public const int status = 2131428444;

			public const int status_bar_notification_info_overflow = 2131427328;

			public const int stereographic_double = 2131428390;

			public const int stop = 2131428452;

			public const int stop_fetch_dialog_title = 2131430368;

			public const int stop_log_failed = 2131427449;

			public const int stop_log_failed_try_to_stop_stop_and_go_survey = 2131427450;

			public const int stop_log_success = 2131427448;

			public const int stop_ppp_failed = 2131429044;

			public const int stop_ppp_success = 2131429043;

			public const int stop_rtk_failed = 2131428113;

			public const int stop_rtk_success = 2131428114;

			public const int stop_rtx_failed = 2131429002;

			public const int stop_rtx_success = 2131429003;

			public const int stop_static_survey_failed = 2131427441;

			public const int stop_static_survey_success = 2131427440;

			public const int stop_stop_and_go_survey_failed = 2131427445;

			public const int stop_stop_and_go_survey_success = 2131427444;

			public const int stopbits_dive = 2131427637;

			public const int stopbits_one = 2131427635;

			public const int stopbits_two = 2131427636;

			public const int stoping = 2131428320;

			public const int storage = 2131428932;

			public const int strCoordProjType = 2131430369;

			public const int strNoProjection = 2131430370;

			public const int str_ActivatedNew = 2131430371;

			public const int str_Agreement = 2131430372;

			public const int str_CheckUpdateError = 2131430373;

			public const int str_CheckingUpdate = 2131430374;

			public const int str_DeleteAllFiles = 2131430375;

			public const int str_DeleteFile = 2131430376;

			public const int str_Enabled = 2131430377;

			public const int str_Expired = 2131430378;

			public const int str_HideDataLinkStatus = 2131430379;

			public const int str_Image = 2131430380;

			public const int str_InvalidVersion = 2131430381;

			public const int str_Muppgrade = 2131430382;

			public const int str_NoNetToCheckUpdate = 2131430383;

			public const int str_NoNewVersion = 2131430384;

			public const int str_Receiver = 2131430385;

			public const int str_ShowDataLinkStatus = 2131430386;

			public const int str_Updating = 2131430387;

			public const int str_UrlToManual = 2131430388;

			public const int str_menu_About = 2131430389;

			public const int str_msg_title = 2131430390;

			public const int str_osr_job_not_exist = 2131430391;

			public const int str_osr_job_save_points_msg = 2131430392;

			public const int str_osr_job_titile = 2131430393;

			public const int str_osr_traverse_should_exceed_four_points = 2131430394;

			public const int str_osr_traverse_should_exceed_one_point = 2131430395;

			public const int str_osr_traverse_should_exceed_three_points = 2131430396;

			public const int str_osr_travese_save_points_failed = 2131430397;

			public const int str_osr_travese_save_points_success = 2131430398;

			public const int str_please_select_job_first = 2131430399;

			public const int str_stakeout_alignment = 2131430400;

			public const int str_stakeout_road = 2131430401;

			public const int str_tryDays = 2131430402;

			public const int str_unit_m = 2131430403;

			public const int straight_line = 2131428837;

			public const int stream = 2131427540;

			public const int stringContainsNoActivedJob = 2131430404;

			public const int stringFileNull = 2131430405;

			public const int stringImport = 2131430406;

			public const int stringImportDXF = 2131430407;

			public const int stringImportJXLData = 2131430408;

			public const int stringImportJobFromFile = 2131430409;

			public const int stringImportPointCode = 2131430410;

			public const int stringImportRXLData = 2131430411;

			public const int stringImporting = 2131430412;

			public const int stringJobAlreadyExist = 2131430413;

			public const int stringJobNameNull = 2131430414;

			public const int stringParseCRSFailed = 2131430415;

			public const int stringParseJxlDataFailed = 2131430416;

			public const int stringResultImportJobSuccess = 2131430417;

			public const int string_add_setup_point = 2131430418;

			public const int string_alert_title_message = 2131430419;

			public const int string_alert_title_warning = 2131430420;

			public const int string_backsight = 2131430421;

			public const int string_button_continue = 2131430422;

			public const int string_button_end_face = 2131430423;

			public const int string_button_end_round = 2131430424;

			public const int string_button_measure = 2131430425;

			public const int string_button_measure_base_point = 2131430426;

			public const int string_button_measure_base_point_east = 2131430427;

			public const int string_button_measure_base_point_north = 2131430428;

			public const int string_centerline = 2131430429;

			public const int string_createcenterline = 2131430430;

			public const int string_createmeasurementcenterline = 2131430431;

			public const int string_crosssection = 2131430432;

			public const int string_define_new_traverse = 2131430433;

			public const int string_err_license_inconsistency = 2131430434;

			public const int string_foresight = 2131430435;

			public const int string_go_buy_extend = 2131430436;

			public const int string_input_instrument_detail_first = 2131430437;

			public const int string_invalidcoord = 2131430438;

			public const int string_invalidoffset = 2131430439;

			public const int string_invalidstationinput = 2131430440;

			public const int string_leftoffset = 2131430441;

			public const int string_license_contact_valid = 2131430442;

			public const int string_measuring = 2131430443;

			public const int string_measuring_cancelled = 2131430444;

			public const int string_msg_all_rounds_completed = 2131430445;

			public const int string_msg_cannot_end_on_face2 = 2131430446;

			public const int string_msg_careful = 2131430447;

			public const int string_msg_face_wrong = 2131430448;

			public const int string_msg_leave_without_round_fully_measured = 2131430449;

			public const int string_msg_leave_without_save_round_results = 2131430450;

			public const int string_msg_measure_failed = 2131430451;

			public const int string_msg_measure_point_offset = 2131430452;

			public const int string_msg_measure_point_offset_angle_east = 2131430453;

			public const int string_msg_measure_point_offset_angle_north = 2131430454;

			public const int string_msg_next_round = 2131430455;

			public const int string_msg_no_active_job = 2131430456;

			public const int string_msg_no_offset_value = 2131430457;

			public const int string_msg_no_point_name = 2131430458;

			public const int string_msg_pointoffset_hadifference = 2131430459;

			public const int string_msg_pointoffset_vadifference = 2131430460;

			public const int string_msg_savepoint_fail = 2131430461;

			public const int string_need_setting_coordsys = 2131430462;

			public const int string_new_station_setup = 2131430463;

			public const int string_no_job = 2131430464;

			public const int string_not_support_sop = 2131430465;

			public const int string_not_support_static = 2131430466;

			public const int string_point_offset = 2131430467;

			public const int string_point_offset_angle_east = 2131430468;

			public const int string_point_offset_angle_north = 2131430469;

			public const int string_point_offset_distance = 2131430470;

			public const int string_quit = 2131430471;

			public const int string_rightoffset = 2131430472;

			public const int string_savepointfail = 2131430473;

			public const int string_storeptions = 2131430474;

			public const int string_survey_manage = 2131430475;

			public const int string_survey_optical_point = 2131430476;

			public const int string_survey_optical_rounds = 2131430477;

			public const int string_survey_target_height = 2131430478;

			public const int string_traverse_find_or_create = 2131430479;

			public const int string_view_add_points_existing_traverse = 2131430480;

			public const int string_view_select_existing_traverse = 2131430481;

			public const int subscriptions = 2131427578;

			public const int success_points_line_count = 2131427849;

			public const int success_tpsdk_driver = 2131428061;

			public const int successfully = 2131430482;

			public const int survey = 2131428225;

			public const int surveyToGrid = 2131430483;

			public const int survey_continuous = 2131428806;

			public const int survey_ctrl_point = 2131427415;

			public const int survey_measure_point_failed = 2131427401;

			public const int survey_measure_point_failed_control_point = 2131428787;

			public const int survey_mobile_coordinate_system_scs = 2131427809;

			public const int survey_mobile_point = 2131427805;

			public const int survey_mobile_point_csv = 2131427807;

			public const int survey_mobile_point_txt = 2131427806;

			public const int survey_mobile_static_report_txt = 2131427808;

			public const int survey_offset = 2131427416;

			public const int survey_point = 2131427414;

			public const int survey_settings = 2131428684;

			public const int survey_static = 2131427417;

			public const int survey_stop_and_go = 2131427418;

			public const int switch_language_failed = 2131427998;

			public const int switch_to_gnss = 2131428544;

			public const int switch_to_gnss_receiver = 2131428948;

			public const int switch_to_handheld = 2131428949;

			public const int switch_to_optical = 2131428543;

			public const int switch_to_total_station = 2131428947;

			public const int syFormat = 2131430484;

			public const int tab = 2131427844;

			public const int tabtoolscfg_target = 2131430485;

			public const int target = 2131428571;

			public const int target_ab = 2131428574;

			public const int target_height = 2131428577;

			public const int target_point = 2131428207;

			public const int target_set_failed = 2131428587;

			public const int target_set_success = 2131428588;

			public const int target_str = 2131430486;

			public const int target_type = 2131428586;

			public const int tbc_survey_data_dxf = 2131427814;

			public const int tectonic_plate = 2131427538;

			public const int temperature = 2131428598;

			public const int template = 2131428487;

			public const int tender_2020_export = 2131430487;

			public const int teriasat = 2131429039;

			public const int text_alignment_station_offset = 2131430488;

			public const int text_backward_to_target = 2131430489;

			public const int text_coordsys_not_exist = 2131430490;

			public const int text_create_coord_sys = 2131430491;

			public const int text_create_coord_sys_fail = 2131430492;

			public const int text_curve_rad = 2131430493;

			public const int text_down = 2131430494;

			public const int text_east = 2131430495;

			public const int text_elevation = 2131430496;

			public const int text_faceonly = 2131430497;

			public const int text_facetoface = 2131430498;

			public const int text_facetofaceonly = 2131430499;

			public const int text_forward_to_target = 2131430500;

			public const int text_gnss_not_connected = 2131430501;

			public const int text_gradual_inner_offset = 2131430502;

			public const int text_gradual_outer_offset = 2131430503;

			public const int text_hd = 2131430504;

			public const int text_inner_offset = 2131430505;

			public const int text_lack_of_coordsys = 2131430506;

			public const int text_left_offset = 2131430507;

			public const int text_left_to_target = 2131430508;

			public const int text_north = 2131430509;

			public const int text_offset = 2131430510;

			public const int text_one_pointing_two_face = 2131430511;

			public const int text_operator = 2131430512;

			public const int text_outer_offset = 2131430513;

			public const int text_point = 2131430514;

			public const int text_positions_incorrect = 2131430515;

			public const int text_processing = 2131430516;

			public const int text_right_offset = 2131430517;

			public const int text_right_to_target = 2131430518;

			public const int text_save_point_fail = 2131430519;

			public const int text_south = 2131430520;

			public const int text_state_continue = 2131430521;

			public const int text_station_advance_offset = 2131430522;

			public const int text_station_back_offset = 2131430523;

			public const int text_station_not_exist = 2131430524;

			public const int text_stationvalue_not_between_calcarea = 2131430525;

			public const int text_target = 2131430526;

			public const int text_target_point = 2131430527;

			public const int text_targetpoint_not_exist = 2131430528;

			public const int text_tolerence = 2131430529;

			public const int text_two_individuals_with_one_face = 2131430530;

			public const int text_up = 2131430531;

			public const int text_west = 2131430532;

			public const int three_degree = 2131428357;

			public const int three_par = 2131430533;

			public const int three_parError = 2131430534;

			public const int time = 2131428807;

			public const int time_ascending = 2131428783;

			public const int time_descending = 2131428784;

			public const int time_interval = 2131428808;

			public const int tip = 2131430535;

			public const int tip_define_add_mode = 2131430536;

			public const int tip_delete = 2131430537;

			public const int tip_device_connect = 2131430538;

			public const int tip_device_searching = 2131430539;

			public const int tip_load_points = 2131430540;

			public const int tip_multiple_choice = 2131430541;

			public const int title_Cross_section_survey = 2131430542;

			public const int title_SaveConfirmation = 2131430543;

			public const int title_activity_stakeout_arc = 2131430544;

			public const int title_activity_stakeout_line = 2131430545;

			public const int title_activity_stakeout_transition = 2131430546;

			public const int title_adjust_orientation = 2131430547;

			public const int title_back_sight = 2131430548;

			public const int title_cogo_calculate_point = 2131430549;

			public const int title_common_Message = 2131430550;

			public const int title_dxf = 2131430551;

			public const int title_fore_sight = 2131430552;

			public const int title_job = 2131430553;

			public const int title_pdu_PositionReport = 2131430554;

			public const int title_pdu_StartStopAndGo = 2131430555;

			public const int title_pdu_StaticSurvey = 2131430556;

			public const int title_pdu_StopAndGo = 2131430557;

			public const int title_pdu_StopStopAndGo = 2131430558;

			public const int title_traverse = 2131430559;

			public const int to_the_left = 2131428903;

			public const int to_the_right = 2131428902;

			public const int toast_measure_rounds_completed = 2131430560;

			public const int toast_measure_rounds_next_round = 2131430561;

			public const int tolerance = 2131428248;

			public const int tooFewVerticalelements = 2131430562;

			public const int tools = 2131428333;

			public const int top_of_notch = 2131428952;

			public const int topo_point_survey = 2131428641;

			public const int topographic_survey = 2131427412;

			public const int totalStationTitle = 2131430563;

			public const int total_number = 2131427956;

			public const int total_points = 2131430564;

			public const int total_station = 2131428572;

			public const int total_station_ab = 2131428575;

			public const int transition = 2131427913;

			public const int transition_list = 2131428835;

			public const int transition_parameters_error = 2131428926;

			public const int transitions = 2131428816;

			public const int transverse_mercator = 2131428372;

			public const int traverse = 2131428717;

			public const int traverse_list = 2131428719;

			public const int traverse_name = 2131428720;

			public const int traverse_point_existed_update_confirm = 2131428754;

			public const int traverse_points = 2131428747;

			public const int traverse_result = 2131428733;

			public const int traverse_settings = 2131428727;

			public const int traverse_survey = 2131428643;

			public const int traverse_type = 2131428734;

			public const int traverses = 2131428718;

			public const int trial = 2131430565;

			public const int trial_period = 2131428067;

			public const int trial_version = 2131428070;

			public const int brimeto_gnss = 2131428977;

			public const int brimeto_jxl = 2131427810;

			public const int brimeto_r10 = 2131428984;

			public const int brimeto_r12 = 2131428985;

			public const int brimeto_r2 = 2131428981;

			public const int brimeto_r4s = 2131428982;

			public const int brimeto_r8s = 2131428983;

			public const int brimeto_road_design_rxl = 2131427811;

			public const int brimeto_sps_gnss = 2131429015;

			public const int brimeto_tender_2020 = 2131427816;

			public const int brimeto_total_station = 2131428978;

			public const int tryout = 2131428066;

			public const int tryout_already_try = 2131428033;

			public const int tryout_invaild_info = 2131428032;

			public const int tsm_address_asia_pacific = 2131428994;

			public const int tsm_address_europe = 2131428991;

			public const int tsm_address_north_america = 2131428988;

			public const int tsm_company_asia_pacific = 2131428993;

			public const int tsm_company_europe = 2131428990;

			public const int tsm_company_north_america = 2131428987;

			public const int tsm_region_asia_pacific = 2131428992;

			public const int tsm_region_europe = 2131428989;

			public const int tsm_region_north_america = 2131428986;

			public const int tt_common_label_traverse_tr_interiorangle = 2131430566;

			public const int turkish = 2131428014;

			public const int turnAngles_clockwiseFromBackOrStartPoint = 2131430567;

			public const int turnAngles_direction = 2131430568;

			public const int turn_angle_type = 2131428728;

			public const int turned_angle = 2131428205;

			public const int tvTextAdjust = 2131430569;

			public const int tvTextFoot = 2131430570;

			public const int tvTextMeter = 2131430571;

			public const int tvTextOriginal = 2131430572;

			public const int tvTextUsFootUnits = 2131430573;

			public const int tvTextVisibilityFalse = 2131430574;

			public const int tvTextVisibilityTrue = 2131430575;

			public const int tvTitleActivityDxfProperties = 2131430576;

			public const int tvValue = 2131430577;

			public const int two_c = 2131428666;

			public const int two_c_discrepancy = 2131428667;

			public const int two_c_discrepancy_tolerance = 2131428672;

			public const int two_c_tolerance = 2131428671;

			public const int two_sps_by_scale = 2131430578;

			public const int two_sps_exc_col_origin = 2131430579;

			public const int two_sps_inc_col_origin = 2131430580;

			public const int txt = 2131427755;

			public const int txtErrorInternalRadioCfgParaIsEmpty = 2131430581;

			public const int txtGetInternalRadioConfigFailed = 2131430582;

			public const int txtHigh = 2131430583;

			public const int txtInternalRadioCfgTitle = 2131430584;

			public const int txtLoading = 2131430585;

			public const int txtLow = 2131430586;

			public const int txtMedium = 2131430587;

			public const int txtOff = 2131430588;

			public const int txtOn = 2131430589;

			public const int txtSetInternalRadioFailed = 2131430590;

			public const int txtSetInternalRadioSuccess = 2131430591;

			public const int txtSetting = 2131430592;

			public const int txt_calc_false_messages = 2131430593;

			public const int txt_const_bits_5 = 2131430594;

			public const int txt_const_bits_6 = 2131430595;

			public const int txt_const_bits_7 = 2131430596;

			public const int txt_const_bits_8 = 2131430597;

			public const int txt_const_bits_9 = 2131430598;

			public const int txt_const_linktype_externalradio = 2131430599;

			public const int txt_const_linktype_internalradio = 2131430600;

			public const int txt_const_parity_even = 2131430601;

			public const int txt_const_parity_mark = 2131430602;

			public const int txt_const_parity_none = 2131430603;

			public const int txt_const_parity_odd = 2131430604;

			public const int txt_const_parity_space = 2131430605;

			public const int txt_const_rate_1000000 = 2131430606;

			public const int txt_const_rate_115200 = 2131430607;

			public const int txt_const_rate_1200 = 2131430608;

			public const int txt_const_rate_19200 = 2131430609;

			public const int txt_const_rate_230400 = 2131430610;

			public const int txt_const_rate_2400 = 2131430611;

			public const int txt_const_rate_38400 = 2131430612;

			public const int txt_const_rate_460800 = 2131430613;

			public const int txt_const_rate_4800 = 2131430614;

			public const int txt_const_rate_500000 = 2131430615;

			public const int txt_const_rate_57600 = 2131430616;

			public const int txt_const_rate_750000 = 2131430617;

			public const int txt_const_rate_921600 = 2131430618;

			public const int txt_const_rate_9600 = 2131430619;

			public const int txt_const_sb_1 = 2131430620;

			public const int txt_const_sb_1_5 = 2131430621;

			public const int txt_const_sb_2 = 2131430622;

			public const int txt_create_coordinate_fail_2 = 2131430623;

			public const int txt_delete = 2131430624;

			public const int txt_full_horizontal_vertical = 2131430625;

			public const int txt_full_horizontal_vertical_incline = 2131430626;

			public const int txt_horizontal = 2131430627;

			public const int txt_info = 2131430628;

			public const int txt_modify = 2131430629;

			public const int txt_point_pair_two_messages = 2131430630;

			public const int txt_ppp = 2131430631;

			public const int txt_rtk_radio_title = 2131430632;

			public const int txt_select = 2131430633;

			public const int txt_site_calibration = 2131430634;

			public const int txt_uppercase = 2131427762;

			public const int txt_vertical_constant = 2131430635;

			public const int txt_vertical_incline = 2131430636;

			public const int type = 2131428442;

			public const int type_rtx_external_internet = 2131430637;

			public const int type_rtx_gate = 2131430638;

			public const int type_rtx_shortrange_network = 2131430639;

			public const int uhf = 2131430640;

			public const int uhf_cellular = 2131430641;

			public const int uid_text = 2131428020;

			public const int undisplayed_points = 2131430642;

			public const int unit = 2131428242;

			public const int unit_deg = 2131430643;

			public const int unit_dms = 2131430644;

			public const int unit_feet = 2131430645;

			public const int unit_gon = 2131430646;

			public const int unit_meter = 2131430647;

			public const int unit_mil = 2131430648;

			public const int unit_us_feet = 2131430649;

			public const int units_move_by = 2131430650;

			public const int unknow_mode = 2131427568;

			public const int unknown = 2131428473;

			public const int unsupport_tender2020 = 2131430651;

			public const int unused = 2131428475;

			public const int up = 2131428659;

			public const int up_offset = 2131428328;

			public const int update = 2131427968;

			public const int update_connection_type_failed = 2131427523;

			public const int update_dxf_properties_failed = 2131428094;

			public const int update_failed = 2131428109;

			public const int update_layer_failed = 2131427954;

			public const int update_success = 2131428110;

			public const int updating = 2131428322;

			public const int upload_file_failed = 2131428910;

			public const int upload_file_success = 2131428909;

			public const int upload_geodetic_file = 2131428907;

			public const int uploading = 2131428908;

			public const int use_coordinate_system_name_by_default = 2131427783;

			public const int use_dxf_file_me_by_default = 2131427819;

			public const int use_file_name_by_default = 2131427782;

			public const int use_opened_job_name_by_default = 2131427817;

			public const int use_road_name_in_the_file_by_default = 2131427818;

			public const int use_trial_version = 2131428799;

			public const int use_trial_version_confirm = 2131428800;

			public const int used = 2131428474;

			public const int user = 2131428463;

			public const int user_manual = 2131427977;

			public const int username_password_error = 2131428791;

			public const int utm = 2131428364;

			public const int uuid_phone_code_error = 2131428047;

			public const int v_angle = 2131428555;

			public const int v_angle_offset = 2131428646;

			public const int v_distance = 2131428203;

			public const int v_precision = 2131428158;

			public const int va_not_equal_first_observation = 2131428657;

			public const int va_offset = 2131428562;

			public const int va_precision = 2131428568;

			public const int va_std = 2131428704;

			public const int valid_waiting = 2131430652;

			public const int value_out_of_range = 2131428538;

			public const int value_range = 2131428865;

			public const int vd_error = 2131428631;

			public const int version_number = 2131430653;

			public const int version_update = 2131427967;

			public const int vertical_adjustment = 2131427674;

			public const int vertical_adjustment_ab = 2131427675;

			public const int vertical_alignment = 2131427884;

			public const int vertical_alignment_at_least_three_elements = 2131428861;

			public const int vertical_angle = 2131428552;

			public const int vertical_angle_offset = 2131428559;

			public const int vertical_angle_precision = 2131428565;

			public const int vertical_offset = 2131428955;

			public const int vertical_parameters_setting = 2131427900;

			public const int vertical_precision = 2131428156;

			public const int vertical_precision_tolerance = 2131428097;

			public const int vertical_title = 2131430654;

			public const int vertical_tolerance = 2131428251;

			public const int vertical_type_drade = 2131430655;

			public const int vertical_type_parabola_symetric = 2131430656;

			public const int vertical_type_top = 2131430657;

			public const int view = 2131428480;

			public const int view_element = 2131427921;

			public const int view_pi = 2131427922;

			public const int view_residual_rms = 2131427384;

			public const int view_result = 2131428713;

			public const int visibility = 2131428509;

			public const int visible = 2131428510;

			public const int w_coordinate_system = 2131428361;

			public const int wait_calc_pile = 2131427930;

			public const int wait_start_operation = 2131430658;

			public const int waiting_for_rtcm_datum = 2131428918;

			public const int warn_cancel_measure = 2131430659;

			public const int warn_job_not_found = 2131430660;

			public const int warn_measure_fail = 2131430661;

			public const int warn_point_not_found = 2131430662;

			public const int warn_stakeout_coordinate_empty = 2131430663;

			public const int warn_stakeout_coordinate_not_match_please_continue_run = 2131430664;

			public const int warn_stakeout_fail_to_save = 2131430665;

			public const int warn_stakeout_station_empty = 2131430666;

			public const int warn_stakeout_tolerance_empty = 2131430667;

			public const int warn_station_is_invalid = 2131430668;

			public const int warning = 2131428529;

			public const int warning_no_cross_sections_found = 2131430669;

			public const int warning_no_more_points_to_add = 2131430670;

			public const int warning_no_points_for_job = 2131430671;

			public const int warning_param_need = 2131430672;

			public const int warning_whether_set_rover_RTK_bluetooth = 2131430673;

			public const int warning_whether_set_rover_RTK_network = 2131430674;

			public const int warning_whether_set_rover_RTK_radio = 2131430675;

			public const int warranty = 2131429047;

			public const int warranty_information = 2131429048;

			public const int warranty_text = 2131429046;

			public const int wcbAppClosed = 2131430676;

			public const int website = 2131427994;

			public const int website_spectra_precision = 2131427995;

			public const int website_brimeto = 2131428995;

			public const int wgs84_llh = 2131428345;

			public const int wgs84_xyz = 2131428346;

			public const int wgs_72 = 2131428353;

			public const int wgs_84 = 2131428352;

			public const int width = 2131427929;

			public const int wifi = 2131428238;

			public const int work_flow_overwrite_confirm_questions = 2131430677;

			public const int world_mercator = 2131430678;

			public const int wrong_static_log_session = 2131428794;

			public const int x = 2131428143;

			public const int xian_1980 = 2131430679;

			public const int xian_80 = 2131428350;

			public const int y = 2131428144;

			public const int yes = 2131428461;

			public const int z = 2131428145;

			public const int zeeland = 2131430680;

			public const int zone = 2131428343;

			public const int zone_ = 2131428344;

			public const int zone_3_deg = 2131430681;

			public const int zone_cm = 2131430682;

			public const int zone_east = 2131430683;

			public const int zone_gk = 2131430684;

			public const int zone_north = 2131430685;

			public const int zone_south = 2131430686;

			public const int zone_utm = 2131430687;

			public const int zone_west = 2131430688;
		}
	}
}

#pragma warning restore 1591
