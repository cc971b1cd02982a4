/*
 * Reads and writes the instrument's startup mode by storing it as the active radio link on the
 * sensor's connection. Both public calls check the connection first and bracket the work with
 * CommandBegin and CommandEnd. They wrap any failure in a SensorException passed to the sensor's
 * LogAndThrowException. Two private GetStartupMode overloads translate between StartupMode and
 * LinkTypes in each direction.
 */
using System;
using System.Collections.Generic;
using Brimeto.Core.Supervisor;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.StartupConfiguration;
using Brimeto.Ssi.Interfaces.StartupConfiguration;

namespace CameraDriver
{
    /// <summary>
    /// Subclass - StartupConfiguration
    /// 
    /// This class contains the public methods to access the startup configuration of the instrument.
    /// </summary>
    internal class StartupConfigurationAdapter : SsiStartupConfigurationBase
    {
        #region Members
        /// <summary>
        /// Gives access to the connection check, the command bracketing and the connection whose
        /// active radio holds the mode.
        /// </summary>
        private readonly CameraSensor _sensor;
        #endregion

        #region Constructors

        /// <summary>
        /// SubClass Constructor
        /// </summary>
        /// <param name="sensor">CameraSensor: provides the connection to the instrument</param>
        public StartupConfigurationAdapter(CameraSensor sensor)
        {
            _sensor = sensor;
        }

        #endregion

        #region Overridden Methods
        public override IEnumerable<StartupMode> ListSupportedStartupModes()
        {
            // Only these two modes map to a link type in the private converter; any other value
            // makes SetStartupMode fail.
            yield return StartupMode.StartupModeNone;
            yield return StartupMode.StartupModeBluetooth;
        }


        public override StartupMode GetStartupMode()
        {
            _sensor.CheckConnected();
            _sensor.CommandBegin();
            try
            {
                // The active radio's link type is translated, so IPC_INTERFACE_TYPE_LASERRA reads
                // as StartupModeBluetooth and any other link, such as IPC_INTERFACE_TYPE_ETHERNET,
                // reads as StartupModeNone.
                return GetStartupMode(_sensor.XnpConnection.GetActiveRadio());
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new SensorException("Failed to get startup mode.", ex), "", "");
            }
            finally
            {
                _sensor.CommandEnd();
            }
            // Reached only if LogAndThrowException returns instead of throwing; the method then
            // reports StartupModeNone.
            return StartupMode.StartupModeNone;
        }

        public override void SetStartupMode(StartupMode startupMode)
        { 	      
            _sensor.CheckConnected();	
            _sensor.CommandBegin();
            try
            {
                // Conversion happens inside the try, so an unsupported mode's
                // ArgumentOutOfRangeException is also wrapped in the SensorException.
                _sensor.XnpConnection.SetActiveRadio(GetStartupMode(startupMode));
            }
            catch (Exception ex)
            {							
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new SensorException("Failed to set startup mode.", ex), "", "");
            }
            finally
            {
                _sensor.CommandEnd();
            }
        }

        #endregion

        #region Private Methods

        private static StartupMode GetStartupMode(LinkTypes startupMode)
        {
            // Only one link type is recognised; every other value falls through to
            // StartupModeNone.
            switch (startupMode)
            {
                case LinkTypes.IPC_INTERFACE_TYPE_LASERRA:
                    return StartupMode.StartupModeBluetooth;
            }
            return StartupMode.StartupModeNone;
        }

        private static LinkTypes GetStartupMode(StartupMode startupMode)
        {
            // Round trip: StartupModeNone is written as IPC_INTERFACE_TYPE_ETHERNET and reads back
            // as None, while StartupModeBluetooth is written as IPC_INTERFACE_TYPE_LASERRA and
            // reads back as Bluetooth.
            switch (startupMode)
                {
                    case StartupMode.StartupModeBluetooth:
                        return LinkTypes.IPC_INTERFACE_TYPE_LASERRA;
                    case StartupMode.StartupModeNone:
                        return LinkTypes.IPC_INTERFACE_TYPE_ETHERNET;
                    default:
                        throw new ArgumentOutOfRangeException("startup mode.");
                }
        }
        #endregion
    }
}
