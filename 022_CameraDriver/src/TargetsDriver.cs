/*
 * Tracks the selected measurement target and its lock state. SetTarget validates a target and
 * selects it on the instrument inside a CommandBegin/CommandEnd bracket. It then stores the target
 * and raises OnTargetChanged. CreateTarget builds default targets for the supported types. The
 * lock flag lives in _tsState and is set through SetTargetLocked. It is copied into an advanced
 * prism target when SetTarget activates one or when the flag changes. SetCurrentTarget replaces
 * the stored target without touching the instrument or raising an event.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace CameraDriver
{
    internal partial class TargetsDriver : SsiTargetsBase
    {
        private readonly CameraSensor _sensor;

        /// <summary>
        /// This is null until a target is set, and GetTarget returns it as is.
        /// </summary>
        private ITarget _activeTarget;
        /// <summary>
        /// Starts unlocked and is kept across target changes, so a newly set advanced prism picks
        /// up the current state.
        /// </summary>
        private TargetState _tsState;

        public TargetsDriver(CameraSensor sensor)
        {
            _sensor = sensor;
            _tsState = TargetState.Unlocked;
        }

        #region ISsiTargets implementation

        public override IEnumerable<TargetType> ListSupportedTargetTypes()
        {
            yield return TargetType.DirectReflex;

            yield return TargetType.Prism;

            yield return TargetType.PrismAdvanced;

            // The iterator runs lazily, so this instrument query happens each time the list is
            // enumerated, not at construction.
            if (_sensor.Instrument.LaserPointerSupported())
                yield return TargetType.LaserPointerAdvanced;
        }

        public override ITarget GetTarget()
        {
            return _activeTarget;
        }

        public override void SetTarget(ITarget target)
        {
            if (target == null)
                throw new ArgumentNullException("target");

            if (!ValidateTarget(target))
                throw new ArgumentException(@"Target not supported.", @"target");

            _sensor.CommandBegin("SetTarget");
            try
            {
                _sensor.Instrument.SelectTarget(target);
                // This is assigned only after SelectTarget succeeds, so a failed selection leaves
                // the previous target in place.
                _activeTarget = target;

                if (_activeTarget is DefaultPrismAdvancedTarget advancedTarget)
                {
                    advancedTarget.SetState(_tsState);
                }

                this.OnTargetChanged(target);
            }
            catch (Exception ex)
            {
                // A wrapped exception is unwrapped to its inner exception before logging.
                _sensor.LogAndThrowException(ILogger.GetMethodName("SetTarget"), ex.InnerException ?? ex, "", "");
            }
            finally
            {
                _sensor.CommandEnd();
            }
        }

        public override ITarget CreateTarget(TargetType targetType)
        {
            if (!IsTargetTypeSupported(targetType))
            {
                throw new ArgumentException(@"Given target type is not supported.", @"targetType");
            }

            if (targetType.Equals(TargetType.DirectReflex))
            {
                // The reflex target is told whether the instrument has a laser pointer.
                return new DefaultDirectReflexTarget(_sensor.Instrument.LaserPointerSupported());
            }
            if (targetType.Equals(TargetType.Prism))
            {
                return new DefaultPrismTarget();
            }
            if (targetType.Equals(TargetType.PrismAdvanced))
            {
                // Both working modes are offered, with AtrOnly as the default.
                return new DefaultPrismAdvancedTarget(new[] { WorkingMode.AtrOnly, WorkingMode.AtrAdvancedPlus }, WorkingMode.AtrOnly);
            }

            if (targetType.Equals(TargetType.LaserPointerAdvanced))
            {
                return new DefaultLaserPointerAdvancedTarget(LaserPointerAdvancedPowerMode.High, LaserPointerAdvancedFlashingMode.Flash);
            }

            // Reached only for a type that passes the support check but has no branch above.
            throw new ArgumentException(@"Given target type is not supported.", @"targetType");
        }

        #endregion //ISsiTargets implementation

        private bool IsTargetTypeSupported(TargetType targetType)
        {
            if (IsSupported(targetType) == false)
            {
                return false;
            }

            return true;
        }

        #region IExtBehavior members

        internal void SetTargetLocked(bool locked)
        {
            var state = locked ? TargetState.Locked : TargetState.Unlocked;
            // Repeated calls with the same flag do nothing, so no duplicate change events are
            // raised.
            if (state != _tsState)
            {
                _tsState = state;

                SetAdvancedTargetState(_tsState);
            }
        }

        internal void SetCurrentTarget(ITarget target)
        {
            // Used without any instrument command or OnTargetChanged event.
            _activeTarget = target;
        }

        private void SetAdvancedTargetState(TargetState state)
        {
            // The cast below requires the advanced prism target to be a
            // DefaultPrismAdvancedTarget, the kind CreateTarget produces. Any other target leaves
            // its state untouched and raises no event.
            if (_activeTarget is IPrismAdvancedTarget activePrismTarget)
            {
                ((DefaultPrismAdvancedTarget)activePrismTarget).SetState(state);

                OnTargetChanged(_activeTarget);
            }
        }

        #endregion

    }
}
