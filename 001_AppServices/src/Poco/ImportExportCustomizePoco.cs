/*
 * Named custom layout for import or export: a field delimiter and an ordered list of column names.
 */
namespace App.Services.Poco
{
    using System.Collections.Generic;

    public class ImportExportCustomizePoco : NamePoco
    {
        public string Delimiter { get; set; }

        public List<string> ImportExportColNameList { get; set; }
    }
}
