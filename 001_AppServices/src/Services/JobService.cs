/*
 * Stores jobs and each job's per-job data (traverses, station setup, point codes and quick codes)
 * as serialized strings in the injected configuration manager, keyed by a tag prefix plus the job
 * name. Most public methods catch every exception, log it, and return null, false, an empty list
 * or a NamePoco carrying Internal_Error, so callers learn of failure only from the return value.
 * Create and Open can set the activeJob field, and CloseActiveJob clears it; each of these also
 * writes the same value to the last-opened entry that GetJobLastOpened reads back. The getters for
 * station setup, point codes and quick codes store an empty default the first time a job's entry
 * is missing, so a read can also write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Lsi;
using App.Services.Interface;
using System.Composition;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Cross;
using App.Services.Poco;
using App.Services.Utils;

namespace App.Services.Services
{
    /// <summary>
    /// With Shared, the composition container gives the same instance to every importer, so
    /// activeJob is one value for all of them.
    /// </summary>
    [Shared]
    [Export(typeof(IJobService))]
    public class JobService : ServiceBase, IJobService
    {
        /// <summary>
        /// This is the only backing store: every job, traverse, setup and code list lives here as a
        /// string entry under a composed key.
        /// </summary>
        IConfigureManager configManager;
        /// <summary>
        /// This is the currently open job, or null when none is open. It is held only in memory;
        /// the last-opened config entry is the copy that is persisted.
        /// </summary>
        NamePoco activeJob;

        [ImportingConstructor]
        public JobService(IConfigureManager configManager)
            : base()
        {
            this.configManager = configManager;
        }

        /// <summary>
        /// This returns the stored NamePoco as it was when it was set, including its Status and
        /// UpdateTime; GetActiveJob rereads the full job from the store instead.
        /// </summary>
        public NamePoco ActiveJob { get { return activeJob; } }

        /// <summary>
        /// This returns a name and an update time for each entry that matches JobPattern. Each
        /// entry's content is deserialized only to read its Name.
        /// </summary>
        public List<NamePoco> List()
        {
            try
            {
                // In each tuple, Item2 holds the serialized content and Item3 is taken as the
                // update time.
                var result = configManager.GetValuesNameLike(ConfigTags.JobPattern);
                if (result != null)
                {
                    var jobList = new List<NamePoco>();
                    result.ForEach(item=> 
                    {
                        // Because this inner catch is per item, a corrupt entry is logged and
                        // skipped. For example, three matches with one bad entry return a list of
                        // two.
                        try
                        {
                            JobPoco jobInfo = ServiceMethod.DeserialContent<JobPoco>(item.Item2);
                            jobList.Add(new NamePoco { Name = jobInfo.Name, UpdateTime = item.Item3 });
                        }
                        catch (Exception e)
                        {
                            this.Logger().Error(e.ToString());
                        }
                    });
                    return jobList;
                }
                // This returns null rather than an empty list when the manager returns null, so
                // callers must handle both.
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// The job is written, read back to get its stored timestamp, and opened unless notOpen is
        /// true.
        /// </summary>
        public NamePoco Create(JobPoco job, bool notOpen = false)
        {
            try
            {
                if (job == null) return new NamePoco { Status = ReturnCode.Internal_Error };
                // Open, Save, GetJobInfo and Delete build the key the same way, so a job is found
                // only under exactly this Name.
                String jobName = ConfigTags.JobConfigHead + job.Name;
                String content = ServiceMethod.SerialContent<JobPoco>(job);
                ReturnCode rc = configManager.Add(jobName, content);
                // The manager's own failure code is passed back unchanged in Status.
                if (!rc.IsSuccess()) return new NamePoco { Status = rc };
                Tuple<String, DateTime, DateTime> temp;
                // The entry is read back to obtain its stored time. If that read fails, the
                // just-added entry is removed so that no job is left without a timestamp.
                rc = configManager.TryGetValueWithTime(jobName, out temp);
                if (!rc.IsSuccess())
                {
                    configManager.Remove(jobName);
                    return new NamePoco { Status = rc };
                }

                // Item2 of the read-back tuple becomes UpdateTime, matching Open and GetJobInfo.
                NamePoco retVal = new NamePoco { Name = job.Name, Status = ReturnCode.New_Configuration_Created, UpdateTime = temp.Item2 };
                // When notOpen is true, the job is created without touching activeJob or the
                // last-opened entry.
                if (!notOpen)
                {
                    activeJob = retVal;
                    // The result of SetJobLastOpened is ignored, so Create still reports
                    // New_Configuration_Created if that write fails.
                    SetJobLastOpened(retVal);
                }
                return retVal;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
        }

        /// <summary>
        /// The content is loaded and deserialized. Only a non-null result makes this job active and
        /// records it as last opened.
        /// </summary>
        public JobPoco Open(NamePoco job)
        {
            try
            {
                if (job == null) return null;
                String jobName = ConfigTags.JobConfigHead + job.Name;
                Tuple<String, DateTime, DateTime> temp;
                if (configManager.TryGetValueWithTime(jobName, out temp).IsSuccess())
                {
                    var retVal = ServiceMethod.DeserialContent<JobPoco>(temp.Item1);
                    if (retVal != null)
                    {
                        // The caller's own NamePoco instance is kept as activeJob, not a copy.
                        activeJob = job;
                        SetJobLastOpened(job);
                        // The store's timestamp overrides any UpdateTime that came from the
                        // serialized content.
                        retVal.UpdateTime = temp.Item2;
                    }
                    return retVal;
                }
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Only Update is called, never Add. Any non-success is reported as Internal_Error rather
        /// than as the manager's own code, unlike Create.
        /// </summary>
        public NamePoco Save(JobPoco job)
        {
            try
            {
                if (job == null) return new NamePoco { Status = ReturnCode.Internal_Error };
                String jobName = ConfigTags.JobConfigHead + job.Name;
                String content = ServiceMethod.SerialContent<JobPoco>(job);
                if (configManager.Update(jobName, content).IsSuccess()) return new NamePoco { Status = ReturnCode.Configuration_Update_Sucessful };
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
        }

        /// <summary>
        /// This reloads the active job from the store, so it returns null when no job is open or
        /// when the entry can no longer be read.
        /// </summary>
        public JobPoco GetActiveJob()
        {
            if (ActiveJob == null) return null;
            return GetJobInfo(ActiveJob);
        }

        /// <summary>
        /// This reads like Open but leaves activeJob unchanged, and it marks the result with Status
        /// Ok.
        /// </summary>
        public JobPoco GetJobInfo(NamePoco job)
        {
            try
            {
                if (job == null) return null;
                String jobName = ConfigTags.JobConfigHead + job.Name;
                Tuple<String, DateTime, DateTime> temp;
                if (configManager.TryGetValueWithTime(jobName, out temp).IsSuccess())
                {
                    var retVal = ServiceMethod.DeserialContent<JobPoco>(temp.Item1);
                    if (retVal != null)
                    {
                        retVal.UpdateTime = temp.Item2;
                        retVal.Status = ReturnCode.Ok;
                    }
                    return retVal;
                }
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        public Boolean CloseActiveJob()
        {
            try
            {
                activeJob = null;
                // A serialized null is written to the last-opened entry. Its success is not
                // checked, and SetJobLastOpened catches its own exceptions, so this returns true
                // even if the write fails.
                SetJobLastOpened(null);
                return true;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Only the job entry itself is removed; traverses, station setup, point codes and quick
        /// codes have their own delete methods.
        /// </summary>
        public Boolean Delete(NamePoco job)
        {
            try
            {
                if (job == null) return false;
                String jobName = ConfigTags.JobConfigHead + job.Name;
                return configManager.Remove(jobName).IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }
        #region LAST JOB

        /// <summary>
        /// This returns whatever SetJobLastOpened last stored. If no entry can be read, it creates
        /// one holding an empty NamePoco and returns that.
        /// </summary>
        public NamePoco GetJobLastOpened()
        {
            try
            {
                Tuple<String, DateTime, DateTime> temp;
                if (configManager.TryGetValueWithTime(ConfigTags.JobLastOpened, out temp).IsSuccess() == false)
                    return CreateJobLastOpened();

                return ServiceMethod.DeserialContent<NamePoco>(temp.Item1);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// This writes with Update only; CreateJobLastOpened is the one place in this class that
        /// adds this key.
        /// </summary>
        private Boolean SetJobLastOpened(NamePoco jobLastOpenedValue)
        {
            try
            {
                String content = ServiceMethod.SerialContent<NamePoco>(jobLastOpenedValue);
                return configManager.Update(ConfigTags.JobLastOpened, content).IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// This method has no catch of its own, so its exceptions reach the catch in
        /// GetJobLastOpened.
        /// </summary>
        private NamePoco CreateJobLastOpened()
        {
            String keyName = ConfigTags.JobLastOpened;
            NamePoco value = new NamePoco();
            String content = ServiceMethod.SerialContent<NamePoco>(value);
            if (configManager.Add(keyName, content).IsSuccess())
            {
                Tuple<String, DateTime, DateTime> temp;
                // As in Create, the new entry is read back and removed if the read fails. The
                // in-memory empty value is returned, not the read-back content.
                if (configManager.TryGetValueWithTime(keyName, out temp).IsSuccess() == false)
                {
                    configManager.Remove(keyName);
                    return null;
                }

                return value;
            }
            return null;
        }
        #endregion

        #region TRAVERSE

        /// <summary>
        /// The traverse search pattern is TraversePattern with the ConfigReplace placeholder
        /// swapped for the job name, which limits matches to that job's traverses.
        /// </summary>
        public IEnumerable<TraversePoco> ListTraverses(NamePoco job, Boolean reverse)
        {
            try
            {
                var result = configManager.GetValuesNameLike(ConfigTags.TraversePattern.Replace(ConfigTags.ConfigReplace, job.Name));
                if (result != null)
                {
                    // Each item is deserialized here, once, so a content error is caught and
                    // logged below rather than when the caller enumerates the result.
                    IEnumerable<TraversePoco> retVal = result.Select(x => ServiceMethod.DeserialContent<TraversePoco>(x.Item2)).ToList();
                    // The list is already materialized, so Reverse only flips the order in which
                    // the manager returned the entries.
                    if (reverse) retVal = retVal.Reverse();
                    return retVal;
                }
                // This returns an empty list when nothing matches or on error, unlike List, which
                // returns null.
                return new List<TraversePoco>();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new List<TraversePoco>();
            }
        }

        public NamePoco CreateTraverse(TraversePoco traverse, NamePoco job)
        {
            try
            {
                if (traverse == null || job == null) return new NamePoco { Status = ReturnCode.Internal_Error };
                String content = ServiceMethod.SerialContent<TraversePoco>(traverse);
                // The key is TraverseHead with the placeholder replaced by the job name, followed
                // by the traverse name. For job "A" and traverse "T1", "A" is substituted into
                // TraverseHead and "T1" is appended.
                String traverseName = ConfigTags.TraverseHead.Replace(ConfigTags.ConfigReplace,job.Name) + traverse.Name;
                // The Add code is returned directly, and there is no read-back, unlike job
                // creation.
                return new NamePoco { Status = configManager.Add(traverseName, content) };
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
        }

        /// <summary>
        /// Only the Name of the traverse argument is used to build the key.
        /// </summary>
        public TraversePoco GetTraverse(NamePoco traverse, NamePoco job)
        {
            try
            {
                if (traverse == null || job == null) return null;
                String traverseName = ConfigTags.TraverseHead.Replace(ConfigTags.ConfigReplace, job.Name) + traverse.Name;
                Tuple<String, DateTime, DateTime> temp;
                if (configManager.TryGetValueWithTime(traverseName, out temp).IsSuccess())
                {
                    var retVal = ServiceMethod.DeserialContent<TraversePoco>(temp.Item1);
                    if (retVal != null)
                    {
                        // As with jobs, the stored timestamp replaces the deserialized UpdateTime.
                        retVal.UpdateTime = temp.Item2;
                    }
                    return retVal;
                }
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Only Update is called, so this changes an existing traverse entry. Any non-success
        /// becomes Internal_Error.
        /// </summary>
        public NamePoco UpdateTraverse(TraversePoco traverse, NamePoco job)
        {
            try
            {
                if (traverse == null || job == null) return new NamePoco { Status = ReturnCode.Internal_Error };
                String traverseName = ConfigTags.TraverseHead.Replace(ConfigTags.ConfigReplace, job.Name) + traverse.Name;
                String content = ServiceMethod.SerialContent<TraversePoco>(traverse);
                if (configManager.Update(traverseName, content).IsSuccess())
                {
                    return new NamePoco { Status = ReturnCode.Configuration_Update_Sucessful };
                }
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
        }

        /// <summary>
        /// Only traverse.Name is used, so a TraversePoco carrying just the right name is enough to
        /// delete the entry.
        /// </summary>
        public Boolean DeleteTraverse(TraversePoco traverse, NamePoco job)
        {
            try
            {
                if (job == null || traverse == null) return false;
                String traverseName = ConfigTags.TraverseHead.Replace(ConfigTags.ConfigReplace, job.Name) + traverse.Name;
                return configManager.Remove(traverseName).IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }
        #endregion

        #region STATION SETUP 
        /// <summary>
        /// A default OpticalStation is stored under the given key, and it is returned only if Add
        /// succeeds; otherwise the result is null.
        /// </summary>
        private OpticalStation CreateStationSetup(NamePoco job,String key)
        {
            try
            {
                var stationSetup = new OpticalStation();
                String content = ServiceMethod.SerialContent<OpticalStation>(stationSetup);
                if (configManager.Add(key, content).IsSuccess())
                    return stationSetup;
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }
        /// <summary>
        /// On the first read for a job, a default setup is stored and returned. On later reads, the
        /// stored content is deserialized.
        /// </summary>
        public OpticalStation GetStationSetup(NamePoco job)
        {
            try
            {
                if (job == null) return null;
                // UpdateStationSetup and DeleteStationSetup use the same StatonSetupHead plus job
                // name key.
                String stationSetupName = ConfigTags.StatonSetupHead + job.Name;
                Tuple<String, DateTime, DateTime> temp;
                if (configManager.TryGetValueWithTime(stationSetupName, out temp).IsSuccess())
                    return ServiceMethod.DeserialContent<OpticalStation>(temp.Item1);
                return CreateStationSetup(job, stationSetupName);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        public NamePoco UpdateStationSetup(OpticalStation stationSetup, NamePoco job)
        {
            try
            {
                // A null setup or job is rejected before anything is serialized.
                if (stationSetup == null || job == null) return new NamePoco { Status = ReturnCode.Internal_Error };
                String stationSetupName = ConfigTags.StatonSetupHead + job.Name;
                String content = ServiceMethod.SerialContent<OpticalStation>(stationSetup);
                // Only Update is called; the entry normally exists already because GetStationSetup
                // creates it on first read.
                if (configManager.Update(stationSetupName, content).IsSuccess())
                {
                    return new NamePoco { Status = ReturnCode.Configuration_Update_Sucessful };
                }
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
        }

        /// <summary>
        /// This removes only the station setup entry for the job; the job itself and its other data
        /// stay.
        /// </summary>
        public Boolean DeleteStationSetup(NamePoco job)
        {
            try
            {
                if (job == null) return false;
                String stationSetupName = ConfigTags.StatonSetupHead + job.Name;
                return configManager.Remove(stationSetupName).IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }
        #endregion

        #region POINT CODES

        /// <summary>
        /// An empty point-code list is stored under the key and returned, or null is returned when
        /// Add fails.
        /// </summary>
        private List<PointCode> CreatePointCodes(NamePoco job, String key)
        {
            try
            {
                var pointCodes = new List<PointCode>();
                String content = ServiceMethod.SerialContent<List<PointCode>>(pointCodes);
                if (configManager.Add(key, content).IsSuccess())
                    return pointCodes;
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// The first read for a job stores and returns an empty list. This returns null if the job
        /// is null, if that Add fails, or on an exception.
        /// </summary>
        public List<PointCode> GetPointCodes(NamePoco job)
        {
            try
            {
                if (job == null) return null;
                // UpdatePointCodes and DeletePointCodes use the same PointCodesHead plus job name
                // key.
                String pointCodesName = ConfigTags.PointCodesHead + job.Name;
                Tuple<String, DateTime, DateTime> temp;
                if (configManager.TryGetValueWithTime(pointCodesName, out temp).IsSuccess())
                    return ServiceMethod.DeserialContent<List<PointCode>>(temp.Item1);
                return CreatePointCodes(job, pointCodesName);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// The whole list is serialized and written over the stored one; an empty list is stored as
        /// empty rather than rejected.
        /// </summary>
        public NamePoco UpdatePointCodes(List<PointCode> pointCodes, NamePoco job)
        {
            try
            {
                if (pointCodes == null || job == null) return new NamePoco { Status = ReturnCode.Internal_Error };
                String pointCodesName = ConfigTags.PointCodesHead + job.Name;
                String content = ServiceMethod.SerialContent<List<PointCode>>(pointCodes);
                if (configManager.Update(pointCodesName, content).IsSuccess())
                {
                    return new NamePoco { Status = ReturnCode.Configuration_Update_Sucessful };
                }
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
        }

        /// <summary>
        /// Only the point-code entry is removed. The next GetPointCodes for the job stores a fresh
        /// empty list.
        /// </summary>
        public Boolean DeletePointCodes(NamePoco job)
        {
            try
            {
                if (job == null) return false;
                String pointCodesName = ConfigTags.PointCodesHead + job.Name;
                return configManager.Remove(pointCodesName).IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        #endregion

        #region QUICK CODES
        /// <summary>
        /// An empty string list is stored under the key, following the same pattern as the station
        /// setup and point-code creators.
        /// </summary>
        private List<String> CreateQuickCodes(NamePoco job, String key)
        {
            try
            {
                var quickCodes = new List<String>();
                String content = ServiceMethod.SerialContent<List<String>>(quickCodes);
                if (configManager.Add(key, content).IsSuccess())
                    return quickCodes;
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// No timestamp is needed here, so the plain TryGetValue is used instead of
        /// TryGetValueWithTime.
        /// </summary>
        public List<String> GetQuickCodes(NamePoco job)
        {
            try
            {
                if (job == null) return null;
                String quickCodesName = ConfigTags.QuickCodesHead + job.Name;
                String content;
                if (configManager.TryGetValue(quickCodesName, out content).IsSuccess())
                    return ServiceMethod.DeserialContent<List<String>>(content);
                // When no entry can be read, an empty list is created and returned, or null if
                // that Add fails.
                return CreateQuickCodes(job, quickCodesName);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// The given list replaces the stored quick codes as a whole. A null list or job returns
        /// Internal_Error before anything is written.
        /// </summary>
        public NamePoco UpdateQuickCodes(List<String> codes, NamePoco job)
        {
            try
            {
                if (codes == null || job == null) return new NamePoco { Status = ReturnCode.Internal_Error };
                String quickCodesName = ConfigTags.QuickCodesHead + job.Name;
                String content = ServiceMethod.SerialContent<List<String>>(codes);
                if (configManager.Update(quickCodesName, content).IsSuccess())
                {
                    return new NamePoco { Status = ReturnCode.Configuration_Update_Sucessful };
                }
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco { Status = ReturnCode.Internal_Error };
            }
        }

        /// <summary>
        /// This removes only the quick-code entry. A later GetQuickCodes call for the job starts
        /// again from an empty list.
        /// </summary>
        public Boolean DeleteQuickCodes(NamePoco job)
        {
            try
            {
                if (job == null) return false;
                String quickCodesName = ConfigTags.QuickCodesHead + job.Name;
                return configManager.Remove(quickCodesName).IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }
        #endregion

    }
}
