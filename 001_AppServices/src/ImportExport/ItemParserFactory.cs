/*
 * Builds, once per process, the fixed parser lists that describe the columns of each GNSS and
 * optical import or export layout, in nee and llh variants. Each helper such as AddNorth writes a
 * parser's settings into a shared ParameterPack and turns the pack into text. It passes that text
 * to Create, which reads it back into an ItemParserString or ItemParserDouble, and appends the
 * result to the target list. The private constructor fills each list, and Instance creates the
 * single object lazily under a lock; callers read the lists through read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace App.Services.ImportExport
{
    [Code(Developers.Kevin)]
    public class ItemParserFactory
    {
        /// <summary>
        /// Each list is created before any helper runs, because the helpers append to them. The
        /// order of the Add calls below is the order of the parsers in each list.
        /// </summary>
        private ItemParserFactory()
        {
            gnss_default_import_parser_llh = new List<ItemParser>();

            gnss_default_import_parser_nee = new List<ItemParser>();

            gnss_import_parser_name_code_llh = new List<ItemParser>();

            gnss_import_parser_name_code_nee = new List<ItemParser>();

            gnss_default_export_parser = new List<ItemParser>();

            gnss_export_parser_name_code_llh = new List<ItemParser>();

            gnss_export_parser_name_code_nee = new List<ItemParser>();

            gnss_cross_section_coordinate_parser = new List<ItemParser>();

            gnss_cross_section_offset_elevation_parser = new List<ItemParser>();

            optical_default_import_parser_llh = new List<ItemParser>();

            optical_default_import_parser_nee = new List<ItemParser>();

            optical_import_parser_name_code_llh = new List<ItemParser>();

            optical_import_parser_name_code_nee = new List<ItemParser>();

            optical_default_export_parse = new List<ItemParser>();

            optical_export_parser_name_code_nee = new List<ItemParser>();

            optical_export_parser_name_code_ha_va_sd_hi_ht_sf = new List<ItemParser>();

            // One pack is reused for every parser; each helper clears it before writing its own
            // entries.
            ParameterPack pp = new ParameterPack();

            #region GNSS import export default

            #region Import export default parser llh
            // Default GNSS llh list: Name and Code, then North, East and Elevation as optional
            // columns, then Latitude, Longitude and Height as mandatory ones, then the optional
            // precision, PDOP, Solution and Photo columns, thirteen in all.
            AddName(pp, gnss_default_import_parser_llh);
            AddCode(pp, gnss_default_import_parser_llh);
            AddNorth(pp, gnss_default_import_parser_llh, false);
            AddEast(pp, gnss_default_import_parser_llh, false);
            AddElevation(pp, gnss_default_import_parser_llh, false);
            AddLatitude(pp, gnss_default_import_parser_llh, true);
            AddLongitude(pp, gnss_default_import_parser_llh, true);
            AddHeight(pp, gnss_default_import_parser_llh, true);
            AddHPrecision(pp, gnss_default_import_parser_llh);
            AddVPrecision(pp, gnss_default_import_parser_llh);
            AddPDOP(pp, gnss_default_import_parser_llh); 
            AddSolution(pp, gnss_default_import_parser_llh);
            AddPhoto(pp, gnss_default_import_parser_llh);
            #endregion


            #region Import export default parser nee
            // Same thirteen columns in the same order as the llh list, with the mandatory flags
            // swapped: North, East and Elevation take the helpers' default of mandatory, and
            // Latitude, Longitude and Height are optional.
            AddName(pp, gnss_default_import_parser_nee);
            AddCode(pp, gnss_default_import_parser_nee);
            AddNorth(pp, gnss_default_import_parser_nee);
            AddEast(pp, gnss_default_import_parser_nee);
            AddElevation(pp, gnss_default_import_parser_nee);
            AddLatitude(pp, gnss_default_import_parser_nee, false);
            AddLongitude(pp, gnss_default_import_parser_nee, false);
            AddHeight(pp, gnss_default_import_parser_nee, false);
            AddHPrecision(pp, gnss_default_import_parser_nee);
            AddVPrecision(pp, gnss_default_import_parser_nee);
            AddPDOP(pp, gnss_default_import_parser_nee);
            AddSolution(pp, gnss_default_import_parser_nee);
            AddPhoto(pp, gnss_default_import_parser_nee);
            #endregion

            #endregion


            #region GNSS import export name code

            #region GNSS import export name code llh
            // Name, Code and the three geographic columns only; no flag is passed, so Latitude,
            // Longitude and Height are mandatory.
            AddName(pp, gnss_import_parser_name_code_llh);
            AddCode(pp, gnss_import_parser_name_code_llh);
            AddLatitude(pp, gnss_import_parser_name_code_llh);
            AddLongitude(pp, gnss_import_parser_name_code_llh);
            AddHeight(pp, gnss_import_parser_name_code_llh);
            #endregion

            #region GNSS import export name code nee
            // Same shape as the llh name-code list, with mandatory North, East and Elevation in
            // place of the geographic columns.
            AddName(pp, gnss_import_parser_name_code_nee);
            AddCode(pp, gnss_import_parser_name_code_nee);
            AddNorth(pp, gnss_import_parser_name_code_nee);
            AddEast(pp, gnss_import_parser_name_code_nee);
            AddElevation(pp, gnss_import_parser_name_code_nee);
            #endregion

            #endregion


            #region GNSS export default

            #region GNSS export default llh
            // The GNSS default export list has the same thirteen columns in the same order as the
            // default import lists. No flag is passed, so all six coordinate columns are
            // mandatory.
            AddName(pp, gnss_default_export_parser);
            AddCode(pp, gnss_default_export_parser);
            AddNorth(pp, gnss_default_export_parser);
            AddEast(pp, gnss_default_export_parser);
            AddElevation(pp, gnss_default_export_parser);
            AddLatitude(pp, gnss_default_export_parser);
            AddLongitude(pp, gnss_default_export_parser);
            AddHeight(pp, gnss_default_export_parser);
            AddHPrecision(pp, gnss_default_export_parser);
            AddVPrecision(pp, gnss_default_export_parser);
            AddPDOP(pp, gnss_default_export_parser);
            AddSolution(pp, gnss_default_export_parser);
            AddPhoto(pp, gnss_default_export_parser);
            #endregion


            #region GNSS export default nee
            #endregion

            #endregion


            #region GNSS export name code

            #region GNSS export name code llh
            // The export name-code lists hold the same five parsers, in the same order, as the
            // matching import name-code lists, but each list gets its own new parser objects.
            AddName(pp, gnss_export_parser_name_code_llh);
            AddCode(pp, gnss_export_parser_name_code_llh);
            AddLatitude(pp, gnss_export_parser_name_code_llh);
            AddLongitude(pp, gnss_export_parser_name_code_llh);
            AddHeight(pp, gnss_export_parser_name_code_llh);
            #endregion

            #region GNSS export name code nee
            AddName(pp, gnss_export_parser_name_code_nee);
            AddCode(pp, gnss_export_parser_name_code_nee);
            AddNorth(pp, gnss_export_parser_name_code_nee);
            AddEast(pp, gnss_export_parser_name_code_nee);
            AddElevation(pp, gnss_export_parser_name_code_nee);
            #endregion

            #endregion


            #region Cross section export

            #region Cross section coordinate
            // A mandatory SuiteName attribute comes first, then Name, Code and mandatory North,
            // East and Elevation.
            AddSuiteName(pp, gnss_cross_section_coordinate_parser);
            AddName(pp, gnss_cross_section_coordinate_parser);
            AddCode(pp, gnss_cross_section_coordinate_parser);
            AddNorth(pp, gnss_cross_section_coordinate_parser);
            AddEast(pp, gnss_cross_section_coordinate_parser);
            AddElevation(pp, gnss_cross_section_coordinate_parser);
            #endregion

            #region Cross section offset elevation
            // Same leading columns as the coordinate list, but a mandatory Offset attribute
            // replaces North and East; Elevation stays mandatory.
            AddSuiteName(pp, gnss_cross_section_offset_elevation_parser);
            AddName(pp, gnss_cross_section_offset_elevation_parser);
            AddCode(pp, gnss_cross_section_offset_elevation_parser);
            AddOffset(pp, gnss_cross_section_offset_elevation_parser);
            AddElevation(pp, gnss_cross_section_offset_elevation_parser);
            #endregion

            #endregion


            #region Optical import export default

            #region Optical import export default llh
            // The optical default lists pair one coordinate set, here mandatory Latitude,
            // Longitude and Height, with six optical columns. The optical columns are HA, VA, SD,
            // InstrumentHeight, TargetHeight and ScaleFactor, all created optional.
            AddName(pp, optical_default_import_parser_llh);
            AddCode(pp, optical_default_import_parser_llh);
            AddLatitude(pp, optical_default_import_parser_llh);
            AddLongitude(pp, optical_default_import_parser_llh);
            AddHeight(pp, optical_default_import_parser_llh);
            AddHA(pp, optical_default_import_parser_llh);
            AddVA(pp, optical_default_import_parser_llh);
            AddSD(pp, optical_default_import_parser_llh);
            AddInstrumentHeight(pp, optical_default_import_parser_llh);
            AddTargetHeight(pp, optical_default_import_parser_llh);
            AddScaleFactor(pp, optical_default_import_parser_llh);
            #endregion

            #region Optical import export default nee
            // Same six optical columns as the llh list, with mandatory North, East and Elevation
            // as the coordinate set.
            AddName(pp, optical_default_import_parser_nee);
            AddCode(pp, optical_default_import_parser_nee);
            AddNorth(pp, optical_default_import_parser_nee);
            AddEast(pp, optical_default_import_parser_nee);
            AddElevation(pp, optical_default_import_parser_nee);
            AddHA(pp, optical_default_import_parser_nee);
            AddVA(pp, optical_default_import_parser_nee);
            AddSD(pp, optical_default_import_parser_nee);
            AddInstrumentHeight(pp, optical_default_import_parser_nee);
            AddTargetHeight(pp, optical_default_import_parser_nee);
            AddScaleFactor(pp, optical_default_import_parser_nee);

            #endregion

            #endregion


            #region Optical import export name code

            #region Optical import export name code llh
            // The optical name-code import lists hold the same five parsers as the GNSS name-code
            // lists, as separate objects.
            AddName(pp, optical_import_parser_name_code_llh);
            AddCode(pp, optical_import_parser_name_code_llh);
            AddLatitude(pp, optical_import_parser_name_code_llh);
            AddLongitude(pp, optical_import_parser_name_code_llh);
            AddHeight(pp, optical_import_parser_name_code_llh);
            #endregion

            #region Optical import export name code nee
            AddName(pp, optical_import_parser_name_code_nee);
            AddCode(pp, optical_import_parser_name_code_nee);
            AddNorth(pp, optical_import_parser_name_code_nee);
            AddEast(pp, optical_import_parser_name_code_nee);
            AddElevation(pp, optical_import_parser_name_code_nee);
            #endregion

            #endregion


            #region Optical export default

            #region Optical export default llh
            // The optical default export list matches the optical nee import list column for
            // column: mandatory North, East and Elevation, followed by the six optional optical
            // columns.
            AddName(pp, optical_default_export_parse);
            AddCode(pp, optical_default_export_parse);
            AddNorth(pp, optical_default_export_parse);
            AddEast(pp, optical_default_export_parse);
            AddElevation(pp, optical_default_export_parse);
            AddHA(pp, optical_default_export_parse);
            AddVA(pp, optical_default_export_parse);
            AddSD(pp, optical_default_export_parse);
            AddInstrumentHeight(pp, optical_default_export_parse);
            AddTargetHeight(pp, optical_default_export_parse);
            AddScaleFactor(pp, optical_default_export_parse);

            #endregion

            #region Optical export default nee
            #endregion
            #endregion


            #region Optical export name code

            #region Optical export name code llh
            #endregion


            #region Optical export name code nee
            // Name, Code and mandatory North, East and Elevation, like the GNSS export name-code
            // nee list.
            AddName(pp, optical_export_parser_name_code_nee);
            AddCode(pp, optical_export_parser_name_code_nee);
            AddNorth(pp, optical_export_parser_name_code_nee);
            AddEast(pp, optical_export_parser_name_code_nee);
            AddElevation(pp, optical_export_parser_name_code_nee);
            #endregion


            #region Optical export name code ha_va_sd_hi_ht_sf
            // Name and Code followed only by the six optional optical columns, with no coordinate
            // parsers.
            AddName(pp, optical_export_parser_name_code_ha_va_sd_hi_ht_sf);
            AddCode(pp, optical_export_parser_name_code_ha_va_sd_hi_ht_sf);
            AddHA(pp, optical_export_parser_name_code_ha_va_sd_hi_ht_sf);
            AddVA(pp, optical_export_parser_name_code_ha_va_sd_hi_ht_sf);
            AddSD(pp, optical_export_parser_name_code_ha_va_sd_hi_ht_sf);
            AddInstrumentHeight(pp, optical_export_parser_name_code_ha_va_sd_hi_ht_sf);
            AddTargetHeight(pp, optical_export_parser_name_code_ha_va_sd_hi_ht_sf);
            AddScaleFactor(pp, optical_export_parser_name_code_ha_va_sd_hi_ht_sf);
            #endregion

            #endregion
        }

        /// <summary>
        /// SuiteName, like Name, is a mandatory attribute string, so exporting an empty value gives
        /// ErrorNullOrSpace.
        /// </summary>
        public void AddSuiteName(ParameterPack pp, List<ItemParser> list)
        {
            AddItemParserString(pp, list, ImportExportColName.SuiteName, true, true);
        }

        public void AddName(ParameterPack pp, List<ItemParser> list)
        {
            AddItemParserString(pp, list, ImportExportColName.Name, true, true);
        }

        /// <summary>
        /// Code is optional: an empty value exports as an empty string with Ok instead of an error.
        /// </summary>
        public void AddCode(ParameterPack pp, List<ItemParser> list)
        {
            AddItemParserString(pp, list, ImportExportColName.Code, false, true);
        }

        /// <summary>
        /// North, East, Elevation and Height share the range -100000000 to 100000000 and export
        /// with 4 decimals. isMandatory defaults to true, so callers pass false to make them
        /// optional.
        /// </summary>
        public void AddNorth(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColName.North, isMandatory, false, -100000000, 100000000, 4);
        }

        public void AddEast(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColName.East, isMandatory, false, -100000000, 100000000, 4);
        }

        public void AddElevation(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColName.Elevation, isMandatory, false, -100000000, 100000000, 4);
        }

        /// <summary>
        /// Unlike the coordinate doubles, Offset is created as an attribute.
        /// </summary>
        public void AddOffset(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColName.Offset, isMandatory, true, -100000000, 100000000, 4);
        }

        /// <summary>
        /// Latitude and longitude are limited to -90 to 90 and -180 to 180, bounds included, and
        /// export with 10 decimals, so 45.5 is written as 45.5000000000.
        /// </summary>
        public void AddLatitude(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColName.Latitude, isMandatory, false, -90.0, 90.0, 10);
        }

        public void AddLongitude(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColName.Longitude, isMandatory, false, -180.0, 180.0, 10);
        }

        public void AddHeight(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColName.Height, isMandatory, false, -100000000, 100000000, 4);
        }

        /// <summary>
        /// Creates an optional attribute string parser, with the same settings as Code.
        /// </summary>
        public void AddDateTime(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserString(pp, list, ImportExportColName.DateTime, false, true);
        }


        /// <summary>
        /// HPrecision and VPrecision accept 0 to 100, bounds included, and export with 3 decimals;
        /// both are optional attributes.
        /// </summary>
        public void AddHPrecision(ParameterPack pp, List<ItemParser> list)
        {
            AddItemParserDouble(pp, list, ImportExportColNameGnss.H_Precision, false, true, 0.0, 100.0, 3);
        }

        public void AddVPrecision(ParameterPack pp, List<ItemParser> list)
        {
            AddItemParserDouble(pp, list, ImportExportColNameGnss.V_Precision, false, true, 0.0, 100.0, 3);
        }

        /// <summary>
        /// PDOP tops out at 99.9, so importing 100 returns ErrorOutOfRange; exports use 4 decimals.
        /// </summary>
        public void AddPDOP(ParameterPack pp, List<ItemParser> list)
        {
            AddItemParserDouble(pp, list, ImportExportColNameGnss.PDOP, false, true, 0.0, 99.9, 4);
        }

        /// <summary>
        /// Solution and Photo are optional attribute strings, carried through as text.
        /// </summary>
        public void AddSolution(ParameterPack pp, List<ItemParser> list)
        {
            AddItemParserString(pp, list, ImportExportColNameGnss.Solution, false, true);
        }

        public void AddPhoto(ParameterPack pp, List<ItemParser> list)
        {
            AddItemParserString(pp, list, ImportExportColNameGnss.Photo, false, true);
        }


        /// <summary>
        /// HA and VA are optional attributes limited to 0 to 360, bounds included, with 10
        /// decimals.
        /// </summary>
        public void AddHA(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColNameOptical.HA, false, true, 0, 360, 10);
        }

        public void AddVA(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColNameOptical.VA, false, true, 0, 360, 10);
        }

        /// <summary>
        /// SD uses the wide coordinate range, so negative values are accepted.
        /// </summary>
        public void AddSD(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColNameOptical.SD, false, true, -100000000, 100000000, 4);
        }

        /// <summary>
        /// Instrument and target heights accept 0 to 999 with 4 decimals.
        /// </summary>
        public void AddInstrumentHeight(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColNameOptical.InstrumentHeight, false, true, 0, 999, 4);
        }

        public void AddTargetHeight(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColNameOptical.TargetHeight, false, true, 0, 999, 4);
        }

        /// <summary>
        /// ScaleFactor accepts 0 to 2, bounds included, and exports with 10 decimals, so 1 becomes
        /// 1.0000000000.
        /// </summary>
        public void AddScaleFactor(ParameterPack pp, List<ItemParser> list, bool isMandatory = true)
        {
            AddItemParserDouble(pp, list, ImportExportColNameOptical.ScaleFactor, false, true, 0, 2, 10);
        }

        /// <summary>
        /// Encodes the settings as text and decodes them again through Create, so parsers built
        /// here take the same path as any text passed to Create. Clearing first keeps the previous
        /// parser's Min, Max or digit entries out of this pack; bool.ToString writes "True" or
        /// "False".
        /// </summary>
        private void AddItemParserString(ParameterPack pp, List<ItemParser> list, string text, 
            bool isMandatory, bool isAttribute)
        {
            pp.Clear();
            pp.Add(ItemParserParameter.Name, text);
            pp.Add(ItemParserParameter.Mandatory, isMandatory.ToString());
            pp.Add(ItemParserParameter.IsAttribute, isAttribute.ToString());

            list.Add(Create(ItemParserType.String, pp.ToString()));
        }

        /// <summary>
        /// Numbers are written in the invariant culture, so a bound like 99.9 becomes "99.9" rather
        /// than "99,9" under a culture that uses a comma for decimals.
        /// </summary>
        private void AddItemParserDouble(ParameterPack pp, List<ItemParser> list, string text, 
            bool isMandatory, bool isAttribute, double min, double max, int digitCount = 3)
        {
            pp.Clear();
            pp.Add(ItemParserParameter.Name, text);
            pp.Add(ItemParserParameter.Mandatory, isMandatory.ToString());
            pp.Add(ItemParserParameter.IsAttribute, isAttribute.ToString());
            pp.Add(ItemParserParameter.Min, min.ToString(CultureInfo.InvariantCulture));
            pp.Add(ItemParserParameter.Max, max.ToString(CultureInfo.InvariantCulture));
            pp.Add(ItemParserParameter.DecimalDigits, digitCount.ToString(CultureInfo.InvariantCulture));

            list.Add(Create(ItemParserType.Double, pp.ToString()));
        } 

        /// <summary>
        /// Builds a double parser from the same settings as AddItemParserDouble but returns it
        /// instead of appending it, by calling CreateItemParserDouble directly. It clears and
        /// overwrites the caller's pack, so that pack must not still hold entries the caller needs.
        /// </summary>
        public ItemParser CreateParameterPackDouble(ParameterPack pp, string text, bool isMandatory, bool isAttribute,
            double min, double max, int digitCount = 3)
        {
            pp.Clear();
            pp.Add(ItemParserParameter.Name, text);
            pp.Add(ItemParserParameter.Mandatory, isMandatory.ToString());
            pp.Add(ItemParserParameter.IsAttribute, isAttribute.ToString());
            pp.Add(ItemParserParameter.Min, min.ToString(CultureInfo.InvariantCulture));
            pp.Add(ItemParserParameter.Max, max.ToString(CultureInfo.InvariantCulture));
            pp.Add(ItemParserParameter.DecimalDigits, digitCount.ToString(CultureInfo.InvariantCulture));

            return CreateItemParserDouble(pp.ToString());
        }

        /// <summary>
        /// Dispatches on type to the matching decoder. An ItemParserType with no case gives null,
        /// as does a parameter string whose name, mandatory or is_attribute entry the pack cannot
        /// read.
        /// </summary>
        public ItemParser Create(ItemParserType type, string parameters)
        {
            switch (type)
            {
                case ItemParserType.String:
                    return CreateItemParserString(parameters);
                case ItemParserType.Double:
                    return CreateItemParserDouble(parameters);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each property returns the same list object built in the constructor, typed as read-only,
        /// so every caller shares these parser objects.
        /// </summary>
        public IReadOnlyList<ItemParser> GnssDefaultImportParserLlh
        {
            get
            {
                return gnss_default_import_parser_llh;
            }
        }

        public IReadOnlyList<ItemParser> GnssDefaultImportParserNee
        {
            get
            {
                return gnss_default_import_parser_nee;
            }
        }

        public IReadOnlyList<ItemParser> GnssImportParserNameCodeLlh
        {
            get
            {
                return gnss_import_parser_name_code_llh;
            }
        }

        public IReadOnlyList<ItemParser> GnssImportParserNameCodeNee
        {
            get
            {
                return gnss_import_parser_name_code_nee;
            }
        }

        public IReadOnlyList<ItemParser> GnssDefaultExportParser
        {
            get
            {
                return gnss_default_export_parser;
            }
        }

        public IReadOnlyList<ItemParser> GnssExportParserNameCodeLlh
        {
            get
            {
                return gnss_export_parser_name_code_llh;
            }
        }

        public IReadOnlyList<ItemParser> GnssExportParserNameCodeNee
        {
            get
            {
                return gnss_export_parser_name_code_nee;
            }
        }

        public IReadOnlyList<ItemParser> GnssExportParserCrossSectionCoordinate
        {
            get
            {
                return gnss_cross_section_coordinate_parser;
            }
        }

        public IReadOnlyList<ItemParser> GnssExportParserCrossSectionOffsetElevation
        {
            get
            {
                return gnss_cross_section_offset_elevation_parser;
            }
        }


        //////////// optical


        public IReadOnlyList<ItemParser> OpticalDefaultImportParserLlh
        {
            get
            {
                return optical_default_import_parser_llh;
            }
        }

        public IReadOnlyList<ItemParser> OpticalDefaultImportParserNee
        {
            get
            {
                return optical_default_import_parser_nee;
            }
        }

        public IReadOnlyList<ItemParser> OpticalImportParserNameCodeLlh
        {
            get
            {
                return optical_import_parser_name_code_llh;
            }
        }

        public IReadOnlyList<ItemParser> OpticalImportParserNameCodeNee
        {
            get
            {
                return optical_import_parser_name_code_nee;
            }
        }

        /// <summary>
        /// Backed by optical_default_export_parse, the field filled by the optical default export
        /// block.
        /// </summary>
        public IReadOnlyList<ItemParser> OpticalDefaultExportParser
        {
            get
            {
                return optical_default_export_parse;
            }
        }

        public IReadOnlyList<ItemParser> OpticalExportParserNameCodeNee
        {
            get
            {
                return optical_export_parser_name_code_nee;
            }
        }

        public IReadOnlyList<ItemParser> OpticalExportParserNameCodeHaVaSdHiHtSf
        {
            get
            {
                return optical_export_parser_name_code_ha_va_sd_hi_ht_sf;
            }
        }

        /// <summary>
        /// Rebuilds a pack from the text and requires all three entries; if any lookup fails, the
        /// method returns null. The initial values are replaced by the out arguments.
        /// </summary>
        private ItemParser CreateItemParserString(string parameters)
        {
            ParameterPack pp = new ParameterPack(parameters);

            string name = "";
            if (!pp.TryGet(ItemParserParameter.Name, out name))
            {
                return null;
            }

            bool mandatory = true;
            if (!pp.TryGetBool(ItemParserParameter.Mandatory, out mandatory))
            {
                return null;
            }

            bool is_attribute = false;
            if (!pp.TryGetBool(ItemParserParameter.IsAttribute, out is_attribute))
            {
                return null;
            }

            return new ItemParserString(name, mandatory, is_attribute);
        }

        /// <summary>
        /// Name, mandatory and is_attribute are required as in the string case. Min, Max and
        /// decimal_digits are read with double.MinValue, double.MaxValue and 3 as the second
        /// arguments, the last matching ItemParserDouble's default digit count.
        /// </summary>
        private ItemParser CreateItemParserDouble(string parameters)
        {
            ParameterPack pp = new ParameterPack(parameters);

            string name = "";
            if (!pp.TryGet(ItemParserParameter.Name, out name))
            {
                return null;
            }

            bool mandatory = true;
            if (!pp.TryGetBool(ItemParserParameter.Mandatory, out mandatory))
            {
                return null;
            }

            bool is_attribute = false;
            if (!pp.TryGetBool(ItemParserParameter.IsAttribute, out is_attribute))
            {
                return null;
            }

            double min = pp.GetDoubleEx(ItemParserParameter.Min, double.MinValue);

            double max = pp.GetDoubleEx(ItemParserParameter.Max, double.MaxValue);

            int decimalDigits = pp.GetIntegerEx(ItemParserParameter.DecimalDigits, 3);

            return new ItemParserDouble(name, mandatory, is_attribute, min, max, decimalDigits);
        }

        /// <summary>
        /// Because the field is volatile, a thread that skips the lock in Instance sees the fully
        /// constructed factory once the reference is published.
        /// </summary>
        private static volatile ItemParserFactory _instance = null;
        /// <summary>
        /// Private lock object, used only by Instance.
        /// </summary>
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// These lists are created and filled in the constructor and exposed through the read-only
        /// properties above.
        /// </summary>
        private List<ItemParser> gnss_default_import_parser_llh;
        private List<ItemParser> gnss_default_import_parser_nee;
        private List<ItemParser> gnss_import_parser_name_code_llh;
        private List<ItemParser> gnss_import_parser_name_code_nee;

        private List<ItemParser> gnss_default_export_parser;
        private List<ItemParser> gnss_export_parser_name_code_llh;
        private List<ItemParser> gnss_export_parser_name_code_nee;

        private List<ItemParser> gnss_cross_section_coordinate_parser;
        private List<ItemParser> gnss_cross_section_offset_elevation_parser;

        private List<ItemParser> optical_default_import_parser_llh;
        private List<ItemParser> optical_default_import_parser_nee;

        private List<ItemParser> optical_import_parser_name_code_llh;
        private List<ItemParser> optical_import_parser_name_code_nee;

        private List<ItemParser> optical_default_export_parse;
        private List<ItemParser> optical_export_parser_name_code_nee;
        private List<ItemParser> optical_export_parser_name_code_ha_va_sd_hi_ht_sf;


        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the factory exists, and the
        /// inner test stops a thread that was waiting on the lock from building a second factory.
        /// The first access pays the cost of building all sixteen lists.
        /// </summary>
        public static ItemParserFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new ItemParserFactory();
                        }
                    }
                }
                return _instance;
            }    
        }
    }
}
