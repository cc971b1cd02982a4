/*
 * Runs target searches on the camera sensor. It advertises two parameter kinds, builds default
 * parameters for them, accepts only prism targets in tracking mode, and turns a parameter into a
 * horizontal and vertical angle pair that it passes to the instrument. Search wraps the instrument
 * call in the sensor's CommandBegin and CommandEnd and sets SearchState to Searching. The finally
 * block sets it back to Idle whether or not the call fails. SyncSearchState matches that state to
 * a running flag reported from outside.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace CameraDriver
{
    internal class SensorSearch : SsiSearchBase
    {
        public SensorSearch(CameraSensor sensor)
        {
            _sensor = sensor;
        }

        public override IEnumerable<SearchParameterType> ListSupportedParameterTypes()
        {
            yield return SearchParameterType.RelativeAngles;
            yield return SearchParameterType.HorizontalAngle;
            yield break;
        }

        public override ISearchParameter CreateParameter(SearchParameterType parameterType)
        {
            switch (parameterType)
            {
                case SearchParameterType.RelativeAngles:
                    return new SearchParameterRelativeAngles(0.03491, 0.8727, 0.03491, 6.28318357);

                case SearchParameterType.HorizontalAngle:
                    return new SearchParameterHorizontalAngle(0.03491, 6.28318357);
            }
            throw new NotSupportedException("SearchParameterType is not supported.");
        }

        public override bool IsTargetSupported(ITarget target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // Only a null target throws. Any other target returns false, including a prism in a
            // mode other than tracking.
            return target is IPrismAdvancedTarget && ((IPrismAdvancedTarget)target).WorkingMode == WorkingMode.Tracking;
        }

        public override void Search(ISearchParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            var verticalAngle = 0.0;
            double horizontalAngle;
            // An unrecognized parameter type leaves both angles at 0.0. A HorizontalAngle search
            // uses a fixed vertical angle of 0.0001 instead of zero.
            if (parameter.Type != SearchParameterType.RelativeAngles)
            {
                if (parameter.Type != SearchParameterType.HorizontalAngle)
                {
                    horizontalAngle = verticalAngle;
                }
                else
                {
                    horizontalAngle = ((ISearchParameterHorizontalAngle)parameter).HorizontalAngle;
                    verticalAngle = 0.0001;
                }
            }
            else
            {
                ISearchParameterRelativeAngles searchParameterRelativeAngles =
                    (ISearchParameterRelativeAngles)parameter;
                horizontalAngle = searchParameterRelativeAngles.HorizontalAngle;
                verticalAngle = searchParameterRelativeAngles.VerticalAngle;
            }
            try
            {
                _sensor.CommandBegin("Search");
                SearchState = SearchState.Searching;
                _sensor.Instrument.ck(horizontalAngle, verticalAngle);
            }
            catch (Exception e)
            {
                // Failures go through the sensor's LogAndThrowException helper. The finally block
                // still ends the command and resets SearchState to Idle.
                _sensor.LogAndThrowException(ILogger.GetMethodName("Search"), e, "", new object[]
                {
                    ""
                });
            }
            finally
            {
                _sensor.CommandEnd();
                SearchState = SearchState.Idle;
            }
        }

        /// <summary>
        /// Unlike Search, this does not use CommandBegin and CommandEnd and leaves SearchState
        /// unchanged.
        /// </summary>
        public override void CancelSearch()
        {
            _sensor.CheckConnected();
            _sensor.Instrument.cl();
        }

        public void SyncSearchState(bool searchRunning)
        {
            // If a search is reported as running while this object is Idle, cl is called, as
            // CancelSearch does. If none is reported while the state is Searching, cm is called.
            if (searchRunning)
            {
                if (SearchState == SearchState.Idle)
                {
                    _sensor.Instrument.cl();
                }
                return;
            }
            if (SearchState == SearchState.Searching)
            {
                _sensor.Instrument.cm();
            }
        }

        private readonly CameraSensor _sensor;
    }
}
