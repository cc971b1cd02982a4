using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ems.Base
{
    public partial class SpatialReadOnlyCollection<TElement>
    {
        /// <summary>
        /// Wraps the given list; any other sequence is copied first.
        /// </summary>
        public SpatialReadOnlyCollection(IEnumerable<TElement> items)
            : base(items as IList<TElement> ?? items.ToList())
        {
        }
    }
}
