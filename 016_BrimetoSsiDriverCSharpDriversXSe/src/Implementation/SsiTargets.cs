/*
 * Exposes the instrument's target setting to the driver framework and supports only the direct
 * reflex target type. That target's UseLaserPointer flag drives the instrument's laser. The
 * constructor seeds the current target from the laser's live state. SetTarget pushes a caller's
 * choice to the instrument after connection and busy checks. HandleLaserChange turns laser changes
 * reported from outside into target-change events. Both paths end in OnTargetChanged, which stores
 * the target before notifying the base class, so GetTarget returns the most recent change.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiTargets : SsiTargetsBase
    {
        private readonly XSeriesSensorImpl _sensor;
        private ITarget _currentTarget;

        /// <summary>
        /// Last laser state pushed or reported. It starts false, so a first HandleLaserChange(true)
        /// raises an event and a first HandleLaserChange(false) does not.
        /// </summary>
        private bool _lastLaserState;

        public SsiTargets(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
            // Queries the instrument's laser during construction, so the sensor's Instrument must
            // already be usable here.
            _currentTarget = new DefaultDirectReflexTarget(true)
            {
                UseLaserPointer = _sensor.Instrument.GetLaserActive()
            };
        }

        public override IEnumerable<TargetType> ListSupportedTargetTypes()
        {
            yield return TargetType.DirectReflexTarget;
        }

        public override ITarget GetTarget()
        {
            return _currentTarget;
        }

        public override void SetTarget(ITarget target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // Matching is by exact runtime type, so a subclass of DefaultDirectReflexTarget is
            // rejected.
            if (!IsTargetSupported(target))
                throw new ArgumentException("Target not supported", nameof(target));
            
            // Both checks run before the laser call and outside the try, so anything they throw
            // propagates without the logging below.
            _sensor.CheckConnection();
            _sensor.CheckSensorBusy();

            try
            {
                if (target.GetType() == typeof(DefaultDirectReflexTarget))
                {
                    // The type check guarantees the cast succeeds; the ?? false fallback only
                    // covers a null result.
                    var laserState = (target as DefaultDirectReflexTarget)?.UseLaserPointer ?? false;
                    _sensor.Instrument.SetLaserActive(laserState);
                    // Recording the state here stops a later HandleLaserChange with the same value
                    // from raising a second event.
                    _lastLaserState = laserState;
                    OnTargetChanged(target);
                }
            }
            catch (Exception e)
            {
                // Covers failures from SetLaserActive and from target-changed handlers; both are
                // logged and rethrown through the sensor.
                _sensor.LogAndThrowException(ILogger.GetMethodName(), e, "Failed to set target.");
            }
        }

        public override ITarget CreateTarget(TargetType targetType)
        {
            // IsSupported comes from the base class and is checked before any target is built.
            if (!IsSupported(targetType))
                throw new ArgumentException("Target type is not supported.", nameof(targetType));

            if (TargetType.DirectReflexTarget.Equals(targetType))
                return new DefaultDirectReflexTarget(true);

            // Reached only when a type passes IsSupported but is not DirectReflexTarget.
            throw new ArgumentException("Unhandled target type found.", nameof(targetType));
        }

        protected override void OnTargetChanged(ITarget newTarget)
        {
            // Stored before the base notification, so handlers that call GetTarget see the new
            // target.
            _currentTarget = newTarget;
            base.OnTargetChanged(newTarget);
        }

        private bool IsTargetSupported(ITarget target)
        {
            return target.GetType() == typeof(DefaultDirectReflexTarget);
        }

        public void HandleLaserChange(bool laserState)
        {
            // Only a change from the last known state raises an event: reporting true twice gives
            // one notification.
            if (_lastLaserState != laserState)
            {
                _lastLaserState = laserState;
                var target = new DefaultDirectReflexTarget(true){UseLaserPointer = laserState };
                OnTargetChanged(target);
            }
        }
    }
}
