/*
 * Advanced prism target with a working mode restricted to a list fixed at construction, and a
 * target state that starts as Prism and changes only through SetState. The internal constructor
 * lets subclasses supply their own target type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultPrismAdvancedTarget : DefaultPrismTarget, IPrismAdvancedTarget
    {
        private readonly IEnumerable<WorkingMode> _supportedWorkingModes;
        private WorkingMode _workingMode;
        private TargetState _state;

        public DefaultPrismAdvancedTarget(IEnumerable<WorkingMode> supportedWorkingModes, WorkingMode initialWorkingMode) :
            this(supportedWorkingModes, initialWorkingMode, TargetType.PrismAdvanced)
        {
        }

        internal DefaultPrismAdvancedTarget(IEnumerable<WorkingMode> supportedWorkingModes, WorkingMode initialWorkingMode, TargetType type) :
            base(type)
        {
            State = TargetState.Prism;
            // Must be stored before WorkingMode is assigned, because the setter checks against it;
            // an unsupported initial mode throws.
            _supportedWorkingModes = supportedWorkingModes;
            WorkingMode = initialWorkingMode;
        }

        #region IPrism Members

        public WorkingMode WorkingMode
        {
            get { return _workingMode; }
            set
            {
                if (!_supportedWorkingModes.Contains(value)) throw new ArgumentException("Value is not in list of supported working modes.", "value");
                _workingMode = value;
            }
        }

        public TargetState State
        {
            get { return _state; }
            private set { _state = value; }
        }

        /// <summary>
        /// Returns the sequence given to the constructor, so IsSupported and the WorkingMode check
        /// both see the same list.
        /// </summary>
        public IEnumerable<WorkingMode> ListSupportedWorkingModes()
        {
            return _supportedWorkingModes;
        }

        /// <summary>
        /// Virtual, so subclasses may override it; State's own setter is private.
        /// </summary>
        public virtual void SetState(TargetState state)
        {
            State = state;
        }

        public bool IsSupported(WorkingMode workingMode)
        {
            return ListSupportedWorkingModes().Contains(workingMode);
        }

        #endregion
    }
}
