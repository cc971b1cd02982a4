using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Widget;
using App.Droid.Utils;
using App.Services.Poco;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Definition;

namespace App.Droid.Methods
{
    /// <summary>
    /// The antenna choices shared by the antenna screen and the base station screen: internal or
    /// external antenna, the external models known by name (AntennaModelConst) or "Undefined",
    /// for which the offsets are typed in, and the measure-to points of the chosen model.
    /// </summary>
    public static class AtomAntennaMethods
    {
        /// <summary>The external models offered, by name and type code.</summary>
        private static readonly Dictionary<string, int> ExternalModels = new Dictionary<string, int>
        {
            { AntennaModelConst.ASH111661, AntennaModelConst.ASH111661_Code },
            { AntennaModelConst.SPGARover, AntennaModelConst.SPGARover_Code },
            { AntennaModelConst.Zephyr3Rover, AntennaModelConst.Zephyr3Rover_Code },
            { AntennaModelConst.Zephyr3Base, AntennaModelConst.Zephyr3Base_Code },
            { AntennaModelConst.GA830, AntennaModelConst.GA830_Code },
            { AntennaModelConst.GNSSChokeRing, AntennaModelConst.GNSSChokeRing_Code },
            { AntennaModelConst.GNSSChokeRingv2, AntennaModelConst.GNSSChokeRingv2_Code },
            { AntennaModelConst.GNSSChokeRingv2SCISDome, AntennaModelConst.GNSSChokeRingv2SCISDome_Code },
            { AntennaModelConst.RNGA3R, AntennaModelConst.RNGA3R_Code },
        };

        private static bool IsInternalType(Resources resources, string antennaType)
        {
            return antennaType == resources.GetString(Resource.String.internal_antenna) || antennaType == resources.GetString(Resource.String.rover_receiver_internal_antenna);
        }

        /// <summary>
        /// True for the "Undefined" model: an antenna whose offsets the user types in.
        /// </summary>
        public static bool IsDefinedAntenna(Resources resources, string antennaType, string antennaModel)
        {
            return antennaModel == resources.GetString(Resource.String.antennatype_item_undefined);
        }

        public static bool IsAntennaModelExist(AntennaModel antennaModel, List<string> antennaModelItems)
        {
            return antennaModel != null && antennaModelItems.Contains(antennaModel.Name);
        }

        /// <summary>The antenna's type code, 0 when it has no model.</summary>
        public static int GetAntennaId(Antenna antenna)
        {
            return antenna != null && antenna.HasModel && antenna.AntennaModel != null ? antenna.AntennaModel.TypeCode : 0;
        }

        public static void GetAntennaHeightAndMesureTo(AntennaPoco antennaPoco, PositionInstrumentType instrumentType, out double antennaHeight, out string measureTo)
        {
            antennaHeight = antennaPoco?.antenna?.AntennaHeight ?? 0;
            measureTo = antennaPoco?.antenna?.MeasureMethodOriginal ?? antennaPoco?.antenna?.MeasureTo ?? string.Empty;
        }

        /// <summary>
        /// Fills the model list for the antenna type chosen: the receiver's own model for the
        /// internal antenna, else the known external models and "Undefined".
        /// </summary>
        public static void SelectedAntennaTypeHandler(Resources resources, List<string> antennaModelItems, ArrayAdapter<string> antennaModelAdapter, string antennaType,
            AntennaModel antennaInfoInternal, PositionInstrumentType instrumentType, InstrumentProperty instrumentProperties, bool isBase)
        {
            antennaModelItems.CollectionViewClear(antennaModelAdapter);
            if (IsInternalType(resources, antennaType))
            {
                if (antennaInfoInternal != null)
                    antennaModelItems.CollectionViewAdd(antennaModelAdapter, antennaInfoInternal.Name);
                return;
            }
            antennaModelItems.CollectionViewAddRange(antennaModelAdapter, ExternalModels.Keys);
            antennaModelItems.CollectionViewAdd(antennaModelAdapter, resources.GetString(Resource.String.antennatype_item_undefined));
        }

