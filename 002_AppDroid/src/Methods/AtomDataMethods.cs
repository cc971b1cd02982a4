/*
 * Static helpers that manage the stored data of a job through the shared service instances held by
 * PlateauService. GetJobDataSets creates a job's four named datasets and rolls back the ones
 * already made if any creation fails. UpdateDataSetSrid writes the job's coordinate-system id into
 * its datasets. DeleteJobData removes datasets, alignments, traverses, station setup and
 * environment records on a background task. SaveTargetRecord stores a target record for the active
 * job.
 */
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace App.Droid.Methods
{
    /// <summary>
    /// Atom data methods
    /// </summary>
    public static class AtomDataMethods
    {
        /// <summary>
        /// Update SRID of job datasets
        /// </summary>
        /// <param name="jobPoco">JobPoco</param>
        /// <returns>Is operation succeed</returns>
        public static bool UpdateDataSetSrid(this JobPoco jobPoco)
        {
            // Returns on the first dataset of type LsiDataSetInstance, so only that dataset is
            // updated, and the result is whether that update succeeded; later datasets in the list
            // are never visited.
            foreach (int dataSetListId in jobPoco.DataSetList)
            {
                var dataSet = PlateauService.dataService.GetDataSet(dataSetListId);
                if (dataSet.Type == DataSetType.LsiDataSetInstance)
                {
                    // A null CoordSys stores 0 as the SRID.
                    dataSet.Srid = jobPoco.CoordSys?.GetId(PlateauService.coordSysService) ?? 0;
                    if (!PlateauService.dataService.UpdateDataSet(dataSet))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            // Reached only when no dataset in the list has type LsiDataSetInstance, which includes
            // an empty list.
            return false;
        }

        /// <summary>
        /// Delete jobData
        /// </summary>
        /// <param name="jobPoco">JobPoco</param>
        /// <returns>Task of async</returns>
        public static Task DeleteJobData(JobPoco jobPoco)
        {
            // The deletions run in sequence on a task from Task.Factory.StartNew, and the returned
            // Task completes when they end.
            return Task.Factory.StartNew(() =>
            {
                // An exception from any step ends the remaining steps; the catch swallows it, so
                // the task still completes without a fault.
                try
                {
                    foreach (var datasetId in jobPoco.DataSetList)
                    {
                        PlateauService.dataService.DeleteDataSetWithFeatures(datasetId);
                    }

                    // ForEach needs ListAlignmentInfo to return a List; each alignment is deleted
                    // within this job.
                    PlateauService.roadService.ListAlignmentInfo(jobPoco, false).ForEach(x => PlateauService.roadService.DeleteAlignment(x, jobPoco));

                    foreach (var dxfConfiguration in jobPoco.DxfConfigurations)
                    {
                        // Each DXF configuration owns two datasets, the main one and the adjusted
                        // one, and both are removed.
                        PlateauService.dataService.DeleteDataSetWithFeatures(dxfConfiguration.dataSetId);
                        PlateauService.dataService.DeleteDataSetWithFeatures(dxfConfiguration.dataSetIdAdjust);
                    }

                    PlateauService.jobService.ListTraverses(jobPoco, false).ForEach(x => PlateauService.jobService.DeleteTraverse(x, jobPoco));

                    PlateauService.jobService.DeleteStationSetup(jobPoco);

                    // The name is built from the job name, so a job named Site1 removes the
                    // coordinate system "Broadcast RTCM_Site1".
                    PlateauService.coordSysService.DeleteCoordSysByName("Broadcast RTCM_" + jobPoco.Name);

                    PlateauService.dataEnvironmentService.DeleteReferenceStations(jobPoco);
                    PlateauService.dataEnvironmentService.DeleteAntennaRecords(jobPoco);
                    PlateauService.dataEnvironmentService.DeleteBaseAntennaRecords(jobPoco);
                    PlateauService.dataEnvironmentService.DeleteStationRecords(jobPoco);
                    PlateauService.dataEnvironmentService.DeleteTargetRecords(jobPoco);

                    PlateauService.jobService.DeletePointCodes(jobPoco);
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            });
        }

        /// <summary>
        /// Get all job datasets
        /// </summary>
        /// <param name="jobName">Job name</param>
        /// <param name="srid">Work site id</param>
        /// <returns>List of the all job dataset id</returns>
        public static List<int> GetJobDataSets(this string jobName, int srid)
        {
            List<int> datasetList = new List<int>();
            // A blank or whitespace-only name creates nothing and returns an empty list.
            if (string.IsNullOrWhiteSpace(jobName))
            {
                return datasetList;
            }

            // Each dataset name is the job name, ConfigTags.ConfigSeparator and the feature source
            // type's name, and all four use the same srid.
            string pointsDatasetName = jobName + ConfigTags.ConfigSeparator + FeatureSourceType.PointObservation.Name();
            string measuredEntitiesDatasetName = jobName + ConfigTags.ConfigSeparator + FeatureSourceType.MeasuredEntity.Name();
            string pdfDatasetName = jobName + ConfigTags.ConfigSeparator + FeatureSourceType.PdFeature.Name();
            string imageDatasetName = jobName + ConfigTags.ConfigSeparator + FeatureSourceType.ImageFeature.Name();


            // Each creation step follows the same rule: on a null result, every dataset created so
            // far is deleted and an empty list is returned, so the caller gets either all four ids
            // or none. For example, if the PdFeature dataset fails, the points and measured-entity
            // datasets are deleted.
            var dataset = PlateauService.dataService.CreateDataSet(pointsDatasetName, srid);
            if (dataset != null)
            {
                datasetList.Add(dataset.Id);
            }
            else
            {
                // On the first step the list is still empty, so nothing is deleted.
                foreach (var id in datasetList)
                {
                    PlateauService.dataService.DeleteDataSetWithFeatures(id);
                }
                datasetList.Clear();
                return datasetList;
            }

            dataset = PlateauService.dataService.CreateDataSet(measuredEntitiesDatasetName, srid);
            if (dataset != null)
            {
                datasetList.Add(dataset.Id);
            }
            else
            {
                foreach (var id in datasetList)
                {
                    PlateauService.dataService.DeleteDataSetWithFeatures(id);
                }
                datasetList.Clear();
                return datasetList;
            }

            dataset = PlateauService.dataService.CreateDataSet(pdfDatasetName, srid);
            if (dataset != null)
            {
                datasetList.Add(dataset.Id);
            }
            else
            {
                foreach (var id in datasetList)
                {
                    PlateauService.dataService.DeleteDataSetWithFeatures(id);
                }
                datasetList.Clear();
                return datasetList;
            }

            dataset = PlateauService.dataService.CreateDataSet(imageDatasetName, srid);
            if (dataset != null)
            {
                datasetList.Add(dataset.Id);
            }
            else
            {
                foreach (var id in datasetList)
                {
                    PlateauService.dataService.DeleteDataSetWithFeatures(id);
                }
                datasetList.Clear();
                return datasetList;
            }

            // On success the list holds four ids in the order points, measured entities, PD
            // features, images.
            return datasetList;
        }

        /// <summary>
        /// Save target record to job's data source
        /// </summary>
        /// <param name="target">Measured target information</param>
        public static void SaveTargetRecord(OpticalTarget target)
        {
            // Nothing is saved unless there is an active job and the instrument reports its
            // properties.
            if (PlateauService.jobService.ActiveJob != null)
            {
                var property = PlateauService.instrumentService.InstrumentProperties;
                if (property == null)
                {
                    return;
                }

                // The lookup key is the instrument serial number, prism constant and target height
                // appended as text with no separator.
                var targetRecord = PlateauService.dataEnvironmentService.GetTargetRecord(property.SerialNumber + target.PrismConstant + target.TargetHight, PlateauService.jobService.ActiveJob);
                if (targetRecord == null)
                {
                    // A record is added only when none exists under that key, so an existing
                    // record is never overwritten. The target height is stored both as
                    // TargetHeight and as the TrueHeight measured height, with zero offsets and a
                    // UTC timestamp.
                    PlateauService.dataEnvironmentService.AddTargetRecord(new TargetRecord
                    {
                        TotalStationSerialNumber = property.SerialNumber,
                        PrismType = target.IsDR ? "DRTarget" : "UnknownPrism",
                        PrismConstant = target.PrismConstant,
                        TargetHeight = target.TargetHight,
                        RawTargetHeight = new RawTargetHeight
                        {
                            MeasurementMethod = "TrueHeight",
                            MeasuredHeight = target.TargetHight,
                            HorizontalOffset = 0.0,
                            VerticalOffset = 0.0
                        },
                        TimeStamp = DateTime.UtcNow
                    }, PlateauService.jobService.ActiveJob);
                }
            }
        }
    }
}
