/*
 * Moves data between files and the SQLite-backed feature store, and reads or writes single files
 * whole. An import streams geometries from an IImporter, turns each into a FeatureEntity and
 * inserts them in batches. An export reads matching entities back and hands their geometry and
 * properties to an IExporter. Both run on a pool thread through Task.Run; a ContinueWith step that
 * runs whatever the outcome disposes the importer or exporter and turns the task status into an
 * ImportExportResult. The string, byte and RoadXML helpers are synchronous, and each export helper
 * refuses to write over an existing file.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Bsi.Data;
using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Bsi.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Definition.Enums;
using Brimeto.Ems.DomainModel;
using Brimeto.Ems.Io.RoadXML;
using Brimeto.Ems.Io.Wkt;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Lsl.Internal;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Lsl
{
    [Code(Developers.Peter)]
    [Export(typeof(IImportExportManager))]
    [Shared]
    internal class ImportExportManager : ManagerBase, IImportExportManager
    {
        /// <summary>
        /// A single SQLite provider, taken from the factory in the constructor and used by every
        /// import and export.
        /// </summary>
        private readonly ICrudProvider crud;
        private readonly ICommonIOFile fileSystem;
        /// <summary>
        /// Number of running imports and exports, changed with Interlocked because several tasks
        /// may run at once. Each worker increments its counter when it starts, and its continuation
        /// decrements it.
        /// </summary>
        private int numImporting;
        private int numExporting;
        /// <summary>
        /// The constructor stores these as given; only the property setters call DirCreate.
        /// </summary>
        private string importDirectory, exportDirectory;
        private IRoadXMLHoster roadxmlHoster;

        [ImportingConstructor]
        public ImportExportManager(ICommonIOFile fileSystem, ICrudProviderFactory crudProviderFactory,
            IRoadXMLHoster roadxmlHoster,
            [Import("ImportDirectoryPath")] string importDirectory,
            [Import("ExportDirectoryPath")] string exportDirectory)
        {
            Requires.NotNull(fileSystem, "fileSystem");
            Requires.NotNull(crudProviderFactory, "crudProviderFactory");
            Requires.NotNull(roadxmlHoster, "roadxmlHoster");
            Requires.NotNullOrWhiteSpace(importDirectory, "importDirectory");
            Requires.NotNullOrWhiteSpace(exportDirectory, "exportDirectory");

            this.fileSystem = fileSystem;
            crud = crudProviderFactory.GetOrCreate(CrudProviderType.SQLite);
            Requires.NotNull(crud, "crudProvider");
            this.importDirectory = importDirectory;
            this.exportDirectory = exportDirectory;
            this.roadxmlHoster = roadxmlHoster;

            numImporting = 0;
            numExporting = 0;
        }

        #region IImportExportManager interface.

        public string ImportDirectory
        {
            get { return importDirectory; }
            set
            {
                // Validation and DirCreate run before the field is assigned, so if either throws,
                // the old path stays in place.
                Requires.NotNullOrWhiteSpace(value, "ImportDirectory"); 
                fileSystem.DirCreate(value);
                importDirectory = value;
            }
        }

        public string ExportDirectory
        {
            get { return exportDirectory; }
            set
            {
                Requires.NotNullOrWhiteSpace(value, "ExportDirectory"); 
                fileSystem.DirCreate(value);
                exportDirectory = value;
            }
        }

        /// <summary>
        /// Returns file names only, without directories. The default pattern returns every file;
        /// any other pattern is matched as a case-insensitive suffix.
        /// </summary>
        public IEnumerable<string> ListFiles(string path, string searchPattern = "*.*")
        {
            var allfiles = fileSystem.DirSubFiles(path);

            if (searchPattern == "*.*") return allfiles.Select(x => Path.GetFileName(x));

            List<string> retVal = new List<string>();
            // Drops the first character and lowercases the rest. For example, "*.SHP" becomes
            // ".shp", so "Roads.Shp" matches and "roads.shpx" does not.
            searchPattern = searchPattern.ToLower().Substring(1);

            foreach (var file in allfiles)
            {
                if (file.ToLower().EndsWith(searchPattern)) retVal.Add(file);
            }

            return retVal.Select(x => Path.GetFileName(x));
        }

        public async Task<ImportExportResult> ImportFromAsync(string path, IDataSetMetadata dataset, 
            int sourceSrid, bool isWgs84, bool isFromLlh, IImporter importer, ImportMode mode, CancellationToken ct,
            DistanceType distanceType, AngleType angleType)
        {
            Requires.NotNullOrWhiteSpace(path, "path");
            Requires.NotNull(dataset, "dataset");
            Requires.NotNull(importer, "importer");

            // entities is the pending batch, and correct holds the Ids of features already stored
            // so that a rollback can delete them. Both lists and errors are captured by the
            // continuation, which builds the result from them.
            List<FeatureEntity> entities = new List<FeatureEntity>();
            List<int> correct = new List<int>();
            int errors = 0;

            var datasetId = dataset.Id;

            // ct is only passed to Task.Run, so it can cancel a task that has not started yet; the
            // read loop itself never checks it.
            return await Task.Run(() =>
            {
                Interlocked.Increment(ref numImporting);

                // Every file the importer opens is opened read-only with FileShare.None.
                // ReadBegin's result is checked before any read.
                Requires.ValidState(importer.ReadBegin(path, x => fileSystem.FileOpen(x, FileMode.Open, FileAccess.Read, FileShare.None), 
                    sourceSrid, isWgs84, isFromLlh), "Error in reading begin when importing " + path);

                List<IGeometry> geoms;
                System.Collections.Generic.Dictionary<string, string> commonProperties;
                bool isEnd = false;
                do
                {
                    // A read counts as one error if ReadNext returns false, returns no list, or
                    // returns an empty list before the end. In ErrorRollBack mode the loop stops.
                    // Otherwise continue jumps to the while test, so reading goes on unless isEnd
                    // is already set.
                    if (!importer.ReadNext(distanceType, angleType, out geoms, out commonProperties, out isEnd) || null == geoms || (geoms != null && geoms.Count == 0 && !isEnd))
                    {
                        ++errors;
                        if (mode == ImportMode.ErrorRollBack) break;
                        else continue;
                    }

                    foreach (var geom in geoms)
                    {
                        var box = geom.GetBoundingBox();
                        // One entity is built per geometry, and all share this read's common
                        // properties serialized as JSON. The bounding box fills MinX, MinY, MaxX
                        // and MaxY from Left, Bottom, Right and Top.
                        FeatureEntity fe = new FeatureEntity
                        {
                            Geometry = geom.ToWktString(),
                            DataSetId = datasetId,
                            Properties = PlatBase.JsonNetSerializer.Serialize(commonProperties),
                            Flags = 8,  //1000
                            Type = (byte)geom.Type,
                            CreatedUtc = DateTime.UtcNow,
                            UpdatedUtc = DateTime.UtcNow,
                            MinX = box.Left,
                            MinY = box.Bottom,
                            MaxX = box.Right,
                            MaxY = box.Top
                        };
                        entities.Add(fe);
                    }

                    // The batch is flushed once it holds more than 10000 entities, or at the end.
                    // For example, the read that brings the count to 10001 triggers one Create
                    // call for all of them.
                    if ((entities.Count > 10000) | isEnd)
                    {
                        if (crud.Create<FeatureEntity>(entities) != Constants.DBCreateFailed)
                        {
                            // The Ids are read after Create and kept so that a later rollback can
                            // delete these rows.
                            correct.AddRange(entities.Select(x => x.Id));
                        }
                        else
                        {
                            // A failed batch counts every one of its entities as an error.
                            errors += entities.Count;
                            if (mode == ImportMode.ErrorRollBack)
                            {
                                entities.Clear();
                                break;
                            }
                        }
                        entities.Clear();
                    }

                } while (!isEnd);

                // Writes entities left pending when the loop exits without a flush, for example
                // after a failed read ends the loop.
                if (entities.Count != 0)
                {
                    if (crud.Create<FeatureEntity>(entities) != Constants.DBCreateFailed)
                    {
                        correct.AddRange(entities.Select(x => x.Id));
                    }
                    else
                    {
                        errors += entities.Count;
                    }
                    entities.Clear();
                }

                // In ErrorRollBack mode any error removes every feature stored so far, with one
                // Delete per Id, and the reported correct count drops to 0.
                if (mode == ImportMode.ErrorRollBack && errors > 0)
                {
                    correct.ForEach(x => crud.Delete<FeatureEntity>(x));
                    correct.Clear();
                }

                // ReadEnd gets true in the default ImportMode or when no errors occurred.
                Requires.ValidState(importer.ReadEnd(mode == default(ImportMode) || errors == 0), "Error in writing end when export to " + path);
                 
                return new Tuple<int, int>(correct.Count, errors);
            }, ct)
            .ContinueWith(x =>
            {
                // This runs for every task status, so the counter drops and the importer is
                // disposed whether the import completed, faulted or was cancelled.
                Interlocked.Decrement(ref numImporting);
                importer.Dispose();
                if (x.Status == TaskStatus.RanToCompletion)
                {
                    Log.Logger<ImportExportManager>().Info("Successfully imported {0} items from {1}", x.Result, path);
                    // The counts come from the captured correct and errors, not from x.Result. In
                    // ErrorRollBack mode any error gives Error_Internal_OperationFailed; other
                    // modes give Ok_Created even when some items failed.
                    if (mode == ImportMode.ErrorRollBack)
                    {
                        if (x.Result.Item2 != 0)
                            return new ImportExportResult { OpResult = ReturnCode.Error_Internal_OperationFailed, CorrectCount = correct.Count, ErrorCount = errors };
                        else 
                            return new ImportExportResult { OpResult = ReturnCode.Ok_Created, CorrectCount = correct.Count, ErrorCount = errors };
                    }

                    return new ImportExportResult { OpResult = ReturnCode.Ok_Created, CorrectCount = correct.Count, ErrorCount = errors };
                }

                if (x.Status == TaskStatus.Faulted)
                {
                    var ex = x.Exception.GetBaseException();
                    Log.Logger<ImportExportManager>().ErrorException("Error occurred during importing " + path, ex);
                    // The exception type must match exactly: an ArgumentOutOfRangeException is
                    // reported as invalid data and anything else as a failed operation. The counts
                    // show progress up to the fault.
                    if (ex.GetType() == typeof(ArgumentOutOfRangeException))
                        return new ImportExportResult { OpResult = ReturnCode.Error_Internal_InvalidData, CorrectCount = correct.Count, ErrorCount = errors };
                    else
                        return new ImportExportResult { OpResult = ReturnCode.Error_Internal_OperationFailed, CorrectCount = correct.Count, ErrorCount = errors };
                }

                if (x.Status == TaskStatus.Canceled)
                {
                    Log.Logger<ImportExportManager>().Info("Cancel importing {0}", path);
                    return new ImportExportResult { OpResult = ReturnCode.Error_Internal_Cancelled, CorrectCount = correct.Count, ErrorCount = errors };
                }

                return new ImportExportResult { OpResult = ReturnCode.Error_Internal, CorrectCount = correct.Count, ErrorCount = errors };
            });
        }

        /// <summary>
        /// Adapts a predicate over IGeoFeature to one over entities by wrapping each FeatureEntity
        /// in a GeoFeature before testing it.
        /// </summary>
        public Task<ImportExportResult> ExportToAsync(string path, Func<IGeoFeature, bool> predicate, int targetSrid, ICrs crsDefault, IExporter exporter, ExportMode mode, CancellationToken ct, DistanceType distanceType)
        {
            Requires.NotNullOrWhiteSpace(path, "name"); Requires.NotNull(predicate, "predicate");
            Requires.NotNull(exporter, "exporter");

            return ExportTo(path, x => predicate(new GeoFeature(x)), targetSrid, crsDefault, exporter, mode, ct, distanceType);
        }


        public Task<ImportExportResult> ExportToAsync(string path, IDataSetMetadata dataset, int targetSrid, ICrs crsDefault, IExporter exporter, ExportMode mode, CancellationToken ct, DistanceType distanceType)
        {
            Requires.NotNullOrWhiteSpace(path, "name"); Requires.NotNull(dataset, "dataset");
            Requires.NotNull(exporter, "exporter");

            var datasetId = dataset.Id;
            // Selects every feature whose DataSetId equals the dataset's Id, which is read once
            // before the query.
            return ExportTo(path, x => x.DataSetId == datasetId, targetSrid, crsDefault, exporter, mode, ct, distanceType);
        }

        /// <summary>
        /// Shared body of both ExportToAsync overloads. correct and error are captured so the
        /// continuation can report partial counts on fault or cancellation.
        /// </summary>
        private async Task<ImportExportResult> ExportTo(string path, Func<FeatureEntity, bool> predicate, int targetSrid, ICrs crsDefault, IExporter exporter, ExportMode mode, CancellationToken ct, DistanceType distanceType)
        {
            int correct = 0; int error = 0;
            return await Task.Run(() =>
            {
                Interlocked.Increment(ref numExporting);


                // Output files are opened with FileMode.CreateNew, write-only and unshared.
                Requires.ValidState(exporter.WriteBegin(path, 
                    x => fileSystem.FileOpen(x, FileMode.CreateNew, FileAccess.Write, FileShare.None),
                    targetSrid, crsDefault), "Error in writing begin when exporting to " + path);

                foreach (var feature in crud.ReadMany(predicate))
                {
                    // Each entity's WKT is parsed back into a geometry and its Properties JSON
                    // into a string dictionary. Bit 512 of Flags is passed as the last argument of
                    // WriteNext.
                    if (exporter.WriteNext(Wkt.DeSerialize(feature.Geometry),
                        PlatBase.JsonNetSerializer.Deserialize<Dictionary<string, string>>(feature.Properties), 
                        distanceType, (feature.Flags & 512) == 512))
                    {
                        ++correct;
                    }
                    else
                    {
                        ++error;
                        // StopOnError ends the export at the first rejected feature; other modes
                        // count the error and go on.
                        if (mode == ExportMode.StopOnError) break;
                    }
                }

                // WriteEnd gets true in the default ExportMode or when nothing failed.
                Requires.ValidState(exporter.WriteEnd(mode == default(ExportMode) || error == 0), "Error in writing end when export to " + path);
                return new Tuple<int, int>(correct, error);
            }, ct)
            .ContinueWith(x =>
            {
                Interlocked.Decrement(ref numExporting);
                exporter.Dispose();
                // Completion gives Ok_Created whatever the error count is, so callers must check
                // ErrorCount.
                if (x.Status == TaskStatus.RanToCompletion)
                {
                    Log.Logger<ImportExportManager>().Info("Exported {0} items, fail {1} from {2}", x.Result.Item1, x.Result.Item2, path);
                    return new ImportExportResult { OpResult = ReturnCode.Ok_Created, CorrectCount = correct, ErrorCount = error };
                }

                if (x.Status == TaskStatus.Faulted)
                {
                    Log.Logger<ImportExportManager>().ErrorException("Error occurred during exporting " + path, x.Exception.GetBaseException());
                    return new ImportExportResult { OpResult = ReturnCode.Error_Internal_OperationFailed, CorrectCount = correct, ErrorCount = error };
                }

                if (x.Status == TaskStatus.Canceled)
                {
                    Log.Logger<ImportExportManager>().Info("Cancel exporting {0}", path);
                    return new ImportExportResult { OpResult = ReturnCode.Error_Internal_Cancelled, CorrectCount = correct, ErrorCount = error };
                }

                return new ImportExportResult { OpResult = ReturnCode.Error_Internal, CorrectCount = correct, ErrorCount = error };
            });
        }

        /// <summary>
        /// Returns only the first line of the file, or an empty string when the file does not
        /// exist. For an empty file, StreamReader.ReadLine returns null.
        /// </summary>
        public string ImportString(string path)
        {
            if (!fileSystem.FileExists(path)) return string.Empty;

            using (var stream = fileSystem
                .FileOpen(path, FileMode.Open, FileAccess.Read, FileShare.None))
            using (var reader = new StreamReader(stream))
            {
                var line = reader.ReadLine();
                reader.Dispose();
                return line;
            }
        }

        public Task<string> ImportStringAsync(string path)
        {
            // Runs the synchronous read through Task.Factory.StartNew; ExportStringAsync does the
            // same for writing.
            return Task.Factory.StartNew(() => ImportString(path));
        }

        public ReturnCode ExportString(string path, string content)
        {
            // An existing file gives Error_Logic_Conflict. Otherwise the content is written with a
            // trailing newline, in UTF-8 without a byte order mark.
            if (fileSystem.FileExists(path)) return ReturnCode.Error_Logic_Conflict;

            using (var stream = fileSystem
                .FileOpen(path, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            using (var writer = new StreamWriter(stream, new System.Text.UTF8Encoding(false)))
            {
                writer.WriteLine(content);
                writer.Dispose();
                return ReturnCode.Ok;
            }
        }

        public Task<ReturnCode> ExportStringAsync(string path, string content)
        {
            return Task.Factory.StartNew(() => ExportString(path, content));
        }

        /// <summary>
        /// tr stays null unless the result is Ok. A missing file gives Error_Logic_NotFound, and a
        /// null result from ReadRxl gives Error_Internal_OperationFailed.
        /// </summary>
        public ReturnCode ImportRoadXml(string path, out BrimetoRoad tr)
        {
            tr = null;
            if (!fileSystem.FileExists(path)) return ReturnCode.Error_Logic_NotFound;
            tr = roadxmlHoster.ReadRxl(path);
            if (tr == null) return ReturnCode.Error_Internal_OperationFailed;
            return ReturnCode.Ok;
        }

        public ReturnCode ExportRoadXml(string path, BrimetoRoad tr)
        {
            // An existing file is reported here as Error_Internal_OperationFailed, not with the
            // conflict code the other export helpers return.
            if (fileSystem.FileExists(path)) return ReturnCode.Error_Internal_OperationFailed;
            if (!roadxmlHoster.WriteRxl(path, tr))
                return ReturnCode.Error_Internal_OperationFailed;
            return ReturnCode.Ok;
        }

        /// <summary>
        /// content stays null when the file is missing; otherwise the whole file is read into it.
        /// </summary>
        public ReturnCode ImportContent(string path, out byte[] content)
        {
            content = null;
            if (!fileSystem.FileExists(path)) return ReturnCode.Error_Logic_NotFound;
            content = fileSystem.FileReadAllBytes(path);
            return ReturnCode.Ok;
        }

        public ReturnCode ExportContent(string path, byte[] content)
        {
            // The existence check comes first, then the whole array is written in one call.
            if (fileSystem.FileExists(path)) return ReturnCode.Error_Logic_Conflict;

            using (var stream = fileSystem
                .FileOpen(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                stream.Write(content, 0, content.Length);
            }
            return ReturnCode.Ok;
        }
        #endregion

    }
}
