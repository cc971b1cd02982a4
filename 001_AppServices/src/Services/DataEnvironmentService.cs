/*
 * Stores and fetches surveying records through an injected configuration manager, which acts as a
 * key/value store whose entry values hold each record in serialized form. Receiver and
 * total-station entries are named by a ConfigTags head plus the device serial number.
 * Reference-station, antenna, base-antenna, station and target entries are tied to a job:
 * ConfigTags.ConfigReplace in the head or pattern is replaced with the job's name, and the
 * record's own name is appended. Listing and bulk deletion find entries by matching a ConfigTags
 * pattern, and single reads use TryGetValueWithTime. Store calls run inside try blocks that log
 * any exception and return an empty list, null, false or an Unkown-code NamePoco instead of
 * throwing.
 */
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using System.Collections.Generic;
using System.Composition;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using System.Linq;

namespace App.Services.Services
{

    /// <summary>
    /// System.Composition creates one shared instance for every import of IDataEnvironmentService.
    /// Its only state is the manager reference set in the constructor, so concurrent callers share
    /// whatever concurrency behaviour that manager has.
    /// </summary>
    [Shared]
    [Export(typeof(IDataEnvironmentService))]
    public class DataEnvironmentService : ServiceBase, IDataEnvironmentService
    {

        /// <summary> 
        /// 配置管理器实例。 
        /// </summary> 
        private IConfigureManager configManager;

        /// <summary> 
        /// 导入配置。 
        /// </summary> 
        /// <param name="configManager">配置管理器实例。</param> 
        [ImportingConstructor]
        public DataEnvironmentService(IConfigureManager configManager)
        {
            // Every method reads and writes through this reference. If it is null, each store call
            // throws, and the method's catch block turns that into its failure value.
            this.configManager = configManager;
        }


        #region Receiver


        /// <summary>
        /// 获取所有仪器记录。
        /// </summary>
        /// <returns>返回请求结果。</returns>
        public List<ReceiverRecord> ListReceiverRecords()
        {
            // Receiver records are global rather than per job, so ReceiverRecordPattern is passed
            // to the manager unchanged.
            try
            {
                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.ReceiverRecordPattern);
                //如果配置数据不为null，则逐条反序列化。
                if (configList != null)
                {
                    // A null result and an empty list both lead to an empty list, so callers never
                    // receive null from this method.
                    List<ReceiverRecord> listInner = new List<ReceiverRecord>();
                    // Records are added in the order the manager returns the matches; nothing here
                    // sorts them.
                    configList.ForEach(item =>
                    {
                        // Item2 of each matched tuple is the stored text. If deserializing any one
                        // entry throws, the catch below discards the records already read and
                        // returns an empty list.
                        listInner.Add(item.Item2.DeserialContent<ReceiverRecord>());
                    });

                    //返回仪器记录集。
                    return listInner;
                }
                //若未匹配到记录，则返回空集合。
                return new List<ReceiverRecord>();
            }
            catch (System.Exception ex)
            {
                // The whole exception text, including the stack trace, is logged before the
                // failure value is returned.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回空集合。
                return new List<ReceiverRecord>();
            }
        }

