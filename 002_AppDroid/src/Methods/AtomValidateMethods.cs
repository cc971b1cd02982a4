/*
 * Static checks run before survey, import and connection actions. Most return a bool, and many
 * show a localized alert or empty-input message before returning false (or true, for the
 * empty-input check), so a caller only has to branch on the result. The shared PlateauService
 * services supply coordinate-system names, antenna offsets, instrument readiness and station
 * setup. CanDoOpticalSurvey builds on IsInstrumentAndJobAvailable, so the job and instrument are
 * checked before the station setup is read.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.Bluetooth;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Net;
using Android.Net.Wifi;

using App.Services.Poco;
using App.Services.Utils;

using App.Droid.Utils;
using Brimeto.Ems.Definition;

namespace App.Droid.Methods
{
    public static class AtomValidateMethods
    {
        #region coord sys

        /// <summary>
        /// True only for a non-null system that is neither of the two placeholder zones of the
        /// customized system. When IsBroadcastRtcm is set, both names must also be non-blank. With
        /// IsBroadcastRtcm false, blank names are not rejected here.
        /// </summary>
        public static bool IsCoordSysExist(this CoordSysPoco coordSys)
        {
            return coordSys != null &&
                !IsNoDatumNoProjection(coordSys) &&
                !IsGridScale(coordSys) &&
                (!coordSys.IsBroadcastRtcm || (!string.IsNullOrWhiteSpace(coordSys.SystemName) && !string.IsNullOrWhiteSpace(coordSys.ZoneName)));
        }

        /// <summary>
        /// Both names must match exactly; string == is ordinal and case-sensitive, so a zone name
        /// differing only in case is not treated as this placeholder.
        /// </summary>
        public static bool IsNoDatumNoProjection(this CoordSysPoco coordSys)
        {
            return coordSys != null &&
                (
                    coordSys.SystemName == PlateauService.coordSysService.CustomizedSystem &&
                    coordSys.ZoneName == "No datum no projection"
                );
        }

        /// <summary>
        /// Same test as the PocoCoordSys overload, for callers holding only the two name strings.
        /// </summary>
        public static bool IsNoDatumNoProjection(this string systemName, string zoneName)
        {
            return
                    systemName == PlateauService.coordSysService.CustomizedSystem &&
                    zoneName == "No datum no projection";
        }

        /// <summary>
        /// Exact, case-sensitive match on the customized system and the grid-scale placeholder zone
        /// name.
        /// </summary>
        public static bool IsGridScale(this CoordSysPoco coordSys)
        {
            return coordSys != null &&
                (
                    coordSys.SystemName == PlateauService.coordSysService.CustomizedSystem &&
                    coordSys.ZoneName == "Grid scale 1.0"
                );
        }

        public static bool IsGridScale(this string systemName, string zoneName)
        {
            return
                    systemName == PlateauService.coordSysService.CustomizedSystem &&
                    zoneName == "Grid scale 1.0";
        }

        /// <summary>
        /// Two nulls count as the same and one null as different. Only SystemName and ZoneName are
        /// compared, so systems differing in other properties still match.
        /// </summary>
        public static bool IsSameCoordSys(this CoordSysPoco src, CoordSysPoco dst)
        {
            if (src == null && dst == null) { return true; }

            return src != null && dst != null &&
                src.SystemName == dst.SystemName && src.ZoneName == dst.ZoneName;
        }

        /// <summary>
        /// The lambda passes the alert's callback result straight through from action.
        /// </summary>
        public static void GeofencingNotInChina(Context context, Func<bool> action)
        {
            BasePopupMethods.AlertOK(context, Resource.String.geofencing_not_in_china, () => { return action(); });
        }

        #endregion

        #region offset

        /// <summary>
        /// measureToShowName is the displayed label and is mapped back to its real name through
        /// MeasureToList before querying the antenna service. Only slope-height measure methods are
        /// range-checked; any other method returns true without looking at antennaHeight.
        /// </summary>
        public static bool IsAntennaHeightInRange(Context context, Resources rsrs, AntennaModel antennaModel, string measureToShowName, double antennaHeight)
        {
            var measureName = AtomTypeParseMethods.GetRealName(AntennaModelConst.MeasureToList, rsrs, measureToShowName);
            var hOffset = PlateauService.antennaService.GetHOffsetWithMethod(antennaModel.TypeCode, measureName);
            if (PlateauService.antennaService.IsSlopeHeight(antennaModel.TypeCode, measureName))
            {
                // The allowed range runs from the method's horizontal offset up to
                // MaxAntennaHeight. The two calls differ only in the fifth argument (false, then
                // true), and the first failure returns at once.
                if (!BaseValidateMethods.IsInRange(context, antennaHeight, hOffset, AtomConst.MaxAntennaHeight, rsrs.GetString(Resource.String.receiver_antenna_height), false, true))
                {
                    return false;
                }
                if (!BaseValidateMethods.IsInRange(context, antennaHeight, hOffset, AtomConst.MaxAntennaHeight, rsrs.GetString(Resource.String.receiver_antenna_height), true, true))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same two-step check as the overload above, but the slope decision is taken from hOffset
        /// alone rather than from an antenna type and measure method.
        /// </summary>
        public static bool IsAntennaHeightInRange(Context context, Resources rsrs, double hOffset, double antennaHeight)
        {
            if (PlateauService.antennaService.IsSlopeHeight(hOffset))
            {
                if (!BaseValidateMethods.IsInRange(context, antennaHeight, hOffset, AtomConst.MaxAntennaHeight, rsrs.GetString(Resource.String.receiver_antenna_height), false, true))
                {
                    return false;
                }
                if (!BaseValidateMethods.IsInRange(context, antennaHeight, hOffset, AtomConst.MaxAntennaHeight, rsrs.GetString(Resource.String.receiver_antenna_height), true, true))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region point

        public static string IsCtrlPoint(PointPoco point, Resources rscs)
        {
            // Returns a localized label, not a bool. The masked value must equal the whole
            // ControlPoint flag for the point to count as a control point.
            return ((point.Flags & FeatureFlag.ControlPoint) != FeatureFlag.ControlPoint) ? rscs.GetString(Resource.String.not_control_point) : rscs.GetString(Resource.String.control_point);
        }

        public static bool IsAngleOnlyPoint(PointPoco point, Resources rscs)
        {
            // True only when every bit of AnglesOnly is set in Flags.
            return ((point.Flags & FeatureFlag.AnglesOnly) == FeatureFlag.AnglesOnly);
        }

        #endregion

        #region check component(network, location...)

        public static bool IsNetworkConnected(Context context)
        {
            var connectivityMgr = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            // False when the manager is missing or there is no active network, so offline devices
            // never reach IsConnected.
            return ((connectivityMgr != null) && (connectivityMgr.ActiveNetworkInfo != null) && connectivityMgr.ActiveNetworkInfo.IsConnected);
        }

        public static bool IsInputEmptyOrOnlySpace(Context context, NamePoco inputValue, int inputNameId)
        {
            return IsInputEmptyOrOnlySpace(context, inputValue, context.GetString(inputNameId));
        }

        /// <summary>
        /// Returns true when the input is empty, after the empty-input message has already been
        /// shown, so a caller can simply abort on true.
        /// </summary>
        public static bool IsInputEmptyOrOnlySpace(Context context, NamePoco inputValue, string inputName)
        {
            bool isEmpty = false;
            if (AtomPocoMethods.IsNullNamePoco(inputValue))
            {
                isEmpty = true;
            }

            if (isEmpty)
            {
                BaseValidateMethods.ShowEmptyInput(context, inputName);
            }

            return isEmpty;
        }

        #endregion

        #region import file

        /// <summary>
        /// A device matches on both Name and MacAddress, and the first match wins. On a match the
        /// stored Id is copied into poco even if the connection type differs; isConnectTypeMatch
        /// reports that difference separately. A null list or no match gives index int.MaxValue and
        /// isConnectTypeMatch false.
        /// </summary>
        public static bool IsDeviceExist(List<DevicePoco> deviceList, DevicePoco poco, out int index, out bool isConnectTypeMatch)
        {
            if (deviceList != null)
            {
                for (int i = 0; i < deviceList.Count; i++)
                {
                    if (deviceList[i].Name == poco.Name && deviceList[i].MacAddress == poco.MacAddress)
                    {
                        isConnectTypeMatch = (deviceList[i].connectionType == poco.connectionType);
                        index = i;
                        poco.Id = deviceList[i].Id;
                        return true;
                    }
                }
            }
            isConnectTypeMatch = false;
            index = int.MaxValue;
            return false;
        }

        #endregion

        public static bool IsPositionMatchFace(Context context, PointPoco point, FaceType faceType)
        {
            // The face is derived from the point's vertical angle.
            var face = PlateauService.opticalAlgorithService.GetFace(point.VA);
            if (face != faceType)
            {
                // Only a left-face mismatch shows an alert; any other mismatch returns false
                // silently.
                if (faceType == FaceType.FaceLeft)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.error_face_I);
                }
                return false;
            }
            return true;
        }

        public static bool IsComponentAvailable(Context context, Brimeto.Ems.Bsi.Sensors.InstrumentConnectionType connectionType)
        {
            switch (connectionType)
            {
                // A null DefaultAdapter means the device has no Bluetooth, which counts as
                // unavailable like a disabled adapter.
                case Brimeto.Ems.Bsi.Sensors.InstrumentConnectionType.CommunicationTypeBluetooth: return BluetoothAdapter.DefaultAdapter != null && BluetoothAdapter.DefaultAdapter.IsEnabled;
                case Brimeto.Ems.Bsi.Sensors.InstrumentConnectionType.CommunicationTypeWifi:
                    var wifiMgr = (WifiManager)context.GetSystemService(Context.WifiService);
                    return (wifiMgr != null) && wifiMgr.IsWifiEnabled;
                // Connection types other than Bluetooth and Wi-Fi need no local radio check and
                // are always treated as available.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Wraps IsNetworkConnected and shows the possible-offline alert when there is no
        /// connection.
        /// </summary>
        public static bool ValidateNetwork(this Context context)
        {
            if (!IsNetworkConnected(context))
            {
                BasePopupMethods.AlertOK(context, Resource.String.possible_offline);
                return false;
            }

            return true;
        }

        public static bool CanDoOpticalSurvey(Context context, JobPoco jobPoco)
        {
            // The job and instrument check runs first, so GetStationSetup is never reached with a
            // null job.
            if (!IsInstrumentAndJobAvailable(context, jobPoco)) { return false; }

            if (PlateauService.jobService.GetStationSetup(jobPoco).IsDefault)
            {
                BasePopupMethods.AlertOK(context, Resource.String.optical_setup_should_be_defined);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the first failing condition is alerted: a missing job is reported before instrument
        /// readiness is looked at.
        /// </summary>
        public static bool IsInstrumentAndJobAvailable(Context context, JobPoco jobPoco)
        {
            if (jobPoco == null)
            {
                BasePopupMethods.AlertOK(context, Resource.String.no_job_selected);
                return false;
            }
            if (!PlateauService.instrumentService.IsReady)
            {
                BasePopupMethods.AlertOK(context, Resource.String.instrument_not_ready);
                return false;
            }

            return true;
        }

        #region instrument configuration map

        public static bool IsTrotterWorkflow(Brimeto.Ems.Bsi.Sensors.PositionInstrumentType instrumentType, AntennaPoco antennaPoco = null)
        {
            // Without an explicit antenna, the antenna of the current instrument series is looked
            // up.
            if (antennaPoco == null)
            {
                antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
            }
            // maybe the current gnss has removed
            if (antennaPoco == null || antennaPoco.antenna == null)
            {
                return false;
            }

            // True only for a GNSS instrument type whose antenna is internal.
            return (instrumentType == Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.Gnss) &&
                (antennaPoco.antenna.IsInternal);
        }

        public static bool IsExternalProGnssModular(Brimeto.Ems.Bsi.Sensors.PositionInstrumentType instrumentType, Brimeto.Ems.Definition.InstrumentProperty properties)
        {
            // For example, ExternalAntennaId 3 with InternalAntennaId -1 gives true, while
            // InternalAntennaId 0 gives false, because the internal id must be negative.
            return (instrumentType == Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.PrismStonex) &&
                (properties.ExternalAntennaId > 0) && (properties.InternalAntennaId < 0);
        }

        #endregion
    }
}
