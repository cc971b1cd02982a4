/*
 * Exposes one laser status light of a camera sensor to the status-light framework. Queries report
 * the laser with the fixed value 100 and the states Off, On and Blinking, and reads return the
 * state cached in m_lightState. Writes bracket the instrument calls between CommandBegin and
 * CommandEnd and update the cache after each call.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.StatusLight;
using Brimeto.Ssi.Interfaces.StatusLight;
using Brimeto.Ssi;

namespace CameraDriver
{
    class StatusLightDriver : SsiStatusLightBase
    {
        private readonly CameraSensor m_sensor;
        /// <summary>
        /// Starts Off and changes only in SetStatusLightConfiguration, so reads never query the
        /// hardware.
        /// </summary>
        private StatusLightState m_lightState = StatusLightState.Off;

        public StatusLightDriver(CameraSensor sensor)
        {
            m_sensor = sensor;
        }

        public override IEnumerable<StatusLightType> ListSupportedStatusLightTypes()
        {
            yield return StatusLightType.Laser;
        }

        public override IStatusLightConfiguration CreateStatusLightConfiguration(StatusLightType type)
        {
            if (false == IsSupported(type))
            {
                throw new NotSupportedException($"Status light type {type} is not Supported");
            }
            // New configurations default to On, unlike the cached initial Off.
            return new StatusLightConfiguration(type, 100, StatusLightState.On, GenerateSupportedStates());
        }

        private static IEnumerable<StatusLightState> GenerateSupportedStates()
        {
            yield return StatusLightState.Off;
            yield return StatusLightState.On;
            yield return StatusLightState.Blinking;
        }

        public override IEnumerable<IStatusLightConfiguration> GetStatusLightConfiguration()
        {
            yield return new StatusLightConfiguration(StatusLightType.Laser, 100, m_lightState, GenerateSupportedStates());
        }

        public override void SetStatusLightConfiguration(IEnumerable<IStatusLightConfiguration> statusLightConfiguration)
        {
            m_sensor.CheckConnected();
            m_sensor.CommandBegin("SetStatusLightConfiguration");
            try
            {
                StatusLightType lightType;
                // Entries apply in order, and an empty sequence sends nothing. A non-laser entry
                // or a failing call stops the loop, but earlier entries stay applied and cached.
                foreach (var config in statusLightConfiguration)
                {
                    lightType = config.LightType;
                    if (lightType != StatusLightType.Laser)
                    {
                        throw new NotSupportedException($"Status light type {config.LightType} is not Supported");
                    }
                    m_sensor.Instrument.SetLaserPointer(config.LightState);
                    // Set only after SetLaserPointer returns, so the cache never holds a state
                    // whose call threw.
                    m_lightState = config.LightState;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the NotSupportedException above, is wrapped as the
                // inner exception of a SensorException.
                m_sensor.LogAndThrowException(ILogger.GetMethodName(),
                    new SensorException("Failed to set status light configuration.", ex),
                    "", "");
            }
            finally
            {
                // Runs on success and failure, closing the command opened by CommandBegin.
                m_sensor.CommandEnd();
            }
        }
    }
}
