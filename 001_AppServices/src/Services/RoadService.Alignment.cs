/*
 * Keeps horizontal alignments (AlignmentHorizontal) in the configuration store, one serialised
 * entry per alignment and job. The key is built by putting the job name in place of the
 * ConfigReplace placeholder of ConfigTags.AlignmentHead and then adding the alignment name;
 * listing uses ConfigTags.AlignmentPattern, filled in the same way. Open, Update, Create and
 * Delete all build the same key, so they all reach the same entry. Create adds the entry and then
 * reads it back to get its stored time. Every method catches exceptions, logs them, and returns an
 * empty list, null, a NotImplementError NamePoco or false instead of throwing.
 */
namespace App.Services.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Definition;
    using App.Services.Poco;
    using App.Services.Roads;
    using App.Services.Utils;

    /// <summary>
    /// RoadService
    /// </summary>
    public partial class RoadService
    {
        /// <summary>
        /// 获取测线集
        /// </summary>
        /// <param name="job">工程名称</param>
        /// <returns>测线集</returns>
        public List<NamePoco> ListAlignment(NamePoco job)
        {
            try
            {
                // The job name replaces the ConfigReplace placeholder, so the name pattern is
                // specific to this job. A null job throws here, and the catch turns that into an
                // empty list.
                var list = this.configManager.GetValuesNameLike(ConfigTags.AlignmentPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                if (list != null)
                {
                    var alignmentList = new List<NamePoco>();
                    list.ForEach(item =>
                    {
                        // Item2 is the serialised alignment and Item3 becomes UpdateTime. If any
                        // entry fails, whether by throwing or by a null result dereferenced at
                        // hp.Name, the whole call ends in the catch and returns an empty list
                        // rather than a partial one.
                        AlignmentHorizontal hp = ServiceMethod.DeserialContent<AlignmentHorizontal>(item.Item2);
                        alignmentList.Add(new NamePoco() { Name = hp.Name, UpdateTime = item.Item3 });
                    });

                    return alignmentList;
                }

                // A null from the store gives the same empty list as a failure, so callers cannot
                // tell the two apart.
                return new List<NamePoco>();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return new List<NamePoco>();
            }
        }

        /// <summary>
        /// 获取测线集
        /// </summary>
        /// <param name="job">工程名称</param>
        /// <param name="reverse">排序</param>
        /// <returns>测线集</returns>
        public List<AlignmentHorizontal> ListAlignmentInfo(NamePoco job, bool reverse)
        {
            try
            {
                var list = this.configManager.GetValuesNameLike(ConfigTags.AlignmentPattern.Replace(ConfigTags.ConfigReplace, job.Name));
                if (list != null)
                {
                    var alignmentList = new List<AlignmentHorizontal>();
                    list.ForEach(item =>
                    {
                        // Whole alignments are kept here, unlike ListAlignment, which keeps only
                        // the name and time.
                        AlignmentHorizontal hp = ServiceMethod.DeserialContent<AlignmentHorizontal>(item.Item2);
                        alignmentList.Add(hp);
                    });

                    // List.Reverse flips the store's own order in place. No sorting is applied, so
                    // "reverse" only means the opposite of the order the store returned.
                    if (reverse)
                    {
                        alignmentList.Reverse();
                    }

                    return alignmentList;
                }

                return new List<AlignmentHorizontal>();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return new List<AlignmentHorizontal>();
            }
        }

        /// <summary>
        /// 打开测线
        /// </summary>
        /// <param name="alignment">名称</param>
        /// <param name="job">工程名称</param>
        /// <returns>测线</returns>
        public AlignmentHorizontal OpenAlignment(NamePoco alignment, NamePoco job)
        {
            try
            {
                // A missing or blank alignment name returns null without touching the store. The
                // job is not checked; a null job throws below and the catch returns null.
                if (alignment == null || string.IsNullOrWhiteSpace(alignment.Name))
                {
                    return null;
                }

                string name = ConfigTags.AlignmentHead.Replace(ConfigTags.ConfigReplace, job.Name) + alignment.Name;
                Tuple<string, DateTime, DateTime> alignmentInfo;
                if (this.configManager.TryGetValueWithTime(name, out alignmentInfo).IsSuccess())
                {
                    // A single lookup returns the content in Item1, whereas the list calls read it
                    // from Item2.
                    return ServiceMethod.DeserialContent<AlignmentHorizontal>(alignmentInfo.Item1);
                }

                return null;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 更新测线
        /// </summary>
        /// <param name="alignmentPoco">测线</param>
        /// <param name="job">工程名称</param>
        /// <returns>更新结果</returns>
        public NamePoco UpdateAlignment(AlignmentHorizontal alignmentPoco, NamePoco job)
        {
            try
            {
                // NotImplementError stands for invalid input, a failed store update and an
                // exception alike. The result carries no name or time.
                if (alignmentPoco == null || string.IsNullOrWhiteSpace(alignmentPoco.Name))
                {
                    return new NamePoco(ReturnCode.NotImplementError);
                }

                string name = ConfigTags.AlignmentHead.Replace(ConfigTags.ConfigReplace, job.Name) + alignmentPoco.Name;
                string str = ServiceMethod.SerialContent<AlignmentHorizontal>(alignmentPoco);
                if (this.configManager.Update(name, str).IsSuccess())
                {
                    return new NamePoco(ReturnCode.UpdateSuccess);
                }

                return new NamePoco(ReturnCode.NotImplementError);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return new NamePoco(ReturnCode.NotImplementError);
            }
        }

        /// <summary>
        /// 创建测线
        /// </summary>
        /// <param name="alignmentPoco">名称</param>
        /// <param name="job">工程名称</param>
        /// <returns>创建结果</returns>
        public NamePoco CreateAlignment(AlignmentHorizontal alignmentPoco, NamePoco job)
        {
            try
            {
                if (alignmentPoco == null || string.IsNullOrWhiteSpace(alignmentPoco.Name))
                {
                    return new NamePoco(ReturnCode.NotImplementError);
                }

                string str = ServiceMethod.SerialContent<AlignmentHorizontal>(alignmentPoco);
                string name = ConfigTags.AlignmentHead.Replace(ConfigTags.ConfigReplace, job.Name) + alignmentPoco.Name;
                // When Add fails, its own code is passed back unchanged, so the caller sees the
                // store's reason.
                ReturnCode code = this.configManager.Add(name, str, false);
                if (!code.IsSuccess())
                {
                    return new NamePoco(code);
                }

                Tuple<string, DateTime, DateTime> alignmentInfo;
                // The entry is read back only to obtain its stored time (Item2). If that read
                // fails, the new entry is removed so the failed create leaves nothing behind. The
                // result of Remove is not checked.
                code = this.configManager.TryGetValueWithTime(name, out alignmentInfo);
                if (!code.IsSuccess())
                {
                    this.configManager.Remove(name);
                    return new NamePoco(code);
                }

                return new NamePoco() { Name = alignmentPoco.Name, Status = ReturnCode.AddSuccess, UpdateTime = alignmentInfo.Item2 };
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return new NamePoco(ReturnCode.NotImplementError);
            }
        }

        /// <summary>
        /// 删除测线
        /// </summary>
        /// <param name="alignment">名称</param>
        /// <param name="job">工程名称</param>
        /// <returns>删除结果</returns>
        public bool DeleteAlignment(NamePoco alignment, NamePoco job)
        {
            try
            {
                if (alignment == null || string.IsNullOrWhiteSpace(alignment.Name))
                {
                    return false;
                }

                string name = ConfigTags.AlignmentHead.Replace(ConfigTags.ConfigReplace, job.Name) + alignment.Name;
                // Returns true only when the store reports success for removing this exact
                // job-scoped key.
                return this.configManager.Remove(name).IsSuccess();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }
    }
}
