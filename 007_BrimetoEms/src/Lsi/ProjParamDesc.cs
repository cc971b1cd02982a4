using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;
using static Brimeto.Ems.Cross.Defaults;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public class ProjParamDesc
    {
        /// <summary>
        /// Projection parameter name, defined in MicroStation.
        /// </summary>
        public string Name { get;  internal set; }

        public ValueTypes ValueType { get;  internal set; }

        /// <summary>
        /// The bound is stored as an object whose type follows ValueType, so callers must cast to
        /// match.
        /// </summary>
        public object MinValue { get;  internal set; }

        public object MaxValue { get;  internal set; }

        public CrsUnit Unit { get;  internal set; }

        /// <summary>
        /// Default for the parameter if not specified.
        /// </summary>
        public object Default { get;  internal set; }

        /// <summary>
        /// Allowable values for the parameter.
        /// </summary>
        public object[] Options { get;  internal set; }

        /// <summary>
        /// Kind of value a projection parameter holds. GridFile parameters name a grid file rather
        /// than carrying a number.
        /// </summary>
        public enum ValueTypes
        {
            Int,
            Double,
            Bool,
            String,
            GridFile,
            // The app's names; an Enum parameter picks one of its string Options.
            Boolean = Bool,
            Enum = String,
            ProjectionGrid = GridFile
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
