using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ems.Bsl.Sensors
{
    /// <summary>
    /// The sensor's connect and disconnect, which the connect paths and the status handler call,
    /// and the task forms of the streaming and tracking calls.
    /// </summary>
    partial class XamarinOpticalProviderAndController
    {
        /// <summary>
        /// Connects the sensor over the link whose communicator is ready. On success the
        /// properties and capabilities are read and the power and target events attached before
        /// the status becomes Ready and the task completes; a failure completes it with
        /// OTHER_FAILURE and reports ConnectFailed.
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
                    InstrumentCapabilities = GetInstrumentCapability();
                    InitAfterConnected();
                    ChangeInstrumentStatus(InstrumentStatus.Ready);
                    connSensorTask.TrySetResult(ReturnCode.Success);
                }
                catch (Exception e)
                {
                    Log.Logger<XamarinOpticalProviderAndController>(this).Error("Connect failed: " + e.Message);
                    ChangeInstrumentStatus(InstrumentStatus.ConnectFailed);
                    connSensorTask.TrySetResult(ReturnCode.OTHER_FAILURE);
                }
            });
        }

        /// <summary>
        /// Detaches the sensor events and disconnects in the given mode, or plainly when the
        /// sensor does not list that mode. One disconnect runs at a time.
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
                        ChangeInstrumentStatus(InstrumentStatus.Disconnected);
                        return ReturnCode.Success;
                    }
                    catch (Exception e)
                    {
                        Log.Logger<XamarinOpticalProviderAndController>(this).Error("Disconnect failed: " + e.Message);
                        return ReturnCode.OTHER_FAILURE;
                    }
                }
            });
        }

        /// <summary>
        /// Cancels a connect in progress; in any other state there is nothing to cancel.
        /// </summary>
        public Task<ReturnCode> CancelConnect()
        {
            return Task.Run(() =>
            {
                lock (lockCancelConnect)
                {
                    if (InstrumentStatus != InstrumentStatus.Connecting)
                        return ReturnCode.Success;
                    try
                    {
                        sensor.CancelConnect();
                        ChangeInstrumentStatus(InstrumentStatus.Disconnected);
                        return ReturnCode.Success;
                    }
                    catch (Exception e)
                    {
                        Log.Logger<XamarinOpticalProviderAndController>(this).Error("CancelConnect failed: " + e.Message);
                        return ReturnCode.OTHER_FAILURE;
                    }
                }
            });
        }

        public Task<ReturnCode> StartStreamingIdleAngleAsync() => Task.Run(() => StartStreamingIdleAngle());

        public Task<ReturnCode> StopStreamingIdleAngleAsync() => Task.Run(() => StopStreamingIdleAngle());

        public Task<ReturnCode> StartStreamingTiltAsync() => Task.Run(() => StartStreamingTilt());

        public Task<ReturnCode> StopStreamingTiltAsync() => Task.Run(() => StopStreamingTilt());

        /// <summary>
        /// The tracking calls report no result of their own; not ready is OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> StartTrackingAsync(object mode = null)
        {
            return Task.Run(() =>
            {
                if (!IsReady)
                    return ReturnCode.OTHER_FAILURE;
                StartTracking(mode);
                return ReturnCode.Success;
            });
        }

        public Task<ReturnCode> StopTrackingAsync()
        {
            return Task.Run(() =>
            {
                if (!IsReady)
                    return ReturnCode.OTHER_FAILURE;
                StopTracking();
                return ReturnCode.Success;
            });
        }
    }
}
