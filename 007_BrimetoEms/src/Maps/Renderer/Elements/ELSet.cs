/*
 * Groups several elements into one set element. Its extent is the union of the members' extents,
 * every member must share the set's coordinate mode, and setting IsSelected on the set applies the
 * value to each member.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Renderer.Elements
{
    [Code(Developers.Melsatix)]
    internal class ELSet : Element
    {
        public IEnumerable<Element> Elements { get; private set; }
        private EnvelopeD extent;

        /// <summary>
        /// The sequence is enumerated here to build the extent, and the same reference is kept, so
        /// it is enumerated again whenever selection changes.
        /// </summary>
        public ELSet(IEnumerable<Element> elements, bool isGeoCoords = true)
        {
            Requires.NotNull(elements, "elements");
            this.Elements = elements;
            var envelope = new EnvelopeD();
            foreach (var element in this.Elements)
            {
                envelope.ExpandToInclude(element.Extent);
                // A member whose coordinate mode differs from isGeoCoords is rejected during
                // construction.
                Requires.Argument(element.IsGeoCoords == isGeoCoords, "isGeoCoords", "isGeoCoords should same for all elements");
            }
            this.Type = ElementType.Set;
            this.IsGeoCoords = isGeoCoords;
            this.extent = envelope;
        }

        public override EnvelopeD Extent
        {
            get { return this.extent; }
        }

        public override bool IsVisibleFor(EnvelopeD ext)
        {
            return ext.Overlaps(this.extent);
        }

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
                // The set's own flag is updated first, then each member receives the same value.
                Elements.ForEach(x => x.IsSelected = value);
            }
        }
    }
}
