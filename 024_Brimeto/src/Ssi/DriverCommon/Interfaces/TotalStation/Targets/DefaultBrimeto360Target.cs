/*
 * Models a 360 ID target that holds a check-ID mode on top of the target ID handled by
 * DefaultPrismIdTarget. The constructor stores the allowed modes and then assigns the initial mode
 * through the validating setter, so an initial mode outside the list makes construction throw
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultBrimeto360Target : DefaultPrismIdTarget, IBrimeto360Target
    {
        /// <summary>
        /// The array is kept as passed, not copied, and ListSupportedCheckIdModes returns this same
        /// array, so changing its elements changes which modes the setter accepts.
        /// </summary>
        private readonly Brimeto360CheckIdMode[] _supportedCheckIdModes;
        public DefaultBrimeto360Target(IEnumerable<WorkingMode> supportedWorkingModes,
                                       WorkingMode initialWorkingMode,
                                       IEnumerable<int> supportedTargetIds,
                                       int initialTargetId,
                                       Brimeto360CheckIdMode[] supportedCheckIdModes,
                                       Brimeto360CheckIdMode initialCheckIdMode)
            :base(supportedWorkingModes,
                  initialWorkingMode,
                  supportedTargetIds,
                  initialTargetId,
                  TargetType.Brimeto360)
        {
            _supportedCheckIdModes = supportedCheckIdModes;
            // Must follow the field assignment above because the setter searches
            // _supportedCheckIdModes; a null array there makes Contains throw
            // ArgumentNullException.
            CheckIdMode = initialCheckIdMode;
        }

        private Brimeto360CheckIdMode _checkIdMode;
        public Brimeto360CheckIdMode CheckIdMode
        {
            get { return _checkIdMode; }
            set
            {
                if (!_supportedCheckIdModes.Contains(value))
                {
                    throw new ArgumentException("Value is not in list of supported check target ID modes.", "value");
                }
                _checkIdMode = value;
            }
        }

        public IEnumerable<Brimeto360CheckIdMode> ListSupportedCheckIdModes()
        {
            return _supportedCheckIdModes;
        }
    }
}
