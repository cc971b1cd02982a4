/*
 * Base position filter. The default Predicate accepts every reading and the default Process
 * returns the reading unchanged, so a subclass overrides only what it needs. Filters sort by
 * ascending Priority through CompareTo.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public abstract class PositionFilter : IFilter<IGnssPositionReading>
    {
        public IPositionManager Manager { get; set; }
        public int Priority { get;protected set;}
        public virtual bool Predicate(IGnssPositionReading obj)
        {
            return true;
        }

        public virtual IGnssPositionReading Process(IGnssPositionReading obj)
        {
            return obj;
        }


        /// <summary>
        /// A lower Priority gives a negative result, so it sorts first, e.g. 1 against 5. A null
        /// other throws because other.Priority is read directly.
        /// </summary>
        public int CompareTo(IFilter<IGnssPositionReading> other)
        {
            return Priority.CompareTo(other.Priority);
        }
    }
}
