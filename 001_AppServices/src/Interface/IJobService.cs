/*
 * Declares the contract for job handling: listing, creating, opening, saving, closing and deleting
 * jobs, plus per-job traverses, station setup, common point codes and quick codes. A job is named
 * by NamePoco in most calls, while full content travels as JobPoco.
 */
using System.Collections.Generic;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface IJobService : IService
    {
        NamePoco ActiveJob { get; }
        /*********工程********/
        List<NamePoco> List();

        /// <summary>
        /// The notOpen argument defaults to false.
        /// </summary>
        NamePoco Create(JobPoco job, bool notOpen = false);

        JobPoco Open(NamePoco job);

        NamePoco Save(JobPoco job);

        JobPoco GetActiveJob();
        /// <summary>
        /// 应用软件“工具菜单”首页显示的“当前工程摘要”: 点击“当前工程摘要”里的某项可直接进入到“项目资料”里的“工程”对应页面
        /// 其中有“工程开始日期”这一项
        /// </summary>
        JobPoco GetJobInfo(NamePoco job);

        bool CloseActiveJob();

        bool Delete(NamePoco job);

        NamePoco GetJobLastOpened();

        /*********导线********/

        IEnumerable<TraversePoco> ListTraverses(NamePoco job, bool reverse);

        /// <summary>
        /// Create and update both return a NamePoco.
        /// </summary>
        NamePoco CreateTraverse(TraversePoco traverse, NamePoco job);

        NamePoco UpdateTraverse(TraversePoco traverse, NamePoco job);

        bool DeleteTraverse(TraversePoco traverse, NamePoco job);

        /*********测站********/

        OpticalStation GetStationSetup(NamePoco job);
        NamePoco UpdateStationSetup(OpticalStation stationSetup, NamePoco job);

        bool DeleteStationSetup(NamePoco job);

        /*********常用编码********/
        List<PointCode> GetPointCodes(NamePoco job);
        /// <summary>
        /// Point codes come in as PointCode objects.
        /// </summary>
        NamePoco UpdatePointCodes(List<PointCode> pointCodes, NamePoco job);
        bool DeletePointCodes(NamePoco job);

        /*********快捷编码********/
        List<string> GetQuickCodes(NamePoco job);
        /// <summary>
        /// Quick codes are plain strings, passed through a parameter named pointCodes.
        /// </summary>
        NamePoco UpdateQuickCodes(List<string> pointCodes, NamePoco job);
        bool DeleteQuickCodes(NamePoco job);
    }
}
