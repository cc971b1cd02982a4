/*
 * Converts between enum values and the localized labels shown in Android spinners and text fields,
 * reading every label through Resources.GetString. Most types come as a pair of methods. A show
 * method maps a value to its label. A parse method compares a label text with each candidate label
 * in turn and returns the first value that matches, or a fixed default when the text is null or
 * matches nothing. Another group maps stored internal names (coordinate systems, ellipsoids,
 * zones, projections, keyed maps) to display text and back, and most of these return unknown names
 * unchanged. Nothing is cached, so labels follow whatever configuration the Resources object
 * passed in carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brimeto.Ems.Units;
using Android.Content.Res;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Bsi.Communication;
using Android.InputMethodServices;
using Android.Bluetooth;
using App.Services.Utils;
using App.Services.Poco;
using App.Droid.Utils;

namespace App.Droid.Methods
{
    /// <summary>
    /// A static class with no fields, so the methods share no state and can be called from any
    /// screen in any order. Many are extension methods on Resources, so a caller can write
    /// rscs.GetLengthString(type). Parse methods compare with ==, which is an ordinal,
    /// case-sensitive match. A label must therefore equal the resource text exactly, whitespace
    /// included, and it must come from the same Resources configuration; text shown under another
    /// language falls to the default.
    /// </summary>
    public static class AtomTypeParseMethods
    {
        /// <summary>
        /// Only SURVEYFOOTDECIMAL and METER have their own branches. SURVEYFOOT and any other
        /// value, such as an integer cast into the enum, show the foot label, which GetLengthType
        /// parses back as SURVEYFOOT.
        /// </summary>
        public static string GetLengthString(this Resources rscs, DistanceType type)
        {
            if (DistanceType.SURVEYFOOT == type)
                return rscs.GetString(Resource.String.Length_Foot);
            else if (DistanceType.SURVEYFOOTDECIMAL == type)
                return rscs.GetString(Resource.String.Length_FootDecimal);
            else if (DistanceType.METER == type)
                return rscs.GetString(Resource.String.Length_Meter);
            else
                return rscs.GetString(Resource.String.Length_Foot);
        }

        /// <summary>
        /// Meter and SQUAREMETER are distinct values with distinct labels, Area_Meter and
        /// Area_Meter_. Any value not listed falls back to the Area_Meter label, which GetAreaType
        /// parses back as Meter.
        /// </summary>
        public static string GetAreaString(this Resources rscs, AreaType type)
        {
            if (AreaType.Meter == type)
                return rscs.GetString(Resource.String.Area_Meter);
            else if (AreaType.US_Acers == type)
                return rscs.GetString(Resource.String.Area_US_Acers);
            else if (AreaType.US_Hectares == type)
                return rscs.GetString(Resource.String.Area_US_Hectares);
            else if (AreaType.SQUAREMETER == type)
                return rscs.GetString(Resource.String.Area_Meter_);
            else if (AreaType.SQUAREFOOT == type)
                return rscs.GetString(Resource.String.Area_Foot);
            else
                return rscs.GetString(Resource.String.Area_Meter);
        }

        /// <summary>
        /// The fallback here is not a repeat of a listed case. Every value other than DMS, ZHUFEN,
        /// Decimal and GRAD, SDMS included, shows as Angle_SDMS. GetAngleType has no branch for
        /// that text, but its default is SDMS, so SDMS still survives a show-then-parse round trip.
        /// </summary>
        public static string GetAngleString(this Resources rscs, AngleType type)
        {
            if (AngleType.DMS == type)
                return rscs.GetString(Resource.String.DegreesMinutesSeconds);
            else if (AngleType.ZHUFEN == type)
                return rscs.GetString(Resource.String.Angle_ZHUFEN);
            else if (AngleType.Decimal == type)
                return rscs.GetString(Resource.String.Angle_Decimal);
            else if (AngleType.GRAD == type)
                return rscs.GetString(Resource.String.Angle_Gon);
            else
                return rscs.GetString(Resource.String.Angle_SDMS);
        }

        /// <summary>
        /// Fahrenheit has the only branch that differs from the default. Celsius and any unlisted
        /// value show the Celsius label.
        /// </summary>
        public static string GetTemperatureString(this Resources rscs, TemperatureType type)
        {
            if (TemperatureType.Celsius == type)
                return rscs.GetString(Resource.String.Temperature_Celsius);
            else if (TemperatureType.Fahrenheit == type)
                return rscs.GetString(Resource.String.Temperature_Fahrenheit);
            else
                return rscs.GetString(Resource.String.Temperature_Celsius);
        }

        /// <summary>
        /// InHg is the last listed value. Unlisted values show the MMHG label, which also matches
        /// GetPressureType's default for null or unmatched text.
        /// </summary>
        public static string GetPressureString(this Resources rscs, PressureType type)
        {
            if (PressureType.MMHG == type)
                return rscs.GetString(Resource.String.Pressure_MMHG);
            else if (PressureType.HPA == type)
                return rscs.GetString(Resource.String.Pressure_HPA);
            else if (PressureType.BAR == type)
                return rscs.GetString(Resource.String.Pressure_BAR);
            else if (PressureType.InHg == type)
                return rscs.GetString(Resource.String.Pressure_InHg);
            else
                return rscs.GetString(Resource.String.Pressure_MMHG);
        }

        /// <summary>
        /// The inverse of GetLengthString. Each candidate label is fetched afresh and tested in
        /// order, and the first match wins.
        /// </summary>
        public static DistanceType GetLengthType(this Resources rscs, string type)
        {
            // Null gives the same SURVEYFOOT as an unmatched label, so callers can pass a
            // spinner's selected text without checking it first.
            if (null == type)
                return DistanceType.SURVEYFOOT;

            if (type == rscs.GetString(Resource.String.Length_Foot))
                return DistanceType.SURVEYFOOT;
            else if (type == rscs.GetString(Resource.String.Length_FootDecimal))
                return DistanceType.SURVEYFOOTDECIMAL;
            else if (type == rscs.GetString(Resource.String.Length_Meter))
                return DistanceType.METER;
            else
                return DistanceType.SURVEYFOOT;
        }

        /// <summary>
        /// Branches run in order and the first equal label wins. If two resource texts were ever
        /// made identical, the earlier branch would take every such text; for example, an
        /// Area_Meter_ text equal to Area_Meter would give Meter, never SQUAREMETER.
        /// </summary>
        public static AreaType GetAreaType(this Resources rscs, string type)
        {
            if (null == type)
                return AreaType.Meter;

            if (type == rscs.GetString(Resource.String.Area_Meter))
                return AreaType.Meter;
            else if (type == rscs.GetString(Resource.String.Area_US_Acers))
                return AreaType.US_Acers;
            else if (type == rscs.GetString(Resource.String.Area_US_Hectares))
                return AreaType.US_Hectares;
            else if (type == rscs.GetString(Resource.String.Area_Meter_))
                return AreaType.SQUAREMETER;
            else if (type == rscs.GetString(Resource.String.Area_Foot))
                return AreaType.SQUAREFOOT;
            else
                return AreaType.Meter;
        }

        /// <summary>
        /// DMS and Decimal each accept two labels: the long setting names, and the unit_dms and
        /// unit_deg texts. Text taken from either kind of label therefore parses the same way. Null
        /// and unmatched text give SDMS, the same value GetAngleString labels with its fallback
        /// text.
        /// </summary>
        public static AngleType GetAngleType(this Resources rscs, string type)
        {
            if (null == type)
                return AngleType.SDMS;

            if (type == rscs.GetString(Resource.String.DegreesMinutesSeconds) || type == rscs.GetString(Resource.String.unit_dms))
                return AngleType.DMS;
            else if (type == rscs.GetString(Resource.String.Angle_ZHUFEN))
                return AngleType.ZHUFEN;
            else if (type == rscs.GetString(Resource.String.Angle_Decimal) || type == rscs.GetString(Resource.String.unit_deg))
                return AngleType.Decimal;
            else if (type == rscs.GetString(Resource.String.Angle_Gon))
                return AngleType.GRAD;
            else
                return AngleType.SDMS;
        }

        /// <summary>
        /// Only the Fahrenheit label changes the result. Null, the Celsius label and any other text
        /// all give Celsius.
        /// </summary>
        public static TemperatureType GetTemperatureType(this Resources rscs, string type)
        {
            if (null == type)
                return TemperatureType.Celsius;

            if (type == rscs.GetString(Resource.String.Temperature_Celsius))
                return TemperatureType.Celsius;
            else if (type == rscs.GetString(Resource.String.Temperature_Fahrenheit))
                return TemperatureType.Fahrenheit;
            else
                return TemperatureType.Celsius;
        }

        /// <summary>
        /// Four labels map to four values in the same order as GetPressureString. Null and
        /// unmatched text give MMHG.
        /// </summary>
        public static PressureType GetPressureType(this Resources rscs, string type)
        {
            if (null == type)
                return PressureType.MMHG;

            if (type == rscs.GetString(Resource.String.Pressure_MMHG))
                return PressureType.MMHG;
            else if (type == rscs.GetString(Resource.String.Pressure_HPA))
                return PressureType.HPA;
            else if (type == rscs.GetString(Resource.String.Pressure_BAR))
                return PressureType.BAR;
            else if (type == rscs.GetString(Resource.String.Pressure_InHg))
                return PressureType.InHg;
            else
                return PressureType.MMHG;
        }

        /// <summary>
        /// Not an extension method; it is called as AtomTypeParseMethods.GetLinkParameterType(rscs,
        /// text). There is no explicit null check, but a null text matches none of the labels,
        /// since == between null and a non-null string is false, and so gives Serial like any
        /// unmatched text.
        /// </summary>
        public static LinkParameterType GetLinkParameterType(Resources rscs, string type)
        {
            if (type == rscs.GetString(Resource.String.Link_Modem))
                return LinkParameterType.Modem;
            else if (type == rscs.GetString(Resource.String.Link_Serial))
                return LinkParameterType.Serial;
            else if (type == rscs.GetString(Resource.String.Link_Net))
                return LinkParameterType.Net;
            else if (type == rscs.GetString(Resource.String.Link_BT_Control))
                return LinkParameterType.BT_Control;
            else if (type == rscs.GetString(Resource.String.Link_BT_Broadcast))
                return LinkParameterType.BT_Broadcast;
            else if (type == rscs.GetString(Resource.String.Link_USB))
                return LinkParameterType.USB;
            else if (type == rscs.GetString(Resource.String.Link_Internal))
                return LinkParameterType.Internal;
            else if (type == rscs.GetString(Resource.String.Link_External))
                return LinkParameterType.External;
            else if (type == rscs.GetString(Resource.String.Link_NTRIP))
                return LinkParameterType.NTRIP;
            else if (type == rscs.GetString(Resource.String.Link_SSL))
                return LinkParameterType.SSL;
            else
                return LinkParameterType.Serial;
        }

        /// <summary>
        /// Ten values have labels. Any other value shows as Modem_Empty, which GetLinkParameterType
        /// does not recognise and turns into Serial, so such a value does not come back unchanged
        /// after a round trip.
        /// </summary>
        public static string GetLinkTypeString(Resources rscs, LinkParameterType type)
        {
            if (LinkParameterType.Modem == type)
                return rscs.GetString(Resource.String.Link_Modem);
            else if (LinkParameterType.Serial == type)
                return rscs.GetString(Resource.String.Link_Serial);
            else if (LinkParameterType.Net == type)
                return rscs.GetString(Resource.String.Link_Net);
            else if (LinkParameterType.BT_Control == type)
                return rscs.GetString(Resource.String.Link_BT_Control);
            else if (LinkParameterType.BT_Broadcast == type)
                return rscs.GetString(Resource.String.Link_BT_Broadcast);
            else if (LinkParameterType.USB == type)
                return rscs.GetString(Resource.String.Link_USB);
            else if (LinkParameterType.Internal == type)
                return rscs.GetString(Resource.String.Link_Internal);
            else if (LinkParameterType.External == type)
                return rscs.GetString(Resource.String.Link_External);
            else if (LinkParameterType.NTRIP == type)
                return rscs.GetString(Resource.String.Link_NTRIP);
            else if (LinkParameterType.SSL == type)
                return rscs.GetString(Resource.String.Link_SSL);
            else
                return rscs.GetString(Resource.String.Modem_Empty);
        }

        /// <summary>
        /// Comm_None has no branch of its own. That label, null and any unmatched text all fall to
        /// the final else and give NONE, so NONE still round-trips through GetParityString.
        /// </summary>
        public static Parity GetParityType(Resources rscs, string type)
        {
            if (type == rscs.GetString(Resource.String.Comm_Odd))
                return Parity.ODD;
            else if (type == rscs.GetString(Resource.String.Comm_Even))
                return Parity.EVEN;
            else if (type == rscs.GetString(Resource.String.Comm_Mark))
                return Parity.MARK;
            else if (type == rscs.GetString(Resource.String.Comm_Space))
                return Parity.SPACE;
            else
                return Parity.NONE;
        }

        /// <summary>
        /// Only the one-and-a-half and two labels need a match. The Comm_One label, null and
        /// anything else give ONE, so ONE round-trips through GetStopBitsString without a branch of
        /// its own.
        /// </summary>
        public static StopBits GetStopBitsType(Resources rscs, string type)
        {
            if (type == rscs.GetString(Resource.String.Comm_OneAndaHalf))
            {
                return StopBits.ONE_POINT_FIVE;
            }
            else if (type == rscs.GetString(Resource.String.Comm_Two))
            {
                return StopBits.TWO;
            }
            return StopBits.ONE;
        }

        /// <summary>
        /// The switch covers all five parity values. The return after it is reached only by a value
        /// outside them, such as an integer cast into the enum, and shows the same none label as
        /// NONE.
        /// </summary>
        public static string GetParityString(Resources rscs, Parity parity)
        {
            switch (parity)
            {
                case Parity.NONE:
                    return rscs.GetString(Resource.String.Comm_None);
                case Parity.ODD:
                    return rscs.GetString(Resource.String.Comm_Odd);
                case Parity.EVEN:
                    return rscs.GetString(Resource.String.Comm_Even);
                case Parity.MARK:
                    return rscs.GetString(Resource.String.Comm_Mark);
                case Parity.SPACE:
                    return rscs.GetString(Resource.String.Comm_Space);
            }
            return rscs.GetString(Resource.String.Comm_None);
        }

        /// <summary>
        /// Works the same way as GetParityString. Values outside the three listed ones reach the
        /// final return and show the one-stop-bit label, which GetStopBitsType reads back as ONE.
        /// </summary>
        public static string GetStopBitsString(Resources rscs, StopBits stopbits)
        {
            switch (stopbits)
            {
                case StopBits.ONE:
                    return rscs.GetString(Resource.String.Comm_One);
                case StopBits.ONE_POINT_FIVE:
                    return rscs.GetString(Resource.String.Comm_OneAndaHalf);
                case StopBits.TWO:
                    return rscs.GetString(Resource.String.Comm_Two);
            }
            return rscs.GetString(Resource.String.Comm_One);
        }

        /// <summary>
        /// Three built-in coordinate system names, stored as English literals, are swapped for
        /// localized labels. Any other name, including one a user created, is shown as stored. A
        /// null name matches no literal and is returned as null. The match is exact, so the
        /// trailing underscore in the broadcast name is part of the key.
        /// </summary>
        public static String GetCoordSysShowName(Resources rscs, String name)
        {
            if (name == "No datum no projection")
                return rscs.GetString(Resource.String.Datum_None_Projection_None);

            if (name == "Grid scale 1.0")
                return rscs.GetString(Resource.String.Datum_Grid_Factor_one);

            if (name == "Broadcast RTCM_")
                return rscs.GetString(Resource.String.Datum_Broadcast_RTCM);

            return name;
        }

        /// <summary>
        /// The inverse of GetCoordSysShowName: it turns a shown label back into the stored literal
        /// before the name is used. The three literals must stay identical to those in the show
        /// method, or a name shown and then read back would change. A user name that equals one of
        /// the localized labels is also rewritten to the literal.
        /// </summary>
        public static String GetCoordSysRealName(Resources rscs, String name)
        {
            if (name == rscs.GetString(Resource.String.Datum_None_Projection_None))
                return "No datum no projection";

            if (name == rscs.GetString(Resource.String.Datum_Grid_Factor_one))
                return "Grid scale 1.0";

            if (name == rscs.GetString(Resource.String.Datum_Broadcast_RTCM))
                return "Broadcast RTCM_";

            return name;
        }

        /// <summary>
        /// Compares the stored name with the EllipsoidTypeUsed constants. The resource ids do not
        /// always share the constant's wording: IAG1975 shows through Ellipsoid_NSSA1975 and
        /// Krassowsky1940 through Ellipsoid_Krassovsky38. The pairs here and in
        /// GetEllipsoidRealName must therefore be changed together.
        /// </summary>
        public static String GetEllipsoidShowName(this Resources rscs, String name)
        {
            if (name == EllipsoidTypeUsed.CGCS2000)
                return rscs.GetString(Resource.String.Ellipsoid_CGCS2000);

            if (name == EllipsoidTypeUsed.IAG1975)
                return rscs.GetString(Resource.String.Ellipsoid_NSSA1975);

            if (name == EllipsoidTypeUsed.Krassowsky1940)
                return rscs.GetString(Resource.String.Ellipsoid_Krassovsky38);

            if (name == EllipsoidTypeUsed.WGS84)
                return rscs.GetString(Resource.String.Ellipsoid_WGS84);

            if (name == EllipsoidTypeUsed.WGS72)
                return rscs.GetString(Resource.String.Ellipsoid_WGS72);

            if (name == EllipsoidTypeUsed.GRS1980)
                return rscs.GetString(Resource.String.Ellipsoid_Grs80);

            return name;
        }

        /// <summary>
        /// Tests the six labels in the same order as the show method and returns the matching
        /// constant. Text matching no label, or an ellipsoid without a label, passes through both
        /// methods unchanged.
        /// </summary>
        public static String GetEllipsoidRealName(this Resources rscs, String name)
        {
            if (name == rscs.GetString(Resource.String.Ellipsoid_CGCS2000))
                return EllipsoidTypeUsed.CGCS2000;

            if (name == rscs.GetString(Resource.String.Ellipsoid_NSSA1975))
                return EllipsoidTypeUsed.IAG1975;

            if (name == rscs.GetString(Resource.String.Ellipsoid_Krassovsky38))
                return EllipsoidTypeUsed.Krassowsky1940;

            if (name == rscs.GetString(Resource.String.Ellipsoid_WGS84))
                return EllipsoidTypeUsed.WGS84;

            if (name == rscs.GetString(Resource.String.Ellipsoid_WGS72))
                return EllipsoidTypeUsed.WGS72;

            if (name == rscs.GetString(Resource.String.Ellipsoid_Grs80))
                return EllipsoidTypeUsed.GRS1980;

            return name;
        }

        /// <summary>
        /// Returns a string resource id, not text, so the caller must resolve it with
        /// Resources.GetString. Ok has an id of its own, Lic_Status_NoBody, so a caller that
        /// resolves the id for every status gets a text on success too. Error_UnknowError and any
        /// unlisted status share the unknown-error id.
        /// </summary>
        public static int GetErrorMsgByRetLicenseStatus(RetLicenseStatus status)
        {
            if (RetLicenseStatus.Ok == status)
                return Resource.String.Lic_Status_NoBody;
            else if (RetLicenseStatus.Error_PopnAlreadyUsed == status)
                return Resource.String.Lic_Status_PopnAlreadyUsed;
            else if (RetLicenseStatus.Error_PopnNotFound == status)
                return Resource.String.Lic_Status_PopnNotFound;
            else if (RetLicenseStatus.Error_NetwrokException == status)
                return Resource.String.Lic_Status_WrongWithNetChecking;
            else if (RetLicenseStatus.Error_SaveLicenseFailed == status)
                return Resource.String.Lic_Status_FailedToSaveLicese;
            else if (RetLicenseStatus.Error_UnknowError == status)
                return Resource.String.Lic_Status_UnkonwError;
            else if (RetLicenseStatus.Error_TrialAlreadyUsed == status)
                return Resource.String.Lic_Status_TrailAlreadyUsed;
            else if (RetLicenseStatus.Error_CheckLicFailed == status)
                return Resource.String.Lic_Status_NetCheckFailed;
            else if (RetLicenseStatus.Error_PopnInvaild == status)
                return Resource.String.Lic_Status_InválidOrderNumber;
            else
                return Resource.String.Lic_Status_UnkonwError;
        }

        /// <summary>
        /// Returns a string resource id for one outcome of an RXL import. The Created and
        /// AlreadyExist statuses each have their own id, except that GnssPairCreated uses the
        /// general success id.
        /// </summary>
        public static int GetImportRXLStatus(ImportRXLStatus status)
        {
            if (status == ImportRXLStatus.GeoidAddedMissingUsernameOrPassword)
                return Resource.String.RXLStatus_GeoidAddedMissingUsernameOrPassword;
            else if (status == ImportRXLStatus.GnssPairAddedMissingRtkRefStationId)
                return Resource.String.RXLStatus_GnssPairAddedMissingRtkRefStationId;
            else if (status == ImportRXLStatus.GnssPairAddedMissingLpropsAddonId)
                return Resource.String.RXLStatus_GnssPairAddedMissingLpropsAddonId;
            else if (status == ImportRXLStatus.GnssPairCreated)
                return Resource.String.RXLStatus_Success;
            else if (status == ImportRXLStatus.GnssPairCreatedAlreadyExist)
                return Resource.String.RXLStatus_GnssPairCreatedAlreadyExist;
            else if (status == ImportRXLStatus.HeightTypeAlreadyExist)
                return Resource.String.RXLStatus_HeightTypeAlreadyExist;
            else if (status == ImportRXLStatus.HeightTypeCreated)
                return Resource.String.RXLStatus_HeightTypeCreated;
            else if (status == ImportRXLStatus.LineNamingProfileAlreadyExist)
                return Resource.String.RXLStatus_LineNamingProfileAlreadyExist;
            else if (status == ImportRXLStatus.LineNamingProfileCreated)
                return Resource.String.RXLStatus_LineNamingProfileCreated;
            else if (status == ImportRXLStatus.OpticalCreatedAlreadyExist)
                return Resource.String.RXLStatus_OpticalCreatedAlreadyExist;
            else if (status == ImportRXLStatus.OpticalCreated)
                return Resource.String.RXLStatus_OpticalCreated;
            else if (status == ImportRXLStatus.ParseFailed)
                return Resource.String.RXLStatus_ParseFailed;
            // Statuses with no branch above, including enum members added later, get the same
            // success id as GnssPairCreated.
            return Resource.String.RXLStatus_Success;
        }

        /// <summary>
        /// Recognises only the Grid, Local and Global labels; null and unmatched text give GRID.
        /// LLH and XYZ come only from the overload below, which takes a screen's own label ids.
        /// </summary>
        public static CoordinateType GetCoordinateTypeByString(Resources rscs, String type)
        {
            if (rscs.GetString(Resource.String.Coordinate_Grid) == type)
                return CoordinateType.GRID;
            else if (rscs.GetString(Resource.String.Coordinate_Local) == type)
                return CoordinateType.LOCAL;
            else if (rscs.GetString(Resource.String.Coordinate_Global) == type)
                return CoordinateType.GLOBAL;
            else
                return CoordinateType.GRID;
        }

        /// <summary>
        /// The same for a screen whose spinner shows its own labels, given the string ids of its
        /// latitude/longitude and XYZ labels; any other label (its north/east one) gives GRID.
        /// </summary>
        public static CoordinateType GetCoordinateTypeByString(Resources rscs, String type, int llhLabel, int xyzLabel)
        {
            // The LLH label is tested first, so if a screen passed the same id for both labels,
            // that text would give LLH and never XYZ.
            if (rscs.GetString(llhLabel) == type)
                return CoordinateType.LLH;
            else if (rscs.GetString(xyzLabel) == type)
                return CoordinateType.XYZ;
            else
                return CoordinateType.GRID;
        }

        /// <summary>
        /// The inverse of the three-label parse. Values with no label here, such as LLH and XYZ,
        /// show as the grid label, which parses back as GRID.
        /// </summary>
        public static string GetStringByCoordinateType(Resources rscs, CoordinateType type)
        {
            if (CoordinateType.GRID == type)
                return rscs.GetString(Resource.String.Coordinate_Grid);
            else if (CoordinateType.LOCAL == type)
                return rscs.GetString(Resource.String.Coordinate_Local);
            else if (CoordinateType.GLOBAL == type)
                return rscs.GetString(Resource.String.Coordinate_Global);
            else
                return rscs.GetString(Resource.String.Coordinate_Grid);
        }

        /// <summary>
        /// SourceType is treated as a set of flags. Each test masks one flag, so a point carrying
        /// several flags gets the label of the first one in this order: Control, Measured,
        /// Calculated, Transformed, Design. For example, Measured | Control shows as the control
        /// label. A point with none of these flags shows Modem_Empty. point must not be null, since
        /// SourceType is read without a check.
        /// </summary>
        public static string GetPointType(PointPoco point, Resources rscs)
        {
            if ((point.SourceType & FeatureSourceType.Control) == FeatureSourceType.Control)
                return rscs.GetString(Resource.String.PointType_Control);
            else if ((point.SourceType & FeatureSourceType.Measured) == FeatureSourceType.Measured)
                return rscs.GetString(Resource.String.PointType_Short_Measured);
            else if ((point.SourceType & FeatureSourceType.Calculated) == FeatureSourceType.Calculated)
                return rscs.GetString(Resource.String.PointType_Calculated);
            else if ((point.SourceType & FeatureSourceType.Transformed) == FeatureSourceType.Transformed)
                return rscs.GetString(Resource.String.PointType_Transformed);
            else if ((point.SourceType & FeatureSourceType.Design) == FeatureSourceType.Design)
                return rscs.GetString(Resource.String.PointType_Design);
            else
                return rscs.GetString(Resource.String.Modem_Empty);
        }

        /// <summary>
        /// Rewrites the English keywords inside a zone name as localized text, one
        /// AtomConst.ZoneKeywordList entry at a time, in list order. Each entry works on the result
        /// of the entries before it. Null gives an empty string, not null.
        /// </summary>
        public static string GetZoneShowName(Resources rscs, string name)
        {
            if (null == name)
                return string.Empty;

            // Because entries run in sequence, a label inserted by an earlier entry can itself be
            // matched by a later keyword, so the order of ZoneKeywordList changes the result.
            foreach (KeyValuePair<ZoneShow, int> it in AtomConst.ZoneKeywordList)
            {
                if (it.Key.IsEnd)
                {
                    // Entries flagged IsEnd replace only a suffix. EndsWith has already confirmed
                    // that the name ends with the keyword, so LastIndexOf finds that final copy.
                    // For example, with keyword K and name 12K, the result is 12 followed by K's
                    // label.
                    if (name.EndsWith(it.Key.Name))
                        name = name.Substring(0, name.LastIndexOf(it.Key.Name)) + rscs.GetString(it.Value);
                }
                else
                {
                    // Entries without IsEnd replace every occurrence anywhere in the name;
                    // Contains only skips the Replace call when there is none.
                    if (name.Contains(it.Key.Name))
                        name = name.Replace(it.Key.Name, rscs.GetString(it.Value));
                }
            }

            return name;
        }

        /// <summary>
        /// The reverse of GetZoneShowName over the same list and the same forward order: it matches
        /// localized labels and puts the English keywords back. The name comes back exactly only
        /// when no label or keyword overlaps text that was already in the name. Null gives an empty
        /// string.
        /// </summary>
        public static string GetZoneRealName(Resources rscs, string name)
        {
            if (null == name)
                return string.Empty;

            foreach (KeyValuePair<ZoneShow, int> it in AtomConst.ZoneKeywordList)
            {
                if (it.Key.IsEnd)
                {
                    // GetString is called twice for an IsEnd match, once for the suffix test and
                    // once for the cut, so both calls see the same label.
                    if (name.EndsWith(rscs.GetString(it.Value)))
                        name = name.Substring(0, name.LastIndexOf(rscs.GetString(it.Value))) + it.Key.Name;
                }
                else
                {
                    if (name.Contains(rscs.GetString(it.Value)))
                        name = name.Replace(rscs.GetString(it.Value), it.Key.Name);
                }
            }

            return name;
        }

        /// <summary>
        /// An extension on the projection label map. A stored name is an enum member's name as
        /// ToString gives it, and the first entry whose name equals it supplies the label.
        /// String.Equals here is ordinal and case-sensitive, so a stored name in other casing is
        /// shown as it is. Null gives an empty string.
        /// </summary>
        public static string GetProjectionShowName(this Dictionary<ProjectionTypes, int> list, Resources rscs, string name)
        {
            if (null == name)
                return string.Empty;

            foreach (KeyValuePair<ProjectionTypes, int> it in list)
            {
                if (name.Equals(it.Key.ToString()))
                    return rscs.GetString(it.Value);
            }

            return name;
        }

        /// <summary>
        /// Maps a label back to the member's ToString name by scanning the map and fetching each
        /// label. A name with no matching label, such as one a user typed, is returned unchanged,
        /// and null becomes an empty string.
        /// </summary>
        public static string GetProjectionRealName(this Dictionary<ProjectionTypes, int> list, Resources rscs, string name)
        {
            if (null == name)
                return string.Empty;

            foreach (KeyValuePair<ProjectionTypes, int> it in list)
            {
                if (name.Equals(rscs.GetString(it.Value)))
                {
                    ProjectionTypes value = it.Key;
                    return value.ToString();
                }
            }

            return name;
        }

        /// <summary>
        /// Looks the name up as a key rather than scanning the map. Unlike the projection and zone
        /// methods, a blank or missing name gives an empty string instead of the name itself.
        /// </summary>
        public static string GetShowName(Dictionary<string, int> list, Resources rscs, string name)
        {
            // IsNullOrWhiteSpace is tested first, so ContainsKey, which throws on a null key for
            // Dictionary, is never reached with null.
            if (string.IsNullOrWhiteSpace(name) || !list.ContainsKey(name))
            {
                return string.Empty;
            }

            return rscs.GetString(list[name]);
        }

        /// <summary>
        /// A linear scan that fetches each entry's label and returns the key of the first label
        /// equal to name. If two keys share a label text, whichever the dictionary enumerates first
        /// wins. Blank and unmatched names give an empty string, so a label that GetShowName
        /// produced comes back as its key.
        /// </summary>
        public static string GetRealName(Dictionary<string, int> list, Resources rscs, string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                foreach (KeyValuePair<string, int> pair in list)
                {
                    string value = rscs.GetString(pair.Value);
                    if (name == value)
                    {
                        return pair.Key;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// True only for a non-null station whose ID is 116. A null station, which is the default
        /// of GetSolutionType's parameter, gives false.
        /// </summary>
        private static bool IsTERIAsat(ReferenceStation referenceStation)
        {
            return referenceStation != null && referenceStation.ID == 116;
        }

        /// <summary>
        /// Lowercases the solution text with the invariant culture, so matching does not depend on
        /// the device language, then looks for each SolutionTypeStr keyword as a substring. The
        /// keywords are compared with the lowercased text, so only lowercase keywords can match.
        /// Branches run in order and the first hit wins; text containing both the float and the
        /// fixed keyword gets the float label. Null gives Modem_Empty.
        /// </summary>
        public static string GetSolutionType(Resources rscs, string solutionType, ReferenceStation referenceStation = null)
        {
            if (null == solutionType)
                return rscs.GetString(Resource.String.Modem_Empty);

            string solution = solutionType.ToLowerInvariant();
            if (solution.Contains(SolutionTypeStr.auto))
                return rscs.GetString(Resource.String.Solution_Auto);
            else if (solution.Contains(SolutionTypeStr.floatType))
                return IsTERIAsat(referenceStation) ? "TERIAsat " + rscs.GetString(Resource.String.Solution_Float) : rscs.GetString(Resource.String.Solution_Float);
            else if (solution.Contains(SolutionTypeStr.differential))
                return rscs.GetString(Resource.String.Solution_Differential);
            else if (solution.Contains(SolutionTypeStr.dgps))
                return rscs.GetString(Resource.String.Solution_DGPS);
            else if (solution.Contains(SolutionTypeStr.rtkFixed))
                return IsTERIAsat(referenceStation) ? "TERIAsat " + rscs.GetString(Resource.String.Solution_Fixed) : rscs.GetString(Resource.String.Solution_Fixed);
            else if (solution.Contains(SolutionTypeStr.hdRtk))
                return rscs.GetString(Resource.String.Solution_HDRtk);
            else if (solution.Contains(SolutionTypeStr.internalGPS))
                return rscs.GetString(Resource.String.Solution_Int);
            else if (solution.Contains(SolutionTypeStr.rtx))
                return rscs.GetString(Resource.String.Solution_RTX);
            else if (solution.Contains(SolutionTypeStr.sbas))
                return rscs.GetString(Resource.String.Solution_SBAS);

            // Unrecognised text is returned in its original casing, not as the lowercased copy
            // used for matching.
            return solutionType;
        }

        /// <summary>
        /// Starts from Observation, adds Point, Line, Arc, Polyline and Polygon through
        /// FeatureFlag's Add helper, then applies Remove to the flag passed in. The set that is
        /// built is fixed, so a new FeatureFlag member is left out unless it is added here.
        /// </summary>
        public static Brimeto.Ems.Definition.FeatureFlag GetAllFeatureFlagExcept(Brimeto.Ems.Definition.FeatureFlag flag)
        {
            return Brimeto.Ems.Definition.FeatureFlag.Observation
                .Add(Brimeto.Ems.Definition.FeatureFlag.Point)
                .Add(Brimeto.Ems.Definition.FeatureFlag.Line)
                .Add(Brimeto.Ems.Definition.FeatureFlag.Arc)
                .Add(Brimeto.Ems.Definition.FeatureFlag.Polyline)
                .Add(Brimeto.Ems.Definition.FeatureFlag.Polygon)
                .Remove(flag);
        }

        /// <summary>
        /// Builds the set of the five source types the same way, Design first, then Measured,
        /// Calculated, Control and Transformed, and applies Remove to type. Calling with no
        /// argument passes default(FeatureSourceType).
        /// </summary>
        public static App.Services.Utils.FeatureSourceType GetAllSourceTypeExcept(App.Services.Utils.FeatureSourceType type = default)
        {
            return App.Services.Utils.FeatureSourceType.Design
                .Add(App.Services.Utils.FeatureSourceType.Measured)
                .Add(App.Services.Utils.FeatureSourceType.Calculated)
                .Add(App.Services.Utils.FeatureSourceType.Control)
                .Add(App.Services.Utils.FeatureSourceType.Transformed)
                .Remove(type);
        }

        /// <summary>
        /// Returns the label of the first AtomConst.LanguageTable entry whose Language and Country
        /// both equal poco's. A poco that matches no entry shows the automatic-language label. poco
        /// must not be null.
        /// </summary>
        public static string GetLanguageNativeString(Resources rscs, LanguagePoco poco)
        {
            foreach (KeyValuePair<int, LanguagePoco> it in AtomConst.LanguageTable)
            {
                if (it.Value.Language == poco.Language && it.Value.Country == poco.Country)
                    return rscs.GetString(it.Key);
            }

            return rscs.GetString(Resource.String.LanguageNative_Auto);
        }

        /// <summary>
        /// Returns nothing and writes its result into poco instead. On a label match, Language and
        /// Country are both copied from that table entry. Otherwise poco is set to
        /// LanguageList.Auto with an empty country.
        /// </summary>
        public static void GetLanguageTypeStr(Resources rscs, string language, LanguagePoco poco)
        {
            foreach (KeyValuePair<int, LanguagePoco> it in AtomConst.LanguageTable)
            {
                if (rscs.GetString(it.Key) == language)
                {
                    poco.Language = it.Value.Language;
                    poco.Country = it.Value.Country;

                    // Returns at the first match, so a later entry with the same label text cannot
                    // overwrite poco.
                    return;
                }
            }

            poco.Language = LanguageList.Auto;
            poco.Country = string.Empty;
        }

        /// <summary>
        /// Gives a short suffix, with a leading space, for appending to a datum name. The suffixes
        /// are literal and not localized. Any other transformation type gives an empty string,
        /// which leaves the name as it is.
        /// </summary>
        public static string GetDatumTypeShortString(this DatumTransformationTypes type)
        {
            if (type == DatumTransformationTypes.Molodensky)
                return " (Mol)";
            else if (type == DatumTransformationTypes.SevenParameters)
                return " (7P)";
            else if (type == DatumTransformationTypes.GridOnly)
                return " (Grid)";
            return "";
        }
        
        /// <summary>
        /// Only the field label selects ANGLE_AND_APPROXIMATED_DISTANCES. Null, the normal label
        /// and unmatched text all give ANGLE_N_DISTANCES.
        /// </summary>
        public static Brimeto.Ems.Definition.MeasurementType GetOpticalMeasureMethodType(Resources rscs, string type)
        {
            if (type == null)
                return Brimeto.Ems.Definition.MeasurementType.ANGLE_N_DISTANCES;

            if (type == rscs.GetString(Resource.String.MeasMethod_Field))
                return Brimeto.Ems.Definition.MeasurementType.ANGLE_AND_APPROXIMATED_DISTANCES;
            else if (type == rscs.GetString(Resource.String.MeasMethod_Normal))
                return Brimeto.Ems.Definition.MeasurementType.ANGLE_N_DISTANCES;
            return Brimeto.Ems.Definition.MeasurementType.ANGLE_N_DISTANCES;
        }

        /// <summary>
        /// Every value other than ANGLE_AND_APPROXIMATED_DISTANCES shows the normal label, not just
        /// ANGLE_N_DISTANCES, so any other measurement type parses back as ANGLE_N_DISTANCES.
        /// </summary>
        public static string GetOpticalMeasureMethodString(Resources rscs, Brimeto.Ems.Definition.MeasurementType type)
        {
            if (type == Brimeto.Ems.Definition.MeasurementType.ANGLE_AND_APPROXIMATED_DISTANCES)
                return rscs.GetString(Resource.String.MeasMethod_Field);
            else
                return rscs.GetString(Resource.String.MeasMethod_Normal);
        }

        /// <summary>
        /// The labels of MeasureRoundsSettingsActivity's face order spinner: face 1 only is
        /// Face1ThenF2 (its sightings are tagged F1), face to face only Face1F2 (the order that
        /// reads the observation order) and face to face Face2ThenF1 (both faces on each target).
        /// The show and parse methods must be changed together.
        /// </summary>
        public static FaceOrderMeasureRounds GetFaceOrderMeasureRoundsType(Resources rscs, string type)
        {
            if (type == null)
                return FaceOrderMeasureRounds.Face1ThenF2;

            // Null and unknown texts both give Face1ThenF2.
            if (type == rscs.GetString(Resource.String.text_faceonly))
                return FaceOrderMeasureRounds.Face1ThenF2;
            else if (type == rscs.GetString(Resource.String.text_facetofaceonly))
                return FaceOrderMeasureRounds.Face1F2;
            else if (type == rscs.GetString(Resource.String.text_facetoface))
                return FaceOrderMeasureRounds.Face2ThenF1;
            return FaceOrderMeasureRounds.Face1ThenF2;
        }

        /// <summary>
        /// Unknown values show as text_faceonly, which parses back as Face1ThenF2.
        /// </summary>
        public static string GetFaceOrderMeasureRoundsString(Resources rscs, FaceOrderMeasureRounds type)
        {
            // Each of the three values has its own label, and GetFaceOrderMeasureRoundsType maps
            // that label straight back to it.
            if (type == FaceOrderMeasureRounds.Face1ThenF2)
                return rscs.GetString(Resource.String.text_faceonly);
            else if (type == FaceOrderMeasureRounds.Face1F2)
                return rscs.GetString(Resource.String.text_facetofaceonly);
            else if (type == FaceOrderMeasureRounds.Face2ThenF1)
                return rscs.GetString(Resource.String.text_facetoface);
            return rscs.GetString(Resource.String.text_faceonly);
        }

        /// <summary>
        /// The labels of OpticalSurveySettingsActivity's face order spinner: face 1 and face 2 is
        /// FACEFRONT (both faces, averaged), face 1 only SINGLEFACE. Null and unknown texts both
        /// give FACEFRONT.
        /// </summary>
        public static FaceOrderSurvey GetFaceOrderSurveyType(Resources rscs, string type)
        {
            if (type == null)
                return FaceOrderSurvey.FACEFRONT;

            // text_facetoface and text_faceonly are the same resources the measure-rounds spinner
            // uses, but here they map to FaceOrderSurvey values. text_facetofaceonly has no branch
            // here and falls to FACEFRONT.
            if (type == rscs.GetString(Resource.String.text_facetoface))
                return FaceOrderSurvey.FACEFRONT;
            else if (type == rscs.GetString(Resource.String.text_faceonly))
                return FaceOrderSurvey.SINGLEFACE;
            return FaceOrderSurvey.FACEFRONT;
        }

        /// <summary>
        /// Unknown values show as text_facetoface, which parses back as FACEFRONT.
        /// </summary>
        public static string GetFaceOrderSurveyString(Resources rscs, FaceOrderSurvey type)
        {
            // Both survey values have a label that GetFaceOrderSurveyType maps back to the same
            // value.
            if (type == FaceOrderSurvey.FACEFRONT)
                return rscs.GetString(Resource.String.text_facetoface);
            else if (type == FaceOrderSurvey.SINGLEFACE)
                return rscs.GetString(Resource.String.text_faceonly);
            return rscs.GetString(Resource.String.text_facetoface);
        }

        /// <summary>
        /// The labels of the stakeout perspective spinner: the operator's view is STATION (from the
        /// instrument), the target's BIRDSEYE (from the prism). Null and unknown texts both give
        /// BIRDSEYE.
        /// </summary>
        public static OpticalStakeoutPerspective GetStakeoutPerspectiveType(Resources rscs, string type)
        {
            if (type == null)
                return OpticalStakeoutPerspective.BIRDSEYE;

            // The target label and null both give BIRDSEYE. STATION needs the operator label
            // exactly.
            if (type == rscs.GetString(Resource.String.text_target))
                return OpticalStakeoutPerspective.BIRDSEYE;
            else if (type == rscs.GetString(Resource.String.text_operator))
                return OpticalStakeoutPerspective.STATION;
            return OpticalStakeoutPerspective.BIRDSEYE;
        }

        /// <summary>
        /// Unknown values show as the target's text.
        /// </summary>
        public static string GetStakeoutPerspectiveString(Resources rscs, OpticalStakeoutPerspective type)
        {
            if (type == OpticalStakeoutPerspective.BIRDSEYE)
                return rscs.GetString(Resource.String.text_target);
            else if (type == OpticalStakeoutPerspective.STATION)
                return rscs.GetString(Resource.String.text_operator);
            return rscs.GetString(Resource.String.text_target);
        }

        /// <summary>
        /// Null, the one-pointing label and unmatched text all give DISTANCEANDPROJECTION. Only the
        /// two-individuals label selects PROJECTIONANDDISTANCE.
        /// </summary>
        public static ObervationOrder GetObervationOrderType(Resources rscs, string type)
        {
            if (type == null)
                return ObervationOrder.DISTANCEANDPROJECTION;

            if (type == rscs.GetString(Resource.String.text_one_pointing_two_face))
                return ObervationOrder.DISTANCEANDPROJECTION;
            else if (type == rscs.GetString(Resource.String.text_two_individuals_with_one_face))
                return ObervationOrder.PROJECTIONANDDISTANCE;
            return ObervationOrder.DISTANCEANDPROJECTION;
        }

        /// <summary>
        /// Unknown values show as text_one_pointing_two_face, which parses back as DISTANCEANDPROJECTION.
        /// </summary>
        public static string GetObervationOrderString(Resources rscs, ObervationOrder type)
        {
            // Both values have labels that GetObervationOrderType maps straight back to them.
            if (type == ObervationOrder.DISTANCEANDPROJECTION)
                return rscs.GetString(Resource.String.text_one_pointing_two_face);
            else if (type == ObervationOrder.PROJECTIONANDDISTANCE)
                return rscs.GetString(Resource.String.text_two_individuals_with_one_face);
            return rscs.GetString(Resource.String.text_one_pointing_two_face);
        }

        /// <summary>
        /// FaceLeft is the default for null and unmatched text; only the right label gives
        /// FaceRight. Unlike GetFaceString, this is not an extension method.
        /// </summary>
        public static Brimeto.Ems.Definition.FaceType GetFaceType(Resources rscs, string type)
        {
            if (type == null)
                return Brimeto.Ems.Definition.FaceType.FaceLeft;

            if (type == rscs.GetString(Resource.String.MeasZone_Left))
                return Brimeto.Ems.Definition.FaceType.FaceLeft;
            else if (type == rscs.GetString(Resource.String.MeasZone_Right))
                return Brimeto.Ems.Definition.FaceType.FaceRight;
            return Brimeto.Ems.Definition.FaceType.FaceLeft;
        }

        /// <summary>
        /// An extension on Resources, called as rscs.GetFaceString(face). Unlisted values show the
        /// left label and so parse back as FaceLeft.
        /// </summary>
        public static string GetFaceString(this Resources rscs, Brimeto.Ems.Definition.FaceType type)
        {
            if (type == Brimeto.Ems.Definition.FaceType.FaceLeft)
                return rscs.GetString(Resource.String.MeasZone_Left);
            else if (type == Brimeto.Ems.Definition.FaceType.FaceRight)
                return rscs.GetString(Resource.String.MeasZone_Right);
            return rscs.GetString(Resource.String.MeasZone_Left);
        }

        /// <summary>
        /// The direction label gives RIGHT and the clockwise-from-back-or-start-point label gives
        /// LEFT. Null and unmatched text give RIGHT.
        /// </summary>
        public static TurnAngleType GetTurnAngleType(Resources rscs, string type)
        {
            if (type == null)
                return TurnAngleType.RIGHT;

            if (type == rscs.GetString(Resource.String.turnAngles_direction))
                return TurnAngleType.RIGHT;
            else if (type == rscs.GetString(Resource.String.turnAngles_clockwiseFromBackOrStartPoint))
                return TurnAngleType.LEFT;
            return TurnAngleType.RIGHT;
        }

        /// <summary>
        /// The two known values show their own labels. The fallback uses Zone_Right, a resource
        /// outside this pair, which GetTurnAngleType does not recognise and reads as RIGHT.
        /// </summary>
        public static string GetTurnAngleString(Resources rscs, TurnAngleType type)
        {
            if (type == TurnAngleType.RIGHT)
                return rscs.GetString(Resource.String.turnAngles_direction);
            else if (type == TurnAngleType.LEFT)
                return rscs.GetString(Resource.String.turnAngles_clockwiseFromBackOrStartPoint);
            return rscs.GetString(Resource.String.Zone_Right);
        }

        /// <summary>
        /// Three labels: clockwise gives CW, counterclockwise gives CCW and azimuth gives
        /// DIRECTION. Null and unmatched text give CW.
        /// </summary>
        public static TraverseType GetTraverseType(Resources rscs, string type)
        {
            if (type == null)
                return TraverseType.CW;

            if (type == rscs.GetString(Resource.String.Zone_Clock))
                return TraverseType.CW;
            else if (type == rscs.GetString(Resource.String.Zone_CounterClock))
                return TraverseType.CCW;
            else if (type == rscs.GetString(Resource.String.Zone_Azimuth))
                return TraverseType.DIRECTION;
            return TraverseType.CW;
        }

        /// <summary>
        /// The inverse of GetTraverseType. Each of the three values has its own label, and unlisted
        /// values show the clockwise label.
        /// </summary>
        public static string GetTraverseTypeString(Resources rscs, TraverseType type)
        {
            if (type == TraverseType.CW)
                return rscs.GetString(Resource.String.Zone_Clock);
            else if (type == TraverseType.CCW)
                return rscs.GetString(Resource.String.Zone_CounterClock);
            else if (type == TraverseType.DIRECTION)
                return rscs.GetString(Resource.String.Zone_Azimuth);
            return rscs.GetString(Resource.String.Zone_Clock);
        }

        /// <summary>
        /// Its name differs from that of its pair, GetDataOrderString, but both map the same two
        /// labels to TimeAscending and TimeDescending. Null and unmatched text give TimeAscending.
        /// </summary>
        public static DataOrder GetGeometriesOrderType(Resources rscs, string type)
        {
            if (type == null)
                return DataOrder.TimeAscending;

            if (type == rscs.GetString(Resource.String.DataOrder_Ascending))
                return DataOrder.TimeAscending;
            else if (type == rscs.GetString(Resource.String.DataOrder_Descending))
                return DataOrder.TimeDescending;
            return DataOrder.TimeAscending;
        }

        /// <summary>
        /// An extension on Resources. Unlisted values show the ascending label and so parse back as
        /// TimeAscending.
        /// </summary>
        public static string GetDataOrderString(this Resources rscs, DataOrder type)
        {
            if (DataOrder.TimeAscending == type)
                return rscs.GetString(Resource.String.DataOrder_Ascending);
            else if (DataOrder.TimeDescending == type)
                return rscs.GetString(Resource.String.DataOrder_Descending);
            return rscs.GetString(Resource.String.DataOrder_Ascending);
        }

        /// <summary>
        /// The ArcZone_Radius label maps to R, and the two direction labels map to CW and CCW. Null
        /// and unmatched text give CW.
        /// </summary>
        public static ArcType GetArcType(Resources rscs, string type)
        {
            if (type == null)
                return ArcType.CW;

            if (type == rscs.GetString(Resource.String.ArcZone_CW))
                return ArcType.CW;
            else if (type == rscs.GetString(Resource.String.ArcZone_CCW))
                return ArcType.CCW;
            else if (type == rscs.GetString(Resource.String.ArcZone_Radius))
                return ArcType.R;
            return ArcType.CW;
        }

        /// <summary>
        /// The inverse of GetArcType over the same three labels. Unlisted values show the CW label.
        /// </summary>
        public static string GetArcTypeString(Resources rscs, ArcType type)
        {
            if (type == ArcType.CW)
                return rscs.GetString(Resource.String.ArcZone_CW);
            else if (type == ArcType.CCW)
                return rscs.GetString(Resource.String.ArcZone_CCW);
            else if (type == ArcType.R)
                return rscs.GetString(Resource.String.ArcZone_Radius);
            return rscs.GetString(Resource.String.ArcZone_CW);
        }

        /// <summary>
        /// The GridSpiral_Grid label selects PARABOLA, not a grid value. The Spiral label, null and
        /// unmatched text give SPIRAL.
        /// </summary>
        public static Brimeto.Ems.Definition.TransitionType GetTransitionType(Resources rscs, string type)
        {
            if (type == null)
                return TransitionType.SPIRAL;

            if (type == rscs.GetString(Resource.String.GridSpiral_Spiral))
                return TransitionType.SPIRAL;
            else if (type == rscs.GetString(Resource.String.GridSpiral_Grid))
                return TransitionType.PARABOLA;
            return TransitionType.SPIRAL;
        }

        /// <summary>
        /// The inverse of GetTransitionType, with the same pairing. Unlisted values show the spiral
        /// label.
        /// </summary>
        public static string GetTransitionTypeString(Resources rscs, Brimeto.Ems.Definition.TransitionType type)
        {
            if (type == TransitionType.SPIRAL)
                return rscs.GetString(Resource.String.GridSpiral_Spiral);
            else if (type == TransitionType.PARABOLA)
                return rscs.GetString(Resource.String.GridSpiral_Grid);
            return rscs.GetString(Resource.String.GridSpiral_Spiral);
        }

        /// <summary>
        /// Null and unknown texts both give FORWARD (clockwise). The counterclockwise label maps to REVERSE.
        /// </summary>
        public static Brimeto.Ems.Definition.LineDirection GetLineDirection(Resources rscs, string type)
        {
            if (type == null)
                return LineDirection.FORWARD;

            if (type == rscs.GetString(Resource.String.define_lines_direction_clockwise_label))
                return LineDirection.FORWARD;
            else if (type == rscs.GetString(Resource.String.define_lines_direction_anticlockwise_label))
                return LineDirection.REVERSE;
            return LineDirection.FORWARD;
        }

        /// <summary>
        /// Unknown values show as clockwise.
        /// </summary>
        public static string GetLineDirectionString(Resources rscs, Brimeto.Ems.Definition.LineDirection type)
        {
            if (type == LineDirection.FORWARD)
                return rscs.GetString(Resource.String.define_lines_direction_clockwise_label);
            else if (type == LineDirection.REVERSE)
                return rscs.GetString(Resource.String.define_lines_direction_anticlockwise_label);
            return rscs.GetString(Resource.String.define_lines_direction_clockwise_label);
        }

        /// <summary>
        /// The right-of-chord label parses to Right and the left-of-chord label to Left.
        /// GetArcCenterLiesAtChordString uses the same pairing, so a value survives a
        /// show-then-parse round trip. Change both methods together.
        /// </summary>
        public static ArcCenterLiesAtChord GetArcCenterLiesAtChord(Resources rscs, string type)
        {
            if (type == null)
                return ArcCenterLiesAtChord.Left;

            if (type == rscs.GetString(Resource.String.define_lines_centeratchord_left_label))
                return ArcCenterLiesAtChord.Left;
            else if (type == rscs.GetString(Resource.String.define_lines_centeratchord_right_label))
                return ArcCenterLiesAtChord.Right;
            return ArcCenterLiesAtChord.Left;
        }

        /// <summary>
        /// Shows Left as the left-of-chord label and Right as the right-of-chord label, mirroring
        /// GetArcCenterLiesAtChord.
        /// </summary>
        public static string GetArcCenterLiesAtChordString(Resources rscs, ArcCenterLiesAtChord type)
        {
            // Only Left and Right have chord labels, and the show and parse methods map each one
            // to the same value.
            if (type == ArcCenterLiesAtChord.Left)
                return rscs.GetString(Resource.String.define_lines_centeratchord_left_label);
            else if (type == ArcCenterLiesAtChord.Right)
                return rscs.GetString(Resource.String.define_lines_centeratchord_right_label);
            return rscs.GetString(Resource.String.DataOrder_Ascending);
        }

        /// <summary>
        /// The line label gives Straight, the circle label Circular and the clothoid label
        /// Clothoid. Null and unmatched text give Straight, the same result as the line label.
        /// </summary>
        public static App.Services.Roads.AlignmentHorizontalElementType GetAlignmentHorizontalElementType(Resources rscs, string type)
        {
            if (null == type)
                return App.Services.Roads.AlignmentHorizontalElementType.Straight;

            if (type == rscs.GetString(Resource.String.Alignment_Element_Line))
                return App.Services.Roads.AlignmentHorizontalElementType.Straight;
            else if (type == rscs.GetString(Resource.String.Alignment_Element_Circle))
                return App.Services.Roads.AlignmentHorizontalElementType.Circular;
            else if (type == rscs.GetString(Resource.String.Alignment_Element_Clothoid))
                return App.Services.Roads.AlignmentHorizontalElementType.Clothoid;
            else
                return App.Services.Roads.AlignmentHorizontalElementType.Straight;
        }

        /// <summary>
        /// The inverse of GetAlignmentHorizontalElementType. Unlisted values show the line label
        /// and so come back as Straight.
        /// </summary>
        public static string GetAlignmentHorizontalElementTypeString(Resources rscs, App.Services.Roads.AlignmentHorizontalElementType type)
        {
            if (App.Services.Roads.AlignmentHorizontalElementType.Straight == type)
                return rscs.GetString(Resource.String.Alignment_Element_Line);
            else if (App.Services.Roads.AlignmentHorizontalElementType.Circular == type)
                return rscs.GetString(Resource.String.Alignment_Element_Circle);
            else if (App.Services.Roads.AlignmentHorizontalElementType.Clothoid == type)
                return rscs.GetString(Resource.String.Alignment_Element_Clothoid);
            else
                return rscs.GetString(Resource.String.Alignment_Element_Line);
        }

        /// <summary>
        /// The texts are the labels of AlignmentVerticalFragment's type spinner: grade, symmetric
        /// parabola and top (given as Circular). Null and unknown texts give Grade.
        /// </summary>
        public static App.Services.Roads.AlignmentVerticalElementType GetAlignmentVerticalElementType(this Resources rscs, string type)
        {
            if (null == type)
                return App.Services.Roads.AlignmentVerticalElementType.Grade;

            if (type == rscs.GetString(Resource.String.vertical_type_drade))
                return App.Services.Roads.AlignmentVerticalElementType.Grade;
            else if (type == rscs.GetString(Resource.String.vertical_type_top))
                return App.Services.Roads.AlignmentVerticalElementType.Circular;
            else if (type == rscs.GetString(Resource.String.vertical_type_parabola_symetric))
                return App.Services.Roads.AlignmentVerticalElementType.Parabolic;

            return App.Services.Roads.AlignmentVerticalElementType.Grade;
        }

        public static string GetAlignmentVerticalElementTypeString(Resources rscs, App.Services.Roads.AlignmentVerticalElementType type)
        {
            // The inverse of the vertical type spinner mapping. Circular shows the top label, and
            // unlisted values show the grade label.
            if (App.Services.Roads.AlignmentVerticalElementType.Grade == type)
                return rscs.GetString(Resource.String.vertical_type_drade);
            else if (App.Services.Roads.AlignmentVerticalElementType.Circular == type)
                return rscs.GetString(Resource.String.vertical_type_top);
            else if (App.Services.Roads.AlignmentVerticalElementType.Parabolic == type)
                return rscs.GetString(Resource.String.vertical_type_parabola_symetric);
            return rscs.GetString(Resource.String.vertical_type_drade);
        }

        /// <summary>
        /// Null and unknown texts both give None. The texts are the labels of
        /// AlignmentHorizontalIntersectionFragment's type spinner, paired with the same enum values
        /// in the String method below, or a round trip would change the value.
        /// </summary>
        public static App.Services.Roads.AlignmentHorizontalIntersectionPointType GetAlignmentHorizontalIntersectionPointType(this Resources rscs, string type)
        {
            if (null == type)
                return App.Services.Roads.AlignmentHorizontalIntersectionPointType.None;

            if (type == rscs.GetString(Resource.String.Alignment_Horizontal_StartPoint))
                return App.Services.Roads.AlignmentHorizontalIntersectionPointType.None;
            else if (type == rscs.GetString(Resource.String.Alignment_Horizontal_PIPoint))
                return App.Services.Roads.AlignmentHorizontalIntersectionPointType.PI;
            else if (type == rscs.GetString(Resource.String.Alignment_Horizontal_EndPoint))
                return App.Services.Roads.AlignmentHorizontalIntersectionPointType.NPI;
            return App.Services.Roads.AlignmentHorizontalIntersectionPointType.None;
        }

        public static string GetAlignmentHorizontalIntersectionPointTypeString(this Resources rscs, App.Services.Roads.AlignmentHorizontalIntersectionPointType type)
        {
            // None shows as the start-point label and NPI as the end-point label, matching the
            // parse method above. Unlisted values show the start-point label.
            if (App.Services.Roads.AlignmentHorizontalIntersectionPointType.None == type)
                return rscs.GetString(Resource.String.Alignment_Horizontal_StartPoint);
            else if (App.Services.Roads.AlignmentHorizontalIntersectionPointType.PI == type)
                return rscs.GetString(Resource.String.Alignment_Horizontal_PIPoint);
            else if (App.Services.Roads.AlignmentHorizontalIntersectionPointType.NPI == type)
                return rscs.GetString(Resource.String.Alignment_Horizontal_EndPoint);
            return rscs.GetString(Resource.String.Alignment_Horizontal_StartPoint);
        }

        /// <summary>
        /// The grid-coordinates label, null and unmatched text give GridCoordinates. The
        /// local-terms label gives LocalCoordinates.
        /// </summary>
        public static App.Services.Roads.AlignmentHorizontalDefineMethod GethorizontalDefineMethod(Resources rscs, string type)
        {
            if (null == type)
                return App.Services.Roads.AlignmentHorizontalDefineMethod.GridCoordinates;

            if (type == rscs.GetString(Resource.String.Zone_GridCoordinates))
                return App.Services.Roads.AlignmentHorizontalDefineMethod.GridCoordinates;
            else if (type == rscs.GetString(Resource.String.Zone_Definetermsoflocal))
                return App.Services.Roads.AlignmentHorizontalDefineMethod.LocalCoordinates;
            return App.Services.Roads.AlignmentHorizontalDefineMethod.GridCoordinates;
        }

        /// <summary>
        /// The inverse of GethorizontalDefineMethod over the same two labels. Unlisted values show
        /// the grid-coordinates label.
        /// </summary>
        public static string GetAlignmentHorizontalDefineMethodString(Resources rscs, App.Services.Roads.AlignmentHorizontalDefineMethod type)
        {
            if (App.Services.Roads.AlignmentHorizontalDefineMethod.GridCoordinates == type)
                return rscs.GetString(Resource.String.Zone_GridCoordinates);
            else if (App.Services.Roads.AlignmentHorizontalDefineMethod.LocalCoordinates == type)
                return rscs.GetString(Resource.String.Zone_Definetermsoflocal);
            return rscs.GetString(Resource.String.Zone_GridCoordinates);
        }

        /// <summary>
        /// Four labels: the local-height label gives YZ and the grid-height label gives XZ. This
        /// pairing must match GetRoadPileTypeString. Null and unmatched text give GridCoordinates.
        /// </summary>
        public static RoadPileType GetRoadPileType(Resources rscs, string type)
        {
            if (null == type)
                return RoadPileType.GridCoordinates;

            if (type == rscs.GetString(Resource.String.Pile_GridCoordinates))
                return RoadPileType.GridCoordinates;
            else if (type == rscs.GetString(Resource.String.Pile_LocalCoordinates))
                return RoadPileType.LocalCoordinates;
            else if (type == rscs.GetString(Resource.String.Pile_LocalHeight))
                return RoadPileType.YZ;
            else if (type == rscs.GetString(Resource.String.Pile_GridHeight))
                return RoadPileType.XZ;

            return RoadPileType.GridCoordinates;
        }

        /// <summary>
        /// Mirrors GetRoadPileType: YZ shows the local-height label and XZ the grid-height label.
        /// Unlisted values show the grid-coordinates label.
        /// </summary>
        public static string GetRoadPileTypeString(Resources rscs, RoadPileType type)
        {
            if (RoadPileType.GridCoordinates == type)
                return rscs.GetString(Resource.String.Pile_GridCoordinates);
            else if (RoadPileType.LocalCoordinates == type)
                return rscs.GetString(Resource.String.Pile_LocalCoordinates);
            else if (RoadPileType.YZ == type)
                return rscs.GetString(Resource.String.Pile_LocalHeight);
            else if (RoadPileType.XZ == type)
                return rscs.GetString(Resource.String.Pile_GridHeight);
            return rscs.GetString(Resource.String.Pile_GridCoordinates);
        }

        // The forms called on the other argument: name.GetEllipsoidShowName(Resources), type.GetLengthString(Resources).
        public static string GetEllipsoidShowName(this string name, Resources rscs) => GetEllipsoidShowName(rscs, name);

        /// <summary>
        /// Each wrapper only reorders its arguments and calls the Resources-first method. Overload
        /// resolution picks the target by argument types, so the string-first and Resources-first
        /// forms reach the same code.
        /// </summary>
        public static string GetEllipsoidRealName(this string name, Resources rscs) => GetEllipsoidRealName(rscs, name);

        /// <summary>
        /// The argument order differs from the wrapped method: the name is the receiver, then the
        /// map, then resources.
        /// </summary>
        public static string GetProjectionShowName(this string name, Dictionary<ProjectionTypes, int> list, Resources rscs) => GetProjectionShowName(list, rscs, name);

        public static string GetProjectionRealName(this string name, Dictionary<ProjectionTypes, int> list, Resources rscs) => GetProjectionRealName(list, rscs, name);

        /// <summary>
        /// Lets a caller start from the unit value: type.GetLengthString(rscs) gives the same label
        /// as rscs.GetLengthString(type).
        /// </summary>
        public static string GetLengthString(this DistanceType type, Resources rscs) => GetLengthString(rscs, type);

        public static string GetAngleString(this AngleType type, Resources rscs) => GetAngleString(rscs, type);

        /// <summary>
        /// Null text works in the receiver form too, because calling an extension method on a null
        /// string does not throw; the result is SURVEYFOOT.
        /// </summary>
        public static DistanceType GetLengthType(this string type, Resources rscs) => GetLengthType(rscs, type);

        /// <summary>
        /// Null text gives SDMS, as in the Resources-first form.
        /// </summary>
        public static AngleType GetAngleType(this string type, Resources rscs) => GetAngleType(rscs, type);
    }
}
