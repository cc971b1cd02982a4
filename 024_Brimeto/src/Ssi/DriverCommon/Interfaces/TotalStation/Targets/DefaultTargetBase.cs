/*
 * Root of the target classes. It stores the TargetType given by a subclass constructor, and
 * because the setter is private and called only there, the type cannot change after construction.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public abstract class DefaultTargetBase : ITarget
    {
        protected DefaultTargetBase(TargetType type)
        {
            TargetType = type;
        }

        private TargetType _targetType;
        public TargetType TargetType
        {
            get { return _targetType; }
            private set { _targetType = value; }
        }
    }
}
