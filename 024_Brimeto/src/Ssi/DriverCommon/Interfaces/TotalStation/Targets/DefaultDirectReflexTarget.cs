/*
 * Direct reflex target with two independent flags that can be set freely: whether the laser is
 * supported and whether the laser pointer is used. Every constructor chains to the one taking a
 * target type, which lets subclasses pass their own type.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultDirectReflexTarget : DefaultTargetBase, IDirectReflexTarget
    {
        /// <summary>
        /// False until set; no constructor assigns it.
        /// </summary>
        private bool _useLaserPointer;
        private bool _isLaserSupported;

        public DefaultDirectReflexTarget() : this(TargetType.DirectReflex)
        {
        }

        /// <summary>
        /// Used by subclasses; laser support defaults to true.
        /// </summary>
        internal DefaultDirectReflexTarget(TargetType type) : this(type, true)
        {
        }

        public DefaultDirectReflexTarget(bool isLaserSupported) : this(TargetType.DirectReflex, isLaserSupported)
        {
        }

        internal DefaultDirectReflexTarget(TargetType type, bool isLaserSupported) : base(type)
        {
            IsLaserSupported = isLaserSupported;
        }

        #region IDirectReflexTarget Members

        public bool UseLaserPointer
        {
            get
            {
                return _useLaserPointer;
            }
            set
            {
                _useLaserPointer = value;
            }
        }

        public bool IsLaserSupported
        {
            get
            {
                return _isLaserSupported;
            }
            set
            {
                _isLaserSupported = value;
            }
        }

        #endregion
    }
}
