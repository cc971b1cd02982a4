/*
 * Builds a JobXML job file from the point features of the chosen data sets and writes it through
 * jobxmHoster. A units record comes first, then for each point its field-book records and a
 * reduced point that refers back to its record by index. That index is the running node number
 * every FormatFieldBook call advances by reference. Any exception is logged and reported as
 * ServerError.
 */
using App.Services.Utils;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Io.JobXml;
using Brimeto.Ems.Lsi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Services.Services
{
    /// <summary>
    /// The JobXML export: a units record, then each point's field-book records and its reduced
    /// point, written by the JobXML hoster.
    /// </summary>
    public partial class ImportExportService
    {
        private ReturnCode ExportJobXML(string path, JxlExportInfo jxlExportInfo, DataEnvironment dataEnvironment, Func<string, bool> ActionCopyRtdFile)
        {
            try
            {
                // index is shared by ref with every formatter; if it is 7 after a point's records,
                // that point's JxlPoint gets Index 6.
                int index = 0;
                var fieldBooks = new List<List<Tuple<JxlNodeHeader, Dictionary<string, string>>>> { FormatFieldBookUnitsRecord(ref index) };
                var points = new List<JxlPoint>();
                var applied = new DataEnvironmentApplied();
                // With no data set ids no features are read, and the file holds only the units
                // record and an empty reduction list.
                var datasetIds = jxlExportInfo.DatasetIds ?? new int[0];
                var features = datasetIds.Length == 0 ? Enumerable.Empty<IGeoFeature>()
                    : dataManager.GetFeatures(datasetIds, new[] { GeometryType.Point }, FeatureFlag.All, FlagRelation.Contains);
                foreach (var feature in features)
                {
                    // A fresh dictionary per point: FormatFieldBook gets it, and the JxlPoint
                    // below keeps the same instance.
                    var attr = new Dictionary<string, string>();
                    fieldBooks.Add(FormatFieldBook(feature, dataEnvironment, applied, ref index, attr));
                    // The point record is the last node FormatFieldBook added.
                    points.Add(new JxlPoint { Geometry = feature.Geometry, Attributes = attr, Index = index - 1 });
                }

                var jobFile = new JobFile
                {
                    JobName = jxlExportInfo.JobName,
                    ProductField = jxlExportInfo.ProductName,
                    ProductVersionField = jxlExportInfo.ProductVersion,
                    TimeStampField = DateTime.Now,
                    FieldBooks = fieldBooks,
                    Reductions = new Reductions { Items = points },
                    Environment = new Brimeto.Ems.Io.JobXml.Environment
                    {
                        CoordinateSystemType = jxlExportInfo.CoordinateSystemType,
                        CoordinateSystem = jxlExportInfo.crsId < 0 ? null : crsManager.GetCrsById(jxlExportInfo.crsId),
                        CoordinateSystemDefault = jxlExportInfo.crsDefaultId < 0 ? null : crsManager.GetCrsById(jxlExportInfo.crsDefaultId),
                        TimeZone = new Brimeto.Ems.Io.JobXml.TimeZone { ZoneName = jxlExportInfo.TimeZoneName, HoursToUTC = jxlExportInfo.TimeZoneHoursToUTC },
                        IsSouthAzimuthGridOnly = jxlExportInfo.IsSouthAzimuthGridOnly,
                    },
                };
                // The RTD file is copied only when a name is given and a copier exists; a failed
                // copy returns ServerError before the file is written.
                if (!string.IsNullOrWhiteSpace(jxlExportInfo.RtdFileName) && ActionCopyRtdFile != null && !ActionCopyRtdFile(jxlExportInfo.RtdFileName))
                    return ReturnCode.ServerError;
                return jobxmHoster.WriteJxl(jobFile, path) ? ReturnCode.NoError : ReturnCode.ServerError;
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
                return ReturnCode.ServerError;
            }
        }
    }
}
