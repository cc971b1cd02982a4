/*
 * Position filter that adds a configurable height offset, DeltaH, to each reading and records the
 * applied offset on that reading.
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsl
{
    [Code(Developers.Peter, "2015-04-14, initialized, these kinds of filters are supposed to be used in application level, it'll be much more flexible.")]
    public class PositionHeightFilter : PositionFilter
    {
        /// <summary>
        /// Guards deltaH so that the setter and Process work with one consistent value.
        /// </summary>
        private readonly object _syncDH = new object();

        private double deltaH;
        public double DeltaH
        {
            get { lock (_syncDH) { return deltaH; } }
            set { lock (_syncDH) { deltaH = value; } }
        }

        public PositionHeightFilter()
            : base()
        {
            Priority = Defaults.PositionHeightFilterPriority;
            deltaH = 0.0;
        }

        public override bool Predicate(IGnssPositionReading obj)
        {
            return obj != null && !double.IsNaN(deltaH);
        }

        /// <summary>
        /// A Height of 100.0 with DeltaH 0.5 becomes 100.5, with HeightCorrection 0.5. The default
        /// of 0.0 leaves Height unchanged but still sets HeightCorrection.
        /// </summary>
        public override IGnssPositionReading Process(IGnssPositionReading obj)
        {
            lock (_syncDH)
            {
                obj.Height += deltaH;
                obj.HeightCorrection = deltaH;
            }
            return obj;
        }
    }
}
