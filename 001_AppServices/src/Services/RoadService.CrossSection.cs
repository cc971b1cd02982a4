/*
 * Stores cross-section element sets (CrossSectionPoco) in the configuration store under
 * ConfigTags.CrossSectionConfigHead plus the cross-section name. Unlike alignments, these keys
 * include no job name. Open, Update, Create and Delete build the key the same way, and Create
 * reads the new entry back to return its stored time. ListCrossSection returns null both when the
 * store returns null and when anything throws, so callers must check for null rather than for an
 * empty list. Every method logs the exceptions it catches and turns them into a failure result.
 */
namespace App.Services.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Definition;
    using App.Services.Poco;
    using App.Services.Utils;

    /// <summary>
    /// RoadService
    /// </summary>
    public partial class RoadService
    {
        /// <summary>
        /// 获取横断面元素集
        /// </summary>
        /// <param name="reverse">排序</param>
        /// <returns>横断面元素集</returns>
        public IEnumerable<CrossSectionPoco> ListCrossSection(bool reverse)
        {
            try
            {
                // ConfigPattern is appended to the head to match every cross-section entry,
                // whatever its name.
                var csList = this.configManager.GetValuesNameLike(ConfigTags.CrossSectionConfigHead + ConfigTags.ConfigPattern);
                if (csList != null)
                {
                    // Every entry is deserialised here, once, so a bad stored entry is caught and
                    // logged below.
                    IEnumerable<CrossSectionPoco> pocoenum = csList.Select(x => ServiceMethod.DeserialContent<CrossSectionPoco>(x.Item2)).ToList();
                    if (reverse)
                    {
                        // pocoenum is typed as IEnumerable, so this calls LINQ's Reverse. That
                        // returns a new reversed sequence over the list and leaves the list as it
                        // is, so the result has to be assigned back, as done here.
                        pocoenum = pocoenum.Reverse();
                    }

                    return pocoenum;
                }

                // Here, and in the catch, null is returned, not an empty sequence as ListAlignment
                // does.
                return null;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 打开横断面
        /// </summary>
        /// <param name="crossSection">名称</param>
        /// <returns>横断面对象</returns>
        public CrossSectionPoco OpenCrossSection(NamePoco crossSection)
        {
            try
            {
                if (crossSection == null || string.IsNullOrWhiteSpace(crossSection.Name))
                {
                    return null;
                }

                // The key is the head plus the name, with no job part, so the same name always
                // refers to the same entry.
                string name = ConfigTags.CrossSectionConfigHead + crossSection.Name;
                Tuple<string, DateTime, DateTime> csInfo;
                if (this.configManager.TryGetValueWithTime(name, out csInfo).IsSuccess())
                {
                    // The content of a single lookup is in Item1.
                    return ServiceMethod.DeserialContent<CrossSectionPoco>(csInfo.Item1);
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
        /// 更新横断面
        /// </summary>
        /// <param name="crossSectionPoco">横断面</param>
        /// <returns>更新结果</returns>
        public NamePoco UpdateCrossSection(CrossSectionPoco crossSectionPoco)
        {
            try
            {
                if (crossSectionPoco == null || string.IsNullOrWhiteSpace(crossSectionPoco.Name))
                {
                    // Invalid input, a failed update and an exception all give NotImplementError,
                    // so the caller cannot tell them apart.
                    return new NamePoco(ReturnCode.NotImplementError);
                }

                string name = ConfigTags.CrossSectionConfigHead + crossSectionPoco.Name;
                string str = ServiceMethod.SerialContent<CrossSectionPoco>(crossSectionPoco);
                // Only the status is returned on success; Name and UpdateTime stay unset in the
                // result.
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
        /// 创建横断面
        /// </summary>
        /// <param name="crossSectionPoco">横断面</param>
        /// <returns>创建结果</returns>
        public NamePoco CreateCrossSection(CrossSectionPoco crossSectionPoco)
        {
            try
            {
                if (crossSectionPoco == null || string.IsNullOrWhiteSpace(crossSectionPoco.Name))
                {
                    return new NamePoco(ReturnCode.NotImplementError);
                }

                string str = ServiceMethod.SerialContent<CrossSectionPoco>(crossSectionPoco);
                string name = ConfigTags.CrossSectionConfigHead + crossSectionPoco.Name;
                // A failing Add code is passed back unchanged.
                ReturnCode code = this.configManager.Add(name, str, false);
                if (!code.IsSuccess())
                {
                    return new NamePoco(code);
                }

                Tuple<string, DateTime, DateTime> csInfo;
                // The entry is read back to obtain its stored time. If that fails, the entry just
                // added is removed, and the result of Remove is not checked.
                code = this.configManager.TryGetValueWithTime(name, out csInfo);
                if (!code.IsSuccess())
                {
                    this.configManager.Remove(name);
                    return new NamePoco(code);
                }

                return new NamePoco() { Name = crossSectionPoco.Name, Status = ReturnCode.AddSuccess, UpdateTime = csInfo.Item2 };
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return new NamePoco(ReturnCode.NotImplementError);
            }
        }

        /// <summary>
        /// 删除横断面
        /// </summary>
        /// <param name="crossSection">横断面</param>
        /// <returns>删除结果</returns>
        public bool DeleteCrossSection(NamePoco crossSection)
        {
            try
            {
                if (crossSection == null || string.IsNullOrWhiteSpace(crossSection.Name))
                {
                    return false;
                }

                string name = ConfigTags.CrossSectionConfigHead + crossSection.Name;
                // True only when the store reports that removing the key succeeded.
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
