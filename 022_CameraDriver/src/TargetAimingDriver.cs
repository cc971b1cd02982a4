/*
 * Exposes the instrument's lost-target follow time through the SSI target aiming interface, and it
 * is the only target aiming parameter offered. CreateParameter builds a parameter bounded by the
 * instrument's minimum and maximum scan time. GetTargetAimingParameter fills that parameter with
 * the current value, and SetTargetAimingParameter writes a supplied value back. Every read or
 * write of the time itself is wrapped in the sensor's CommandBegin and CommandEnd pair.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.TargetAiming;
using Brimeto.Ssi.Interfaces.TotalStation.TargetAiming;

namespace CameraDriver
{
    internal class TargetAimingDriver : SsiTargetAimingBase
    {
        /// <summary>
        /// Provides the instrument plus the command bracketing and logging helpers.
        /// </summary>
        private readonly CameraSensor _sensor;

        public TargetAimingDriver(CameraSensor sensor)
        {
            _sensor = sensor;
        }

        public override IEnumerable<TargetAimingParameterType> ListSupportedParameterTypes()
        {
            yield return TargetAimingParameterType.LostTargetFollowTime;
        }

        public override void SetTargetAimingParameter(ITargetAimingParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            // Only the follow time kind is accepted, so any other parameter is rejected before the
            // instrument is touched.
            if ((parameter is ITargetAimingParameterLostTargetFollowTime))
            {
                DoSetTargetAimingParameter(parameter);
            }
            else
            {
                throw new ArgumentException(@"Invalid TargetAiming.", @"parameter");
            }
        }

        public override ITargetAimingParameter GetTargetAimingParameter(TargetAimingParameterType parameter)
        {
            if (parameter != TargetAimingParameterType.LostTargetFollowTime)
            {
                throw new ArgumentException(@"Unsupported parameter type. Use ListSupportedParameterTypes to see which are supported.");
            }

            // CreateParameter queries the instrument for the allowed range, so the returned object
            // carries the current limits as well as the value read next.
            var followTime = (ITargetAimingParameterLostTargetFollowTime)CreateParameter(parameter);
            
            followTime.LostTargetFollowTime = DoGetTargetAimingParameter();

            return followTime;
        }

        public override ITargetAimingParameter CreateParameter(TargetAimingParameterType parameterType)
        {
            if (parameterType != TargetAimingParameterType.LostTargetFollowTime)
            {
                throw new ArgumentException(@"Unsupported parameter type. Use ListSupportedParameterTypes to see which are supported.");
            }

            // The limits are read on every call, so each new parameter reflects the connected
            // instrument's range.
            var minValue = _sensor.Instrument.GetTargetLostScanTimeMin();
            var maxValue = _sensor.Instrument.GetTargetLostScanTimeMax();

            return new TargetAimingParameterLostTargetFollowTime(minValue, maxValue);
        }

        private void DoSetTargetAimingParameter(ITargetAimingParameter targetAimingParameter)
        {
            // This stays 0.0 only for a parameter that is not a follow time, and the public setter
            // filters those out first.
            var value = 0.0;
            if ((targetAimingParameter.Type == TargetAimingParameterType.LostTargetFollowTime) &&
                targetAimingParameter is ITargetAimingParameterLostTargetFollowTime followTime)
            {
                value = followTime.LostTargetFollowTime;
            }

            _sensor.CommandBegin("SetTargetLostScanTime");
            try
            {
                _sensor.Instrument.SetTargetLostScanTime(value);
            }
            catch (Exception ex)
            {
                // Instrument failures are passed to the sensor's logging helper under this
                // method's name.
                _sensor.LogAndThrowException(ILogger.GetMethodName("DoSetTargetAiming"), ex, "", "");
            }
            finally
            {
                // Because this is in the finally block, the command ends even when the write or
                // the logging throws, keeping CommandBegin and CommandEnd paired.
                _sensor.CommandEnd();
            }
        }

        private double DoGetTargetAimingParameter()
        {
            _sensor.CommandBegin("GetTargetLostScanTime");
            try
            {
                return _sensor.Instrument.GetTargetLostScanTime();
            }
            finally
            {
                // Reads keep the same pairing: CommandEnd runs after the value is returned or the
                // read throws, and read errors propagate without the logging helper.
                _sensor.CommandEnd();
            }
        }
    }
}
