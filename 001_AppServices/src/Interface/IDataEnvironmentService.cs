using System.Collections.Generic;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using App.Services.Poco;
using App.Services.Utils;

namespace App.Services.Interface
{
    /// <summary>
    /// data environment service.
    /// </summary>
    public interface IDataEnvironmentService : IService
    {
        #region 接收机RecevicerRecord，查询，增加，删除，更改

        /// <summary>
        /// 查询接收机列表.
        /// </summary>
        List<ReceiverRecord> ListReceiverRecords();

        /// <summary>
        /// 获取某一个接收机.
        /// </summary>
        ReceiverRecord GetReceiver(string serialNumber);

        /// <summary>
        /// 增加接收机.
        /// </summary>
        bool AddReceiverRecord(ReceiverRecord receiverRecord);

        /// <summary>
        /// 删除接收机.
        /// </summary>
        bool DeleteReceiverRecord(string serialNumber);

        /// <summary>
        /// 更改接收机.
        /// </summary>
        bool UpdateReceiverRecord(ReceiverRecord receiverRecord);

        #endregion

        #region RTK, 查询, 增加，删除，更改

        /// <summary>
        /// 查询基准站列表.
        /// </summary>
        List<ReferenceStation> ListReferenceStation(NamePoco job);

        /// <summary>
        /// 增加一个reference station.
        /// </summary>
        NamePoco AddReferenceStation(ReferenceStation referenceStation, NamePoco job);

        /// <summary>
        /// 根据reference station获取reference station.
        /// </summary>
        ReferenceStation GetReferenceStation(ReferenceStation referenceStation, NamePoco job);

        /// <summary>
        /// 根据reference station name获取reference station.
        /// </summary>
        ReferenceStation GetReferenceStation(string name, NamePoco job);

        /// <summary>
        /// 清空基准站.
        /// </summary>
        bool DeleteReferenceStations(NamePoco job);

        /// <summary>
        /// 查询流动站列表.
        /// </summary>
        List<AntennaRecord> ListAntennaRecords(NamePoco job);

        /// <summary>
        /// 增加流动站.
        /// </summary>
        bool AddAntennaRecord(AntennaRecord antennaRecord, NamePoco job);

        /// <summary>
        /// 根据流动站获取流动站.
        /// </summary>
        AntennaRecord GetAntennaRecord(AntennaRecord antennaRecord, NamePoco job);

        /// <summary>
        /// 根据流动站名字获取流动站.
        /// </summary>
        AntennaRecord GetAntennaRecord(string name, NamePoco job);

        /// <summary>
        /// 清空流动站.
        /// </summary>
        bool DeleteAntennaRecords(NamePoco job);

        /// <summary>
        /// 查询基站天线信息.
        /// </summary>
        List<AntennaRecord> ListBaseAntennaRecords(NamePoco job);

        /// <summary>
        /// 增加基站天线.
        /// </summary>
        bool AddBaseAntennaRecord(AntennaRecord antennaRecord, NamePoco job);

        /// <summary>
        /// 根据天线信息，获取天线.
        /// </summary>
        AntennaRecord GetBaseAntennaRecord(AntennaRecord antennaRecord, NamePoco job);

        /// <summary>
        /// 根据天线名称获取天线.
        /// </summary>
        AntennaRecord GetBaseAntennaRecord(string name, NamePoco job);

        /// <summary>
        /// 清空基站天线.
        /// </summary>
        bool DeleteBaseAntennaRecords(NamePoco job);

        #endregion

        #region 全站仪TotalStationRecord，查询，增加，删除，更改

        /// <summary>
        /// 查询全站仪.
        /// </summary>
        List<TotalStationRecord> ListTotalStationRecords();

        /// <summary>
        /// 查询一个全站仪.
        /// </summary>
        TotalStationRecord GetTotalStation(string serialNumber);

        /// <summary>
        /// 增加一个全站仪.
        /// </summary>
        bool AddTotalStationRecord(TotalStationRecord totalStationRecord);

        /// <summary>
        /// 删除一个全站仪.
        /// </summary>
        bool DeleteTotalStationRecord(string serialNumber);

        #endregion

        #region

        /// <summary>
        /// 查询已知点信息.
        /// </summary>
        List<StationRecord> ListStationRecords(NamePoco job);

        /// <summary>
        /// 增加已知点.
        /// </summary>
        bool AddStationRecord(StationRecord stationRecord, NamePoco job);

        /// <summary>
        /// 根据已知点信息获取一个已知点.
        /// </summary>
        StationRecord GetStationRecord(StationRecord stationRecord, NamePoco job);

        /// <summary>
        /// 根据已知点名字获取一个已知点.
        /// </summary>
        StationRecord GetStationRecord(string name, NamePoco job);

        /// <summary>
        /// 删除已知点.
        /// </summary>
        bool DeleteStationRecords(NamePoco job);

        #endregion

        #region 点目标 新建，查询，删除

        /// <summary>
        /// 查询点目标信息.
        /// </summary>
        List<TargetRecord> ListTargetRecords(NamePoco job);

        /// <summary>
        /// 增加点目标.
        /// </summary>
        bool AddTargetRecord(TargetRecord targetRecord, NamePoco job);

        /// <summary>
        /// 根据点目标信息获取一个点目标.
        /// </summary>
        TargetRecord GetTargetRecord(TargetRecord targetRecord, NamePoco job);

        /// <summary>
        /// 根据点目标名字获取一个点目标.
        /// </summary>
        TargetRecord GetTargetRecord(string name, NamePoco job);

        /// <summary>
        /// 清空目标点.
        /// </summary>
        bool DeleteTargetRecords(NamePoco job);
        #endregion
    }
}
