/*
 * Pairs a projection type with parameter descriptors and their values. For any type other than
 * None, both lists are checked and stored as given. For None, the supplied lists are ignored and
 * replaced with empty ones.
 */
namespace Brimeto.Ems.Lsi
{
    using System.Collections.Generic;
    using Cross;

    [Code(Developers.Peter)]
    public class Projection
    {
        /// <summary>
        /// Passing nulls is accepted here because the None branch discards them.
        /// </summary>
        internal static readonly Projection None = new Projection(ProjectionTypes.None, null, null);

        public Projection([Be] ProjectionTypes type, IReadOnlyList<ProjParamDesc> paramDescs, IReadOnlyList<object> paramValues)
        {
            if (type != ProjectionTypes.None)
            {
                Requires.NotNullEmptyOrNullElements(paramDescs, "paramDescs");
                // Values must match descriptors in count, e.g. three descriptors need exactly
                // three values, so each value lines up by index with its descriptor.
                Requires.Argument(paramValues != null && paramValues.Count == paramDescs.Count, "paramValues", "invalid paramValues");
                ParamDescs = paramDescs;
                ParamValues = paramValues;
            }
            else
            {
                ParamDescs = new List<ProjParamDesc>();
                ParamValues = new List<object>();
            }
            Type = type;
        }

        public ProjectionTypes Type { get; private set; }

        public IReadOnlyList<ProjParamDesc> ParamDescs { get; private set; }

        public IReadOnlyList<object> ParamValues { get;private set; }

        public override string ToString()
        {
            return Type.ToString();
        }

    }
}
