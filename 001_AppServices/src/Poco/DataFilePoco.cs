/*
 * Describes an import or export file by splitting a full path into directory, base name and
 * extension. It ties that extension to an ImportExportData kind. The path constructor maps
 * extension to kind through GetDataType, and the kind constructor maps kind to extension through
 * GetExtension. Validate adds a ValidationError when the extension is blank.
 */
namespace App.Services.Poco
{
    using Utils;
    using Brimeto.Ems;

    using System;
    using System.Globalization;
    using System.IO;

    public class DataFilePoco : NamePoco
    {
        public ImportExportData Datas { get; private set; }

        public string Extension { get; private set; }

        public string DirectoryName { get; private set; }

        /// <summary>
        /// The setter splits a path and the getter joins the parts again: "data/pts.TXT" sets
        /// DirectoryName "data", Name "pts" and Extension ".TXT", with the case kept.
        /// </summary>
        public string FullName
        {
            get
            {
                // A null DirectoryName, as the kind constructor leaves it, yields just Name plus
                // Extension.
                return Path.Combine(DirectoryName ?? string.Empty, Name + Extension);
            }

            set
            {
                DirectoryName = Path.GetDirectoryName(value);
                Name = Path.GetFileNameWithoutExtension(value);
                Extension = Path.GetExtension(value);
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                                "{0}",
                                 FullName);
        }

        public DataFilePoco(string path)
        {
            // Setting FullName first fills Extension, which the next step reads.
            FullName = path;
            // The match ignores case, so ".TXT" is taken as ".txt".
            Datas = GetDataType(Extension);
        }

        /// <summary>
        /// DirectoryName stays null here, and a kind with no mapped extension leaves Extension
        /// empty.
        /// </summary>
        public DataFilePoco(ImportExportData datas, string name)
        {
            Name = name;

            Datas = datas;
            Extension = GetExtension(datas);
        }

        /// <summary>
        /// Base checks run first, then a blank Extension adds one more error.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            Val_Extension();
        }

        public void Val_Extension()
        {
            if (string.IsNullOrWhiteSpace(Extension))
            {
                ValidationErrors.Add(new ValidationError(nameof(DataFilePoco), "Field Extension is required"));
            }
        }

        /// <summary>
        /// Any kind without a case here returns an empty string, which Val_Extension then reports.
        /// </summary>
        public static string GetExtension(ImportExportData data)
        {
            string ret = string.Empty;
            switch (data)
            {
                case ImportExportData.Point_Txt:
                    ret = ".txt";
                    break;
                case ImportExportData.Point_Csv:
                    ret = ".csv";
                    break;
                case ImportExportData.Map:
                    ret = ".map";
                    break;
                case ImportExportData.Shp:
                    ret = ".shp";
                    break;
                case ImportExportData.Setting:
                    ret = ".set";
                    break;
                case ImportExportData.Dxf:
                    ret = ".dxf";
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Accepts the extension with or without the leading dot, so "CSV" and ".csv" both give
        /// Point_Csv. Null, empty or any other value throws NotSupportedException, so a path with
        /// no extension fails in the path constructor.
        /// </summary>
        public static ImportExportData GetDataType(string extension)
        {
            switch (extension?.ToLowerInvariant())
            {
                case ".txt":
                case "txt":
                    return ImportExportData.Point_Txt;
                case ".csv":
                case "csv":
                    return ImportExportData.Point_Csv;
                case ".map":
                case "map":
                    return ImportExportData.Map;
                case ".shp":
                case "shp":
                    return ImportExportData.Shp;
                case ".set":
                case "set":
                    return ImportExportData.Setting;
                case ".dxf":
                case "dxf":
                    return ImportExportData.Dxf;
                default:
                    throw new NotSupportedException("Extension \"" + extension + "\" is not supported");
            }
        }
    }
}
