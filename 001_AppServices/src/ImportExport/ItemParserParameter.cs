/*
 * Key names under which ItemParserFactory writes parser settings into a ParameterPack; the writer
 * and both readers depend on these same keys.
 */
using Brimeto.Ems.Cross;

namespace App.Services.ImportExport
{
    [Code(Developers.Kevin)]
    public class ItemParserParameter
    {

        public static readonly string Name = "name";

        public static readonly string Mandatory = "mandatory";

        public static readonly string IsAttribute = "is_attribute";

        public static readonly string Min = "min";

        public static readonly string Max = "max";

        public static readonly string DecimalDigits = "decimal_digits";
    }
}
