namespace App.SensorCalibration
{
    using System;
    using System.Collections.Generic;
    using Brimeto.Ssi.Driver.MockBase;
    using Brimeto.Ssi.Driver.MockTotalStation;
    using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets;
    using Brimeto.Ssi.Interfaces.TotalStation.Targets;

    /// <summary>
    /// Total station target configuration
    /// </summary>
    internal class MockTargetProvider : SsiTargetsBase
    {
        /// <summary>
        /// Global acuro sensor to be used for all setter and getter calls.
        /// </summary>
        private readonly MockSensor _sensor;

        /// <summary>
        /// Current target.
        /// </summary>
        private ITarget _target;

        /// <summary>
        /// The timer tick count indicating the total tick counts done by the tachy in advanced target tracking mode. 
        /// </summary>
        private int _timerTickCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="MockTargetProvider"/> class.
        /// </summary>
        /// <param name="sensor">Senor instance required that need to pass from the instance which requests for an target instance.</param>
        public MockTargetProvider(MockSensor sensor)
        {
            // Starts with a reflector so GetTarget never returns null before SetTarget is called.
            _target = new DefaultPrismTarget();
            this._sensor = sensor;
            // The handler keeps this provider alive for as long as the simulator raises
            // TimerTicks, since it is never removed here.
            this._sensor.Simulator.TimerTicks += this.OnTimerTick;
        }

        /// <summary>
        /// Gets a list of target types supported by the underlying Sensor object.
        /// The order in which the types are listed satisfies the following criteria:
        /// If a sensor supports multiple target types the types are listed with increasing complexity of the target object.
        /// </summary>
        /// <returns>The list of supported target types.</returns>
        public override IEnumerable<TargetType> ListSupportedTargetTypes()
        {
            // Listed in increasing target complexity, as the summary requires; keep that order
            // when adding types.
            yield return TargetType.DirectReflex;
            yield return TargetType.Prism;
            yield return TargetType.PrismAdvanced;
        }

        /// <summary>
        /// To get the target instance.
        /// </summary>
        /// <returns>The target instance</returns>
        public override ITarget GetTarget()
        {
            return this._target;
        }

        /// <summary>
        /// To set the target instance
        /// </summary>
        /// <param name="target">target instance</param>
        public override void SetTarget(ITarget target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (!this.IsSupported(target))
            {
                throw new ArgumentException("Target not supported", "target");
            }

            // An advanced target always enters Searching when set; in Multi working mode the timer
            // then returns it to Normal after three ticks.
            if (target is DefaultPrismAdvancedTarget)
            {
                (target as DefaultPrismAdvancedTarget).SetState(TargetState.Searching);
            }

            // Sensor errors are raised before the 1000 ms simulated delay and before the target is
            // stored, so a failing sensor leaves the current target unchanged.
            _sensor.ThrowSensorErrors();
            MockSimulatorBase.WaitTimeOut(1000);

            // Call overridden method to set target on sensor 
            this.OnTargetChanged(target);
        }

        /// <summary>
        /// To create the supported Target Type
        /// </summary>
        /// <param name="targetType">Target type. Defines the target which should be created.</param>
        /// <returns>An instance of a target object</returns>
        public override ITarget CreateTarget(TargetType targetType)
        {
            if (!this.IsSupported(targetType))
            {
                throw new ArgumentException("Given target type is not supported");
            }

            if (!this.IsSupported(targetType))
            {
                throw new ArgumentException("Target type is not supported.", "targetType");
            }

            switch (targetType)
            {
                case TargetType.DirectReflex:
                    return new DefaultDirectReflexTarget();
                case TargetType.Prism:
                    return new DefaultPrismTarget();
                case TargetType.PrismAdvanced:
                    // Created in Single mode, so the timer reset only applies after the mode is
                    // changed to Multi.
                    return new DefaultPrismAdvancedTarget(
                        new[] { WorkingMode.Single, WorkingMode.Dual, WorkingMode.Multi },
                        WorkingMode.Single);
                default:
                    // Only reached by a type added to the supported list without a matching case
                    // here.
                    throw new ArgumentException("Unhandled target type found.", "Target type");
            }
        }

        /// <summary>
        /// To pass the parametres while setting the target.
        /// </summary>
        /// <param name="newTarget">The new target.</param>
        protected override void OnTargetChanged(ITarget newTarget)
        {
            // Restarting the count here means each newly set target gets its own three searching
            // ticks.
            this._timerTickCount = 0;
            this._target = newTarget;           
            base.OnTargetChanged(newTarget);
        }

        /// <summary>
        /// To reset the target.
        /// </summary>
        /// <param name="target">Target</param>
        public void ResetAdvancedTarget(object target)
        {
            var advTarget = (DefaultPrismAdvancedTarget)target;
            // OnTargetChanged runs before the state change so the tick count is already 0 when the
            // target leaves Searching; the cast throws InvalidCastException for any other target
            // type.
            this.OnTargetChanged(advTarget);
            advTarget.SetState(TargetState.Normal);
        }

        /// <summary>
        /// Simulates the timer tick for Advanced Targets
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Information about the event.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            var advTarget = this._target as IPrismAdvancedTarget;
            // Only advanced targets in Multi mode are simulated; every other target ignores ticks.
            if (advTarget == null || advTarget.WorkingMode != WorkingMode.Multi)
            {
                return;
            }

            // Ticks while the state is not Searching are not counted, so the count holds until the
            // next search.
            if (advTarget.State == TargetState.Searching)
            {
                this._timerTickCount++;

                // Fires once per searching episode: the counter only climbs while searching in
                // Multi mode, and ResetAdvancedTarget sets it back to 0 and the state to Normal,
                // so the third searching tick ends the search.
                if (this._timerTickCount == 3)
                {
                    this.ResetAdvancedTarget(this._target);
                }
            }
        }

        /// <summary>
        /// Check wheather target supported or not.
        /// </summary>
        /// <param name="target">target object</param>
        /// <returns>True if target is supported.</returns>
        private bool IsSupported(ITarget target)
        {
            // Exact type match: subclasses of these targets are rejected even though they would
            // pass an "is" check.
            if (target.GetType() == typeof(DefaultDirectReflexTarget))
            {
                return true;
            }

            if (target.GetType() == typeof(DefaultPrismTarget))
            {
                return true;
            }

            if (target.GetType() == typeof(DefaultPrismAdvancedTarget))
            {
                return true;
            }

            return false;
        }
    }
}
