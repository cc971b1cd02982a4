using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;

namespace Brimeto.Ems.Bsl.Sensors
{
    /// <summary>
    /// The receiver's connect and disconnect, which the connect paths and the status handler
    /// call, and the start of position reporting.
    /// </summary>
    partial class XamarinGnssProviderAndController
    {
        /// <summary>
        /// Connects the receiver over the link whose communicator is ready. On success the
        /// properties and capabilities are read and the receiver events attached before the status
        /// becomes P2PReady and the task completes; a failure completes it with
        /// ConnectionToDeviceFail and reports ConnectFailed.
        /// </summary>
        private void ConnectSensorHandler(TaskCompletionSource<ReturnCode> connSensorTask, List<IConnectionParameter> parameters, ConnectionType connectionType)
        {
            ChangeInstrumentStatus(InstrumentStatus.Connecting);
            Task.Run(() =>
            {
                try
                {
                    sensor.Connect(new ConnectionSettings(connectionType, parameters));
                    InstrumentProperties = GetInstrumentProperty();
                    GnssInstrumentCapabilities = GetGnssInstrumentCapability();
                    InstrumentCapabilities = GetInstrumentCapability();
                    InitAfterConnected();
                    ChangeInstrumentStatus(InstrumentStatus.P2PReady);
                    connSensorTask.TrySetResult(ReturnCode.Success);
                }
                catch (Exception e)
                {
                    Log.Logger<XamarinGnssProviderAndController>(this).Error("Connect failed: " + e.Message);
                    ChangeInstrumentStatus(InstrumentStatus.ConnectFailed);
                    connSensorTask.TrySetResult(ReturnCode.ConnectionToDeviceFail);
                }
            });
        }

        /// <summary>
        /// Detaches the receiver events and disconnects in the given mode, or plainly when the
        /// receiver does not list that mode. One disconnect runs at a time.
        /// </summary>
        private Task<ReturnCode> DisconnectSensor(DisconnectMode mode)
        {
            return Task.Run(() =>
            {
                lock (lockDisconnect)
                {
                    try
                    {
                        DestroyEventBeforeDisconnected();
                        if (sensor.ListSupportedDisconnectModes().Contains(mode))
                            sensor.Disconnect(mode);
                        else
                            sensor.Disconnect();
                        positionStarted = false;
                        return ReturnCode.Success;
                    }
                    catch (Exception e)
                    {
                        Log.Logger<XamarinGnssProviderAndController>(this).Error("Disconnect failed: " + e.Message);
                        return ReturnCode.DisconnectionToDeviceFail;
                    }
                }
            });
        }

        /// <summary>
        /// Attaches the observation handler and starts the receiver's positioning; a start that is
        /// already under way is not repeated.
        /// </summary>
        private void StartPositionHandler()
        {
            if (IsPositionStarting())
            {
                return;
            }
            Task.Run(() =>
            {
                try
                {
                    var positioning = sensor.GetInterface<ISsiPositioning>();
                    positioning.NewPositioningObservations += ssiPosition_NewPositioningObservations;
                    positioning.StartPositioning(new PositioningSettings(new IPositioningParameter[0]));
                    positionStarted = true;
                }
                catch (Exception e)
                {
                    Log.Logger<XamarinGnssProviderAndController>(this).Error("StartPosition: {0}", e.Message);
                }
                finally
                {
                    positionStarting = false;
                }
            });
        }
    }
}