        /// <summary>
        /// For the model chosen: keeps the external model (looked up by its type code), fills the
        /// measure-to list from the model's measuring methods (every measure-to point for "Undefined"
        /// or a model without methods) and shows the offset rows only for "Undefined".
        /// </summary>
        public static void SelectAntennaModelHandler(Resources resources, string antennaModel, string antennaType, ref AntennaModel antennaInfoInternal, ref AntennaModel antennaInfoExternal,
            List<string> measureToItems, ArrayAdapter<string> measureToAdapter, PositionInstrumentType instrumentType, InstrumentProperty instrumentProperties,
            TableRow measureToRow, TableRow hOffsetRow, TableRow vOffsetRow)
        {
            bool undefined = IsDefinedAntenna(resources, antennaType, antennaModel);
            AntennaModel model = null;
            if (!undefined)
            {
                if (IsInternalType(resources, antennaType))
                {
                    model = antennaInfoInternal;
                }
                else if (ExternalModels.TryGetValue(antennaModel, out int code))
                {
                    if (antennaInfoExternal == null || antennaInfoExternal.Name != antennaModel)
                        antennaInfoExternal = PlateauService.antennaService.FindAntennaInfoById(code).Result?.antenna?.AntennaModel ?? new AntennaModel { Name = antennaModel, TypeCode = code };
                    model = antennaInfoExternal;
                }
            }

            var measureTo = undefined || model?.MeasureMethod == null
                ? AntennaModelConst.MeasureToList.Keys.ToList()
                : model.MeasureMethod.ToList();
            measureToItems.CollectionViewClear(measureToAdapter);
            measureToItems.CollectionViewAddRange(measureToAdapter, measureTo.Select(x => AtomTypeParseMethods.GetShowName(AntennaModelConst.MeasureToList, resources, x)));

            measureToRow.Visibility = BaseViewMethods.GetVisblility(measureToItems.Count > 0);
            hOffsetRow.Visibility = BaseViewMethods.GetVisblility(undefined);
            vOffsetRow.Visibility = BaseViewMethods.GetVisblility(undefined);
        }

        /// <summary>
        /// Writes the choices into the antenna. The height (and, for "Undefined", the offsets)
        /// must be numbers; else an alert is shown and false returned. A known model takes its
        /// offsets from the antenna service for the measure-to point; the receiver's name for
        /// that measuring method is kept when it has one.
        /// </summary>
        public static bool ConfigureAntennaModel(Antenna antenna, Context context, string antennaType, string antennaModel, string measureTo, List<string> measureToItems,
            string hOffset, string vOffset, string antennaHeight, AntennaModel antennaInfoInternal, AntennaModel antennaInfoExternal, List<string> measureMethods)
        {
            var resources = context.Resources;
            bool undefined = IsDefinedAntenna(resources, antennaType, antennaModel);
            if (antennaHeight.IsNullWhiteSpaceOrNaN())
            {
                BasePopupMethods.AlertOK(context, Resource.String.antenna_warning2);
                return false;
            }
            if (undefined && (hOffset.IsNullWhiteSpaceOrNaN() || vOffset.IsNullWhiteSpaceOrNaN()))
            {
                BasePopupMethods.AlertOK(context, Resource.String.antenna_warning1);
                return false;
            }

            antenna.IsInternal = IsInternalType(resources, antennaType);
            antenna.HasModel = !undefined;
            antenna.AntennaModel = undefined ? null : antenna.IsInternal ? antennaInfoInternal : antennaInfoExternal;
            antenna.MeasureTo = AtomTypeParseMethods.GetRealName(AntennaModelConst.MeasureToList, resources, measureTo);
            antenna.MeasureMethodOriginal = measureMethods?.FirstOrDefault(x => x == antenna.MeasureTo) ?? antenna.MeasureTo;
            antenna.AntennaHeight = App.Services.Utils.ValueParseMethods.DoubleParse(antennaHeight);
            if (undefined)
            {
                antenna.HOffset = App.Services.Utils.ValueParseMethods.DoubleParse(hOffset);
                antenna.VOffset = App.Services.Utils.ValueParseMethods.DoubleParse(vOffset);
            }
            else if (antenna.AntennaModel != null)
            {
                antenna.HOffset = PlateauService.antennaService.GetHOffsetWithMethod(antenna.AntennaModel.TypeCode, antenna.MeasureTo);
                antenna.VOffset = PlateauService.antennaService.GetVOffsetWithMethod(antenna.AntennaModel.TypeCode, antenna.MeasureTo);
            }
            return true;
        }
    }
}
