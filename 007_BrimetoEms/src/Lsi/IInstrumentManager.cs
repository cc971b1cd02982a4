/*
 * Declares the instrument contract that the GNSS and optical managers both extend. It covers
 * starting and stopping a driver, connecting and disconnecting, and reading power, status,
 * properties, capabilities and readiness. Power and status changes are also pushed through the two
 * events.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

using System;

namespace Brimeto.Ems.Lsi
{
	[Code(Developers.Ryan)]
    public interface IInstrumentManager : IManager
    {
        /// <summary>
        /// Each event carries the same type as the matching property, PowerStatus or
        /// InstrumentStatus.
        /// </summary>
        event Action<PowerStatus> OnPowerStatusChanged;
        event Action<InstrumentStatus> OnInstrumentStatusChanged;

        #region Instrument Connection
        Task<ReturnCode> StartDriver(DriverCategory category, string appName, string appId);

        void StopDriver();

        Task<ReturnCode> Connect(InstrumentConnectionType type, string connectID);

        /// <summary>
        /// The disconnect mode is a plain string; omitting it passes "KeepRunning".
        /// </summary>
        Task<ReturnCode> Disconnect(string disconenctMode = "KeepRunning");

        Task<ReturnCode> CancelConnect();
        #endregion

        #region Instrument status and capabilities
        PowerStatus PowerStatus { get; }

        IEnumerable<Subscription> GetSubscriptions();

        InstrumentStatus InstrumentStatus { get; }

        InstrumentProperty InstrumentProperties { get; }

        InstrumentCapability InstrumentCapabilities { get; }

        bool IsReady { get; }
        #endregion
    }
}
