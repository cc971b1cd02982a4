/*
 * Text column parser: import accepts any non-blank text unchanged, and export trims surrounding
 * whitespace.
 */
using System;
using Brimeto.Ems.Cross;

namespace App.Services.ImportExport
{
    [Code(Developers.Kevin)]

    class ItemParserString : ItemParser
    {
        public ItemParserString(string name, bool mandatory, bool is_attribute) :
            base(ItemParserType.String, name, mandatory, is_attribute)
        {
  
        }

        public override ImportExportParseResult ParseImport(string import, out object value)
        {
            value = "";

            // Blank input is rejected even for optional columns; Mandatory is checked only on
            // export.
            if (string.IsNullOrWhiteSpace(import))
            {
                return ImportExportParseResult.ErrorNullOrSpace;
            }

            value = import;

            return ImportExportParseResult.Ok;
        }

        public override ImportExportParseResult ParseExport(object value, out string export)
        {
            export = "";

            // For an optional column, a null or blank value such as "  " yields Ok with an empty
            // export string.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                if (Mandatory)
                {
                    return ImportExportParseResult.ErrorNullOrSpace;
                }
            }
            else
            {
                // Trimming means " A1 " exports as "A1".
                export = value.ToString().Trim();
            }

            return ImportExportParseResult.Ok;
        }
    }
}
