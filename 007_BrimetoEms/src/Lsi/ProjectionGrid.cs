/*
 * Projection grid file reference with its extension constant. Its internal None instance is built
 * with "None" to pass the base non-blank checks and then has Filename cleared to an empty string.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public class ProjectionGrid: Geodata
    {
        internal const string Extension = ".pjg";

        public ProjectionGrid([Be] string name, [Be] string filename, bool isPredefined = true):
            base(name, filename, isPredefined)
        {

        }

        // ReSharper disable once InconsistentNaming
        internal static readonly ProjectionGrid None = new ProjectionGrid("None", "None", false){Filename = ""};
    }
}
