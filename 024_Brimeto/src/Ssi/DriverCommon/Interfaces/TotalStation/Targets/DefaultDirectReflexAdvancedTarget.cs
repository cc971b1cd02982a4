/*
 * Advanced direct reflex target holding a search range that must stay within fixed limits, with
 * min kept no greater than max. The constructor sets the limits first and the range after them,
 * because both range setters validate against the limits.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultDirectReflexAdvancedTarget : DefaultDirectReflexTarget, IDirectReflexAdvancedTarget
    {
        private double _drSearchRangeMin;
        private double _drSearchRangeMax;
        private bool _useWeakSignal;

        public DefaultDirectReflexAdvancedTarget(double searchRangeMinLimit, double searchRangeMaxLimit, double initialSearchRangeMin, double initialSearchRangeMax)
            : base(TargetType.DirectReflexAdvanced)
        {
            DRSearchRangeMinLimit = searchRangeMinLimit;
            DRSearchRangeMaxLimit = searchRangeMaxLimit;
            DRSearchRangeMin = initialSearchRangeMin;
            DRSearchRangeMax = initialSearchRangeMax;
        }

        #region IDirectReflexAdvancedTarget Members

        public bool UseWeakSignal
        {
            get
            {
                return _useWeakSignal;
            }
            set
            {
                _useWeakSignal = value;
            }
        }

        public double DRSearchRangeMinLimit { get; private set; }

        public double DRSearchRangeMaxLimit { get; private set; }

		public double DRSearchRangeMin
    	{
        	get
        	{
            	return _drSearchRangeMin;
        	}
        	set
        	{
				// Both limit checks run before anything is changed, so an out-of-range value
				// throws and leaves min and max as they were.
				if(value < DRSearchRangeMinLimit)
				{
					throw new System.ArgumentOutOfRangeException("value", "Value must not be smaller than DR search range min limit.");
				}
				
				if(value > DRSearchRangeMaxLimit)
				{
					throw new System.ArgumentOutOfRangeException("value", "Value must not be bigger than DR search range max limit.");
				}

				// Raising min past max pulls max up with it, keeping min ≤ max. Example: with
				// limits 0..100 and range 10..20, setting min to 30 first makes max 30, then min
				// 30.
				if (value > DRSearchRangeMax)
        		{
        			DRSearchRangeMax = value;
        		}
            	_drSearchRangeMin = value;
        	}
    	}

		public double DRSearchRangeMax
    	{
        	get
        	{
            	return _drSearchRangeMax;
        	}
        	set
        	{
				if (value > DRSearchRangeMaxLimit)
				{
					throw new System.ArgumentOutOfRangeException("value", "Value must not be bigger than DR search range max limit.");
				}

				if(value < DRSearchRangeMinLimit)
				{
					throw new System.ArgumentOutOfRangeException("value", "Value must not be smaller than DR search range min limit.");
				}

			    // Mirror of the min setter: lowering max below min pulls min down. In the
			    // constructor, limits 0..100 with initial min 20 and max 10 end as the range
			    // 10..10.
			    if (value < DRSearchRangeMin)
			    {
			        DRSearchRangeMin = value;
			    }
			    _drSearchRangeMax = value;
        	}
    	}

        #endregion
    }
}
