using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Definition.Enums;
using Brimeto.Ems.Io.RoadXML;
using System.Threading;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Lsi
{
	/// <summary>
	/// Contract for moving survey data between files and data sets: vector features, plain text,
	/// RoadXML and raw bytes. The target coordinate system is given as an srid plus an optional
	/// fallback Crs. Several members report success through a ReturnCode even where the docs say
	/// bool.
	/// </summary>
	[Code(Developers.Peter)]
    public interface IImportExportManager : IDisposableEx, IManager
    {
        #region Properties
        /// <summary>
        /// Gets or sets default import directory file path.
        /// </summary>
        string ImportDirectory { get; set; }
        /// <summary>
        /// Gets or sets default export directory file path.
        /// </summary>
        string ExportDirectory { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// List files in directory.
        /// </summary>
        /// <param name="path">Directory path.</param>
        /// <param name="serachPattern">Search pattern, default is all *.*.</param>
        /// <returns>Returns files.</returns>
        IEnumerable<string> ListFiles(string path, string serachPattern = "*.*");

        /// <summary>
        /// Import features from vector file in specific path.
        /// </summary>
        /// <param name="path">Vector file path.</param>
        /// <param name="toDataset">Import data to this data set.</param>
        /// <param name="sourceSrid">The srid of file.</param>
        /// <param name="isWgs84">The coordinates is wgs84.</param>
        /// <param name="isFromLlh">The coordinates is llh.</param>
        /// <param name="importer">Import vector file using this importer, if not input auto search default importer.</param>
        /// <param name="mode">Import mode.</param>
        /// <param name="ct">CancellationToken</param>
        Task<ImportExportResult> ImportFromAsync(string path, IDataSetMetadata toDataset, int sourceSrid, bool isWgs84, bool isFromLlh, IImporter importer, ImportMode mode, CancellationToken ct, DistanceType distanceType, AngleType angleType);

        /// <summary>
        /// Export features to a shapefile from data set.
        /// </summary>
        /// <param name="path">Export to file path.</param>
        /// <param name="fromDataset">Export from this dataset.</param>
        /// <param name="targetSrid">Transform coordinates to this srid and export.</param>
        /// <param name="crsDefault">The default Crs of target srid, if not input will search from embed prj and search by target srid.</param>
        /// <param name="exporter">Export vector file using this exporter.</param>
        /// <param name="mode">Export mode.</param>
        /// <param name="ct">CancellationToken</param>
        Task<ImportExportResult> ExportToAsync(string path, IDataSetMetadata fromDataset, int targetSrid, ICrs crsDefault, IExporter exporter, ExportMode mode, CancellationToken ct, DistanceType distanceType);

        /// <summary>
        /// Export features to a shapefile from data set.
        /// </summary>
        /// <param name="path">Export to file path.</param>
        /// <param name="predicate"> Filter</param>
        /// <param name="targetSrid">Transform coordinates to this srid and export.</param>
        /// <param name="crsDefault">The default Crs of target srid, if not input will search from embed prj and search by target srid.</param>
        /// <param name="exporter">Export vector file using this exporter.</param>
        /// <param name="mode">Export mode.</param>
        /// <param name="ct">CancellationToken</param>
        Task<ImportExportResult> ExportToAsync(string path, System.Func<IGeoFeature,bool> predicate, int targetSrid, ICrs crsDefault, IExporter exporter, ExportMode mode, CancellationToken ct, DistanceType distanceType);

        /// <summary>
        /// Import text file.
        /// </summary>
        /// <param name="path"> Import from file path.</param>
        /// <returns>Return file content.</returns>
        string ImportString(string path);

        /// <summary>
        /// Asynchrously import text file.
        /// </summary>
        /// <param name="path"> Import from file path.</param>
        /// <returns>Return file content.</returns>
        Task<string> ImportStringAsync(string path);

        /// <summary>
        /// Export content to a file.
        /// </summary>
        /// <param name="path"> Export to file path.</param>
        /// <param name="content"> Export this content.</param>
        /// <returns>Return true if export succeeded. Otherwise return false.</returns>
        ReturnCode ExportString(string path, string content);

        /// <summary>
        /// Asynchrously export content to a file.
        /// </summary>
        /// <param name="path">Export to file path.</param>
        /// <param name="content">Export this content.</param>
        /// <returns>Return true if export succeeded. Otherwise return false.</returns>
        Task<ReturnCode> ExportStringAsync(string path, string content);

        /// <summary>
        /// Import RoadXML.
        /// </summary>
        /// <param name="path"> Import from file path.</param>
        /// <param name="tr"> RoadXML </param>
        /// <returns>Return true if import succeeded. Otherwise return false.</returns>
        ReturnCode ImportRoadXml(string path, out BrimetoRoad tr);

        /// <summary>
        /// Export RoadXML.
        /// </summary>
        /// <param name="path"> Export to file path.</param>
        /// <param name="tr"> Export this content.</param>
        /// <returns>Return true if export succeeded. Otherwise return false.</returns>
        ReturnCode ExportRoadXml(string path, BrimetoRoad tr);

        /// <summary>
        /// Import something.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <param name="content">To store byte array.</param>
        /// <returns></returns>
        ReturnCode ImportContent(string path, out byte[] content);

        /// <summary>
        /// Export something.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <param name="content">Byte array to store.</param>
        /// <returns></returns>
        ReturnCode ExportContent(string path, byte[] content);
        #endregion
    }
}
