/*
 * Declares the contract for choosing an instrument series, keeping a list of devices, connecting
 * to one and reporting its state. Devices are keyed by NamePoco or by a name string and read back
 * as DevicePoco; a selected device is saved and read separately from UsedDevice. Status,
 * capability and property values are read-only properties, and status changes are published
 * through two events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface IInstrumentService : IService
    {
        /// <summary>
        /// 当刷新仪器状态时触发的事件
        /// </summary>
        event Action<PowerStatus> OnPowerStatusChanged;
        /// <summary>
        /// 当刷新仪器状态时触发的事件
        /// </summary>
        event Action<InstrumentStatus> OnInstrumentStatusChanged;

        /// <summary>
        /// This public handler takes the same PowerStatus argument as the OnPowerStatusChanged
        /// event.
        /// </summary>
        void instrumentManager_OnPowerStatusChanged(PowerStatus obj);

        /// <summary>
        /// Async, with an application name and id alongside the series.
        /// </summary>
        Task<bool> SetInstrumentSeriesDriver(InstrumentSeries series, string appName, string appId);

        bool IsInstrumentInCurrentSeries(string name, bool filter);

        bool IsBluetoothRtkSeries(string name);

        InstrumentSeries GetInstrumentSerie();

        bool SetInstrumentSerie(InstrumentSeries instrumentSerie);

        /// <summary>
        /// The series argument defaults to InstrumentSeries.None.
        /// </summary>
        List<NamePoco> ListDevice(bool filter, InstrumentSeries series = InstrumentSeries.None);

        DevicePoco GetDevice(NamePoco poco);

        bool AddDevice(string name, DevicePoco poco);

        bool UpdateDevice(DevicePoco poco);

        bool DeleteDevice(NamePoco poco);

        bool SaveSelectedDevice(string name, DevicePoco poco);

        DevicePoco GetSelectedDevice();

        /// <summary>
        /// The connection type defaults to InstrumentConnectionType.Default; the result is a bool
        /// task.
        /// </summary>
        Task<bool> Connect(PositionInstrumentType instrumentType, DevicePoco devicePoco, InstrumentConnectionType connectionType = InstrumentConnectionType.Default);

        Task<bool> Disconnect(string mode);

        Task<bool> CancelConnect();

        InstrumentStatus InstrumentStatus { get; }

        PowerStatus PowerStatus { get; }

        IEnumerable<Subscription> Subscriptions { get; }

        InstrumentCapability InstrumentCapability { get; }

        InstrumentProperty InstrumentProperties { get; }

        InstrumentSeries CurrentInstrumentSerie { get; }

        DevicePoco UsedDevice { get; set; }

        /// <summary>
        /// A separate read-only value from PowerStatus above.
        /// </summary>
        PowerStatus LastPowerStatus { get; }

        PositionInstrumentType InstrumentType { get; set; }

        /// <summary>
        /// PDA是否已连接仪器，并且不再升级固件
        /// </summary>
        bool IsReady { get; }
    }
}
