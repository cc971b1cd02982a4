/*
 * Declares the contract for moving survey data between files on disk and datasets: two directory
 * properties, async dataset import and export that take a cancellation token and unit types, CRS
 * transfer as raw bytes, plain text file reading and writing, customize templates, and JobXML
 * import and export. ImportJobXMLData takes an ICrs, which is the type ImportJobXMLCrs returns, so
 * one call can supply the other. Dataset-level exports select data by an array of dataset ids plus
 * a target SRID, with FeatureFlag and SolutionType filters.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;

namespace App.Services.Interface
{
    public interface IImportExportService : IService
    {
        /// <summary>
        /// service that import and export service, get or set the import folder, the tool will read file from this folder
        /// </summary>
        string ImportDirectory { get; set; }

        /// <summary>
        /// service that import and export service, get or set the export folder, the tool will export file in this folder
        /// </summary>
        string ExportDirectory { get; set; }

        /// <summary>
        /// The target is given as dataset metadata rather than an id; the source SRID and the
        /// isWgs84 and isFromLlh flags describe the incoming coordinates, and the distance and
        /// angle types give the file's units.
        /// </summary>
        Task<ImportExportResult> ImportFromAsync(string path, IDataSetMetadata toDataset, int sourceSrid, bool isWgs84, bool isFromLlh,
            IImporter importer, CancellationToken ct, DistanceType distanceType, AngleType angleType);


        /// <summary>
        /// Filters default to FeatureFlag.None and SolutionType.All; the caller supplies the
        /// exporter that writes the format.
        /// </summary>
        Task<ImportExportResult> ExportToAsync(string path, int[] datasetids, int targetSrid,
            ICrs crsDefault, IExporter exporter, CancellationToken ct, DistanceType distanceType,
            FeatureFlag flag = FeatureFlag.None, SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// Unlike ExportToAsync, this export takes no exporter, adds a job name and
        /// DataEnvironment, and its flag defaults to FeatureFlag.All rather than FeatureFlag.None.
        /// </summary>
        Task<ImportExportResult> ExportForTender2020Async(string path, string jobName, DataEnvironment env, int[] datasetids, int targetSrid,
            ICrs crsDefault, CancellationToken ct, DistanceType distanceType,
            FeatureFlag flag = FeatureFlag.All, SolutionType solutionType = SolutionType.All);

        IEnumerable<string> ListFiles(string path, string serachPattern = "*.*");

        /// <summary>
        /// The CRS content comes back through the out byte array, and ExportCrs writes the same
        /// byte form.
        /// </summary>
        ReturnCode ImportCrs(string path, out byte[] content);

        ReturnCode ExportCrs(string path, byte[] content);

        string ImportString(string path);

        Task<string> ImportStringAsync(string path);

        ReturnCode ExportString(string path, string content);

        Task<ReturnCode> ExportStringAsync(string path, string content);

        /// <summary>
        /// A template is chosen by two booleans, so there are four combinations, for example import
        /// with optical data or export without it.
        /// </summary>
        ImportExportCustomizePoco GetCustomizeTemplate(bool isImport, bool isOptical);

        bool SetCustomizeTemplate(ImportExportCustomizePoco paramPoco, bool isImport, bool isOptical);

        ICrs ImportJobXMLCrs(string path);

        Task<ICrs> ImportJobXMLCrsAsync(string path);

        ImportJxlResult ImportJobXMLData(string path, ICrs crs, ICrs crsDefault, string dataSetName);

        Task<ImportJxlResult> ImportJobXMLDataAsync(string path, ICrs crs, ICrs crsDefault, 
            string dataSetName);

        /// <summary>
        /// The optional callback receives a string and returns a bool; it defaults to null.
        /// </summary>
        Task<ReturnCode> ExportJobXMLAsync(string path, JxlExportInfo jxlExportInfo, 
            DataEnvironment dataEnvironment, System.Func<string, bool> ActionCopyRtdFile = null);

        /// <summary>
        /// Takes the same parameters and defaults as ExportToAsync.
        /// </summary>
        Task<ImportExportResult> ExportCrossSectionAsync(string path, int[] datasetids, int targetSrid,
            ICrs crsDefault, IExporter exporter, CancellationToken ct, DistanceType distanceType,
            FeatureFlag flag = FeatureFlag.None, SolutionType solutionType = SolutionType.All);
    }
}