        /// <summary>
        /// 获取指定序列号(SerialNumber)的仪器设备记录。
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns>返回请求结果。</returns>
        public ReceiverRecord GetReceiver(string serialNumber)
        {
            // The entry name is the head with the serial number appended. A null serial
            // concatenates as an empty string, so the lookup then uses the bare head as the name.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.ReceiverRecordConfigHead + serialNumber;

                //通过配置实例来读取指定的配置项的值。
                if (configManager.TryGetValueWithTime(confignName, out var configValue).IsSuccess())
                {
                    // Item1 of the out tuple holds the stored content, which is rebuilt into a
                    // record here.
                    return configValue.Item1.DeserialContent<ReceiverRecord>();
                }
                // A missing entry, a failed read and a caught exception all return null, so
                // callers cannot tell them apart.
                return null;
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
                //返回空值。
                return null;
            }
        }

        /// <summary>
        /// 添加一条仪器设备记录。
        /// </summary>
        /// <param name="receiverRecord">仪器设备记录。</param>
        /// <returns>如果写入成功，则返回true。</returns>
        public bool AddReceiverRecord(ReceiverRecord receiverRecord)
        {
            // The name uses the same head plus serial form as GetReceiver and
            // DeleteReceiverRecord, so a record added here is found by those methods when they are
            // given the same serial.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.ReceiverRecordConfigHead + receiverRecord.ReceiverSerialNumber;
                // The whole record is serialized into the entry's value. Only the serial number
                // appears in the entry's name.
                var content = receiverRecord.SerialContent<ReceiverRecord>();
                //添加配置记录。
                return configManager.Add(confignName, content).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // A null record throws when its serial number is read and ends here with false.
                // Nothing is written in that case.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        /// <summary>
        /// 删除指定序列号的仪器设备记录。
        /// </summary>
        /// <param name="serialNumber">仪器设备序列号。</param>
        /// <returns>如果成功，则返回true。</returns>
        public bool DeleteReceiverRecord(string serialNumber)
        {
            // The name is built exactly as in AddReceiverRecord. The result reflects what the
            // manager's Remove reports for that single entry.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.ReceiverRecordConfigHead + serialNumber;
                //删除指定配置项。
                return configManager.Remove(confignName).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // False here means an exception was thrown, not that the entry was absent. An
                // absent entry is reported through Remove's return code instead.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        /// <summary>
        /// 更新仪器设备记录。
        /// </summary>
        /// <param name="receiverRecord">仪器设备记录实例。</param>
        /// <returns>如果成功，则返回true。</returns>
        public bool UpdateReceiverRecord(ReceiverRecord receiverRecord)
        {
            // The entry name comes from the record's current serial. If the serial has changed,
            // Update targets a different entry, and the entry under the old serial is left as it
            // was.
            try
            {
                //配置项名称缀。s
                var confignName = ConfigTags.ReceiverRecordConfigHead + receiverRecord.ReceiverSerialNumber;
                //格式化内容。
                var content = receiverRecord.SerialContent<ReceiverRecord>();
                //更新数据记录。
                return configManager.Update(confignName, content).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // On an exception nothing confirms whether the update took effect, and the method
                // returns false.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        #endregion

        #region ReferenceStation


        /// <summary>
        /// 获取指定作业的所有参考测站记录。
        /// </summary>
        /// <returns>返回请求结果。</returns>
        public List<ReferenceStation> ListReferenceStation(NamePoco job)
        {
            // The job name replaces every occurrence of ConfigReplace in the pattern, so each
            // job's reference stations are matched separately. A null job throws at job.Name and
            // falls through to the empty list.
            try
            {
                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.ReferenceStationPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                //如果配置数据不为null，则逐条反序列化。
                if (configList != null)
                {
                    // This performs the same per-entry deserialization as the ForEach loops in the
                    // other list methods. It uses LINQ instead, and a failure on any entry still
                    // empties the whole result.
                    return configList.Select(x => x.Item2.DeserialContent<ReferenceStation>()).ToList();
                }
                //若未匹配到记录，则返回空集合。
                return new List<ReferenceStation>();
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回空集合。
                return new List<ReferenceStation>();
            }
        }

        /// <summary>
        /// 添加指定测站记录。
        /// </summary>
        /// <param name="referenceStation">测站记录实例。</param>
        /// <param name="job"></param>
        /// <returns>返回写入结果。</returns>
        public NamePoco AddReferenceStation(ReferenceStation referenceStation, NamePoco job)
        {
            // Unlike the bool-returning adds, this method returns the manager's return code
            // wrapped in a NamePoco. Before serializing, it stamps the caller's instance with the
            // current UTC time. The passed object is therefore modified even if the write then
            // fails.
            try
            {
                // A null station or job is rejected before any name is built or any timestamp is
                // set.
                if (referenceStation == null || job == null)
                {
                    // Invalid input gets the same Unkown code as the exception path below, so
                    // callers cannot distinguish the two.
                    return new NamePoco(ReturnCode.Unkown);
                }

                //设置时间戳。
                referenceStation.TimeStamp = System.DateTime.UtcNow;
                //格式化常用坐标系参考测站实例。
                var content = referenceStation.SerialContent<ReferenceStation>();
                //配置项名称缀。s
                var confignName = ConfigTags.ReferenceStationConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + referenceStation.GetReferenceStationRecordName();
                //增加记录。
                return new NamePoco(configManager.Add(confignName, content, false));
            }
            catch (System.Exception ex)
            {
                // The timestamp may already have been written to the caller's object before the
                // exception was thrown.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回未知错误结果。
                return new NamePoco(ReturnCode.Unkown);
            }
        }

        /// <summary>
        /// 获取指定的测站记录。
        /// </summary>
        /// <param name="referenceStation">测站记录实例。</param>
        /// <param name="job"></param>
        /// <returns>测站记录实例。</returns>
        public ReferenceStation GetReferenceStation(ReferenceStation referenceStation, NamePoco job)
        {
            // The name is derived here, outside the try block of the string overload, so anything
            // thrown while building it reaches the caller. It uses the same
            // GetReferenceStationRecordName as AddReferenceStation, so a record with matching
            // fields finds the stored entry.
            return GetReferenceStation(referenceStation.GetReferenceStationRecordName(), job);
        }

        /// <summary>
        /// 获取指定的测站记录。
        /// </summary>
        /// <param name="name">测站记录名称。</param>
        /// <param name="job"></param>
        /// <returns>测站记录实例。</returns>
        public ReferenceStation GetReferenceStation(string name, NamePoco job)
        {
            // For a job named J and a record name N, the entry name is ReferenceStationConfigHead
            // with each ConfigReplace replaced by J, followed by N.
            try
            {
                // Of the string-keyed reads, only this one rejects a blank name or a null job up
                // front rather than relying on the catch block.
                if (string.IsNullOrWhiteSpace(name) || job == null)
                {
                    // An invalid argument returns null, the same result as a missing entry.
                    return null;
                }
                //配置项名称缀。
                var confignName = ConfigTags.ReferenceStationConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + name;
                //通过配置实例来读取指定的配置项的值。
                if (configManager.TryGetValueWithTime(confignName, out var configValue).IsSuccess())
                {
                    // Item1 of the out tuple is the serialized station, which is rebuilt into a
                    // ReferenceStation.
                    return configValue.Item1.DeserialContent<ReferenceStation>();
                }
                // No entry under that job-scoped name was found, so null is returned.
                return null;
            }
            catch (System.Exception ex)
            {
                // Exceptions, including failures while deserializing, are logged and reported as
                // null.
                this.Logger().Error(ex.ToString());
                //返回空值。
                return null;
            }
        }

        /// <summary>
        /// 删除指定作业的所有参考测站记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>如果成功，则返回true。</returns>
        public bool DeleteReferenceStations(NamePoco job)
        {
            // All reference stations of one job are removed: the job's pattern is listed, then
            // each match is removed by name.
            try
            {
                // A null job is rejected before the pattern is built, and false is returned.
                if (job == null)
                {
                    // False here means the input was invalid. No removal was attempted.
                    return false;
                }

                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.ReferenceStationPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                // If nothing matched, there is nothing to remove and the method still returns
                // true.
                if (configList != null)
                {
                    // Item1 of each listed tuple is the entry name. Remove results are ignored, so
                    // true is returned even if some removals report failure. An exception mid-loop
                    // leaves earlier removals in place and returns false.
                    configList.ForEach(x => configManager.Remove(x.Item1));
                }

                //返回成功。
                return true;
            }
            catch (System.Exception ex)
            {
                // A false result may follow a partial deletion, because entries removed before the
                // exception stay removed.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        #endregion

        #region AntennaRecord

        /// <summary>
        /// 获取所有测量天线记录记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>返回请求结果。</returns>
        public List<AntennaRecord> ListAntennaRecords(NamePoco job)
        {
            // Antenna records are listed per job, using AntennaRecordPattern with the job name
            // substituted. A null job throws at job.Name and returns the empty list.
            try
            {
                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.AntennaRecordPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                //如果配置数据不为null，则逐条反序列化。
                if (configList != null)
                {
                    // The list is filled only when the manager returned a non-null result.
                    List<AntennaRecord> listInner = new List<AntennaRecord>();
                    // One record is deserialized per matched entry, in the manager's order.
                    configList.ForEach(item =>
                    {
                        // If any entry fails to deserialize, the catch block discards the partial
                        // list.
                        listInner.Add(item.Item2.DeserialContent<AntennaRecord>());
                    });

                    //返回天线记录集。
                    return listInner;
                }
                //若未匹配到记录，则返回空集合。
                return new List<AntennaRecord>();
            }
            catch (System.Exception ex)
            {
                // An exception returns an empty list, the same result as having no matches.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回空集合。
                return new List<AntennaRecord>();
            }
        }

        /// <summary>
        /// 添加抽成天线记录。
        /// </summary>
        /// <param name="antennaRecord">天线记录实例。</param>
        /// <param name="job"></param>
        /// <returns>如果写入成功，则返回true。</returns>
        public bool AddAntennaRecord(AntennaRecord antennaRecord, NamePoco job)
        {
            // Unlike AddReferenceStation, this method has no null guard and sets no timestamp. It
            // returns a plain bool from the two-argument Add.
            try
            {
                //配置项名称缀。s
                var confignName = ConfigTags.AntennaRecordConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + antennaRecord.GetAntennaRecordName();
                // The whole antenna record becomes the entry value, and GetAntennaRecordName
                // supplies the name suffix.
                var content = antennaRecord.SerialContent<AntennaRecord>();
                //添加配置记录。
                return configManager.Add(confignName, content).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // A null record or job throws during name building and ends here with false.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        /// <summary>
        /// 获取天线内存中的记录。
        /// </summary>
        /// <param name="antennaRecord">天线记录实例。</param>
        /// <param name="job"></param>
        /// <returns>返回读取结果，如果成功则返回天线对应的记录，如果失败则返回Null。</returns>
        public AntennaRecord GetAntennaRecord(AntennaRecord antennaRecord, NamePoco job)
        {
            // The name comes from the same GetAntennaRecordName used by AddAntennaRecord, and is
            // computed outside the string overload's try block.
            return GetAntennaRecord(antennaRecord.GetAntennaRecordName(), job);
        }

        /// <summary>
        /// 获取天线内存中的记录。
        /// </summary>
        /// <param name="name">天线记录名称。</param>
        /// <param name="job"></param>
        /// <returns>返回读取结果，如果成功则返回天线对应的记录，如果失败则返回Null。</returns>
        public AntennaRecord GetAntennaRecord(string name, NamePoco job)
        {
            // The entry name is the job-scoped AntennaRecordConfigHead plus the given name. A null
            // name concatenates as an empty string.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.AntennaRecordConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + name;
                //通过配置实例来读取指定的配置项的值。
                if (configManager.TryGetValueWithTime(confignName, out var configValue).IsSuccess())
                {
                    // Item1 of the out tuple holds the serialized antenna record.
                    return configValue.Item1.DeserialContent<AntennaRecord>();
                }
                // No entry exists for this job and name, so null is returned.
                return null;
            }
            catch (System.Exception ex)
            {
                // Exceptions, including a null job, are logged and reported as null.
                this.Logger().Error(ex.ToString());
                //返回空值。
                return null;
            }
        }

        /// <summary>
        /// 删除所有天线记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>如果成功，则返回true。</returns>
        public bool DeleteAntennaRecords(NamePoco job)
        {
            // Every antenna record matched by this job's pattern is removed. It follows the same
            // pattern as DeleteReferenceStations.
            try
            {
                // A null job is rejected before job.Name is read.
                if (job == null)
                {
                    // No removal is attempted, and false is returned.
                    return false;
                }

                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.AntennaRecordPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                // A null match list is treated as nothing to delete.
                if (configList != null)
                {
                    // Individual Remove results are not checked. Only an exception changes the
                    // outcome to false.
                    configList.ForEach(x => configManager.Remove(x.Item1));
                }

                //返回成功。
                return true;
            }
            catch (System.Exception ex)
            {
                // Any entries removed before the exception remain removed.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        #endregion

        #region BaseAntenna

        /// <summary>
        /// 获取所有测量天线记录记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>返回请求结果。</returns>
        public List<AntennaRecord> ListBaseAntennaRecords(NamePoco job)
        {
            // These are the same AntennaRecord type as above, but they are read through
            // BaseAntennaRecordPattern rather than AntennaRecordPattern, so they form their own
            // per-job set.
            try
            {
                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.BaseAntennaRecordPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                //如果配置数据不为null，则逐条反序列化。
                if (configList != null)
                {
                    // The list is built only when the manager returned matches.
                    List<AntennaRecord> listInner = new List<AntennaRecord>();
                    // The same per-entry loop is used as in ListAntennaRecords.
                    configList.ForEach(item =>
                    {
                        // A deserialization failure on any entry empties the whole result through
                        // the catch block.
                        listInner.Add(item.Item2.DeserialContent<AntennaRecord>());
                    });

                    //返回天线记录集。
                    return listInner;
                }
                //若未匹配到记录，则返回空集合。
                return new List<AntennaRecord>();
            }
            catch (System.Exception ex)
            {
                // An exception returns an empty list, indistinguishable from having no records.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回空集合。
                return new List<AntennaRecord>();
            }
        }

        /// <summary>
        /// 添加抽成天线记录。
        /// </summary>
        /// <param name="antennaRecord">天线记录实例。</param>
        /// <param name="job"></param>
        /// <returns>如果写入成功，则返回true。</returns>
        public bool AddBaseAntennaRecord(AntennaRecord antennaRecord, NamePoco job)
        {
            // The name suffix comes from GetAntennaRecordName, as for regular antennas. Only the
            // head differs, using BaseAntennaRecordConfigHead.
            try
            {
                //配置项名称缀。s
                var confignName = ConfigTags.BaseAntennaRecordConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + antennaRecord.GetAntennaRecordName();
                // The record is serialized into the entry value.
                var content = antennaRecord.SerialContent<AntennaRecord>();
                //添加配置记录。
                return configManager.Add(confignName, content).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // A null record or job throws while the name is built and returns false.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        /// <summary>
        /// 获取天线内存中的记录。
        /// </summary>
        /// <param name="antennaRecord">天线记录实例。</param>
        /// <param name="job"></param>
        /// <returns>返回读取结果，如果成功则返回天线对应的记录，如果失败则返回Null。</returns>
        public AntennaRecord GetBaseAntennaRecord(AntennaRecord antennaRecord, NamePoco job)
        {
            // This delegates to the string overload using the same name derivation as
            // AddBaseAntennaRecord.
            return GetBaseAntennaRecord(antennaRecord.GetAntennaRecordName(), job);
        }

        /// <summary>
        /// 获取天线内存中的记录。
        /// </summary>
        /// <param name="name">天线记录名称。</param>
        /// <param name="job"></param>
        /// <returns>返回读取结果，如果成功则返回天线对应的记录，如果失败则返回Null。</returns>
        public AntennaRecord GetBaseAntennaRecord(string name, NamePoco job)
        {
            // The lookup uses the base-antenna head, so an entry written by AddAntennaRecord under
            // the other head is not read here.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.BaseAntennaRecordConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + name;
                //通过配置实例来读取指定的配置项的值。
                if (configManager.TryGetValueWithTime(confignName, out var configValue).IsSuccess())
                {
                    // Item1 of the out tuple is deserialized into an AntennaRecord.
                    return configValue.Item1.DeserialContent<AntennaRecord>();
                }
                // No base-antenna entry exists under this name, so null is returned.
                return null;
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and reported as null.
                this.Logger().Error(ex.ToString());
                //返回空值。
                return null;
            }
        }

        /// <summary>
        /// 删除所有天线记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>如果成功，则返回true。</returns>
        public bool DeleteBaseAntennaRecords(NamePoco job)
        {
            // Entries matched by the job's base-antenna pattern are removed. Entries under the
            // regular antenna pattern are handled by DeleteAntennaRecords.
            try
            {
                // A null job is rejected up front.
                if (job == null)
                {
                    // Nothing is removed, and false is returned.
                    return false;
                }

                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.BaseAntennaRecordPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                // A null match list still returns true.
                if (configList != null)
                {
                    // Each match is removed by its Item1 name. Per-entry failures are not
                    // reported.
                    configList.ForEach(x => configManager.Remove(x.Item1));
                }

                //返回成功。
                return true;
            }
            catch (System.Exception ex)
            {
                // False can follow a partial deletion.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }
        #endregion

        #region TotalStation


        /// <summary>
        /// 获取所有测量机记录。
        /// </summary>
        /// <returns>返回请求结果。</returns>
        public List<TotalStationRecord> ListTotalStationRecords()
        {
            // Total-station records, like receivers, are global, so the pattern is used without a
            // job name.
            try
            {
                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.TotalStationRecordPattern);
                //如果配置数据不为null，则逐条反序列化。
                if (configList != null)
                {
                    // The list is built only from a non-null match list.
                    List<TotalStationRecord> listInner = new List<TotalStationRecord>();
                    // Records come back in the manager's order.
                    configList.ForEach(item =>
                    {
                        // Item2 holds each stored text. One failing entry discards all records
                        // read so far.
                        listInner.Add(item.Item2.DeserialContent<TotalStationRecord>());
                    });

                    //返回仪器记录集。
                    return listInner;
                }
                //若未匹配到记录，则返回空集合。
                return new List<TotalStationRecord>();
            }
            catch (System.Exception ex)
            {
                // An exception returns an empty list.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回空集合。
                return new List<TotalStationRecord>();
            }
        }

        /// <summary>
        /// 获取指定序列号(SerialNumber)的测量机记录。
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns>返回请求结果。</returns>
        public TotalStationRecord GetTotalStation(string serialNumber)
        {
            // The entry name is TotalStationRecordConfigHead plus the serial number. A null serial
            // yields the bare head.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.TotalStationRecordConfigHead + serialNumber;

                //通过配置实例来读取指定的配置项的值。
                if (configManager.TryGetValueWithTime(confignName, out var configValue).IsSuccess())
                {
                    // Item1 of the out tuple is deserialized into a TotalStationRecord.
                    return configValue.Item1.DeserialContent<TotalStationRecord>();
                }
                // A missing entry returns null.
                return null;
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and reported as null.
                this.Logger().Error(ex.ToString());
                //返回空值。
                return null;
            }
        }

        /// <summary>
        /// 添加一条测量机记录。
        /// </summary>
        /// <param name="totalStationRecord">测量机记录。</param>
        /// <returns>如果写入成功，则返回true。</returns>
        public bool AddTotalStationRecord(TotalStationRecord totalStationRecord)
        {
            // The name comes from SerialNumber, which must match the string later passed to
            // GetTotalStation or DeleteTotalStationRecord.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.TotalStationRecordConfigHead + totalStationRecord.SerialNumber;
                // The whole record becomes the entry value.
                var content = totalStationRecord.SerialContent<TotalStationRecord>();
                //添加配置记录。
                return configManager.Add(confignName, content).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // A null record throws on the SerialNumber read and returns false.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        /// <summary>
        /// 删除指定序列号的测量机记录。
        /// </summary>
        /// <param name="serialNumber">仪器设备序列号。</param>
        /// <returns>如果成功，则返回true。</returns>
        public bool DeleteTotalStationRecord(string serialNumber)
        {
            // The entry name is built exactly as in AddTotalStationRecord.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.TotalStationRecordConfigHead + serialNumber;
                //删除指定配置项。
                return configManager.Remove(confignName).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // False here means an exception, not a missing entry.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        #endregion


        #region StationRecord


        /// <summary>
        /// 获取所有测站记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>返回请求结果。</returns>
        public List<StationRecord> ListStationRecords(NamePoco job)
        {
            // Station records are per job, using StationRecordPattern with the job name
            // substituted. A null job returns the empty list through the catch block.
            try
            {
                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.StationRecordPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                //如果配置数据不为null，则逐条反序列化。
                if (configList != null)
                {
                    // The list is built only when there are matches.
                    List<StationRecord> listInner = new List<StationRecord>();
                    // One record is deserialized per matched entry.
                    configList.ForEach(item =>
                    {
                        // A failure on any entry empties the whole result.
                        listInner.Add(item.Item2.DeserialContent<StationRecord>());
                    });

                    //返回测站记录集。
                    return listInner;
                }
                //若未匹配到记录，则返回空集合。
                return new List<StationRecord>();
            }
            catch (System.Exception ex)
            {
                // An exception returns an empty list.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回空集合。
                return new List<StationRecord>();
            }
        }

        /// <summary>
        /// 添加台站记录。
        /// </summary>
        /// <param name="stationRecord">台站记录实例。</param>
        /// <param name="job"></param>
        /// <returns>如果写入成功，则返回true。</returns>
        public bool AddStationRecord(StationRecord stationRecord, NamePoco job)
        {
            // The job-scoped head plus GetStationRecordName forms the entry name, which Get and
            // Delete must reproduce.
            try
            {
                //配置项名称缀。s
                var confignName = ConfigTags.StationRecordConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + stationRecord.GetStationRecordName();
                // The record is serialized into the entry value.
                var content = stationRecord.SerialContent<StationRecord>();
                //添加配置记录。
                return configManager.Add(confignName, content).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // A null record or job throws while the name is built and returns false.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        /// <summary>
        /// 获取台站记录。
        /// </summary>
        /// <param name="stationRecord">台站记录实例。</param>
        /// <param name="job"></param>
        /// <returns>返回读取结果，如果成功则返回台站对应的记录，如果失败则返回Null。</returns>
        public StationRecord GetStationRecord(StationRecord stationRecord, NamePoco job)
        {
            // The name is derived outside the string overload's try block, with the same helper
            // that AddStationRecord uses.
            return GetStationRecord(stationRecord.GetStationRecordName(), job);
        }

        /// <summary>
        /// 获取台站记录。
        /// </summary>
        /// <param name="name">台站记录名称。</param>
        /// <param name="job"></param>
        /// <returns>返回读取结果，如果成功则返回台站对应的记录，如果失败则返回Null。</returns>
        public StationRecord GetStationRecord(string name, NamePoco job)
        {
            // The entry name is the job-scoped StationRecordConfigHead plus the given name.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.StationRecordConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + name;
                //通过配置实例来读取指定的配置项的值。
                if (configManager.TryGetValueWithTime(confignName, out var configValue).IsSuccess())
                {
                    // Item1 of the out tuple is deserialized into a StationRecord.
                    return configValue.Item1.DeserialContent<StationRecord>();
                }
                // No entry exists for this job and name, so null is returned.
                return null;
            }
            catch (System.Exception ex)
            {
                // Exceptions, including a null job, return null.
                this.Logger().Error(ex.ToString());
                //返回空值。
                return null;
            }
        }

        /// <summary>
        /// 删除所有台站记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>如果成功，则返回true。</returns>
        public bool DeleteStationRecords(NamePoco job)
        {
            // All station entries matched by this job's pattern are removed.
            try
            {
                // A null job is rejected before the pattern is built.
                if (job == null)
                {
                    // No removal is attempted.
                    return false;
                }

                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.StationRecordPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                // No matches still counts as success.
                if (configList != null)
                {
                    // Remove results are ignored, and only an exception yields false.
                    configList.ForEach(x => configManager.Remove(x.Item1));
                }

                //返回成功。
                return true;
            }
            catch (System.Exception ex)
            {
                // Removals done before the exception are kept.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        #endregion

        #region TargetRecord


        /// <summary>
        /// 获取所有目标记录记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>返回请求结果。</returns>
        public List<TargetRecord> ListTargetRecords(NamePoco job)
        {
            // Target records are per job, using TargetRecordPattern with the job name substituted.
            // A null job returns the empty list.
            try
            {
                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.TargetRecordPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                //如果配置数据不为null，则逐条反序列化。
                if (configList != null)
                {
                    // The list is built only when there are matches.
                    List<TargetRecord> listInner = new List<TargetRecord>();
                    // Entries are processed in the manager's order.
                    configList.ForEach(item =>
                    {
                        // A deserialization failure on any entry discards the partial list.
                        listInner.Add(item.Item2.DeserialContent<TargetRecord>());
                    });

                    //返回目标记录集。
                    return listInner;
                }
                //若未匹配到记录，则返回空集合。
                return new List<TargetRecord>();
            }
            catch (System.Exception ex)
            {
                // An exception returns an empty list.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回空集合。
                return new List<TargetRecord>();
            }
        }

        /// <summary>
        /// 添加目标记录。
        /// </summary>
        /// <param name="targetRecord">目标记录实例。</param>
        /// <param name="job"></param>
        /// <returns>如果写入成功，则返回true。</returns>
        public bool AddTargetRecord(TargetRecord targetRecord, NamePoco job)
        {
            // The name is the job-scoped TargetRecordConfigHead plus GetTargetRecordName.
            try
            {
                //配置项名称缀。s
                var confignName = ConfigTags.TargetRecordConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + targetRecord.GetTargetRecordName();
                // The whole target record becomes the entry value.
                var content = targetRecord.SerialContent<TargetRecord>();
                //添加配置记录。
                return configManager.Add(confignName, content).IsSuccess();
            }
            catch (System.Exception ex)
            {
                // A null record or job throws and returns false.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        /// <summary>
        /// 获取目标记录。
        /// </summary>
        /// <param name="targetRecord">目标记录实例。</param>
        /// <param name="job"></param>
        /// <returns>返回读取结果，如果成功则返回目标对应的记录，如果失败则返回Null。</returns>
        public TargetRecord GetTargetRecord(TargetRecord targetRecord, NamePoco job)
        {
            // The name comes from GetTargetRecordName, outside the string overload's try block.
            return GetTargetRecord(targetRecord.GetTargetRecordName(), job);
        }

        /// <summary>
        /// 获取目标记录。
        /// </summary>
        /// <param name="name">目标记录名称。</param>
        /// <param name="job"></param>
        /// <returns>返回读取结果，如果成功则返回目标对应的记录，如果失败则返回Null。</returns>
        public TargetRecord GetTargetRecord(string name, NamePoco job)
        {
            // The entry name is the job-scoped head plus the given name.
            try
            {
                //配置项名称缀。
                var confignName = ConfigTags.TargetRecordConfigHead.Replace(ConfigTags.ConfigReplace, job.Name) + name;
                //通过配置实例来读取指定的配置项的值。
                if (configManager.TryGetValueWithTime(confignName, out var configValue).IsSuccess())
                {
                    // Item1 of the out tuple is deserialized into a TargetRecord.
                    return configValue.Item1.DeserialContent<TargetRecord>();
                }
                // A missing entry returns null.
                return null;
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and reported as null.
                this.Logger().Error(ex.ToString());
                //返回空值。
                return null;
            }
        }

        /// <summary>
        /// 删除所有目标记录。
        /// </summary>
        /// <param name="job"></param>
        /// <returns>如果成功，则返回true。</returns>
        public bool DeleteTargetRecords(NamePoco job)
        {
            // Every target entry matched by this job's pattern is removed.
            try
            {
                // A null job is rejected up front.
                if (job == null)
                {
                    // No removal happens, and false is returned.
                    return false;
                }

                //遍历所有的配置数据。
                var configList = configManager.GetValuesNameLike(ConfigTags.TargetRecordPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                // A null match list still returns true.
                if (configList != null)
                {
                    // Each match is removed by its Item1 name, and per-entry results are
                    // discarded.
                    configList.ForEach(x => configManager.Remove(x.Item1));
                }

                //返回成功。
                return true;
            }
            catch (System.Exception ex)
            {
                // False may follow a partial deletion.
                this.Logger().Error(ex.ToString());
                //当发生系统异常时，返回false。
                return false;
            }
        }

        #endregion
    }
}
