/*
 * Parses and formats one numeric column, rejecting any value outside the inclusive Min to Max
 * range. Import turns text into a double. Export takes a double, a float, or anything whose
 * ToString text parses; it range-checks the number and writes it in the invariant culture with
 * ExportDecimalDigits decimals.
 */
using System;
using System.Globalization;
using App.Services.Utils;
using Brimeto.Ems.Cross;

namespace App.Services.ImportExport
{
    [Code(Developers.Kevin)]
    class ItemParserDouble : ItemParser
    {
        public ItemParserDouble(string name, bool mandatory, bool is_attribute, double min_value, double max_value, int export_decimal_digits = 3) :
            base(ItemParserType.Double, name, mandatory, is_attribute)
        {
            Min = min_value;
            Max = max_value;
            ExportDecimalDigits = export_decimal_digits;
        }

        public override ImportExportParseResult ParseImport(string import, out object value)
        {
            // NaN is the value callers receive on every error return.
            value = double.NaN;

            if (string.IsNullOrWhiteSpace(import))
            {
                return ImportExportParseResult.ErrorNullOrSpace;
            }

            double v;

            if (!ValueParseMethods.DoubleTryParse(import, out v))
            {
                return ImportExportParseResult.ErrorBadFormat;
            }

            // Both bounds are inclusive, so a value equal to Min or Max is accepted.
            if (v < Min || v > Max)
            {
                return ImportExportParseResult.ErrorOutOfRange;
            }

            value = v;

            return ImportExportParseResult.Ok;
        }

        public override ImportExportParseResult ParseExport(object value, out string export)
        {
            export = "";

            // A null or blank value is an error only for a mandatory column; an optional one
            // returns Ok with an empty export string.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                if (Mandatory)
                {
                    return ImportExportParseResult.ErrorNullOrSpace;
                }
                else
                {
                    return ImportExportParseResult.Ok;
                }
            }

            double v = double.NaN;

            // Doubles and floats convert directly; any other type, such as a string, goes through
            // its ToString text.
            if (value is double || value is float)
            {
                v = Convert.ToDouble(value);
            }
            else if (!ValueParseMethods.DoubleTryParse(value.ToString(), out v))
            {
                return ImportExportParseResult.ErrorBadFormat;
            }

            if (v < Min || v > Max)
            {
                return ImportExportParseResult.ErrorOutOfRange;
            }

            // Builds a format string such as {0:F4} from ExportDecimalDigits; with 4 digits, 12.3
            // exports as "12.3000".
            export = string.Format(CultureInfo.InvariantCulture, "{0:F" + ExportDecimalDigits.ToString(CultureInfo.InvariantCulture) + "}", v);

            return ImportExportParseResult.Ok;
        }

        public double Min 
        { 
            get; 
            private set; 
        }

        public double Max 
        { 
            get; 
            private set; 
        }

        public int ExportDecimalDigits
        {
            get;
            private set;
        }

    }
}
