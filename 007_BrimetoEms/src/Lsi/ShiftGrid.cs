/*
 * Shift grid file reference with its extension constant. Unlike DatumGrid.None, its None instance
 * keeps Filename as "None" instead of clearing it.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public class ShiftGrid : Geodata
    {
        internal const string Extension = ".sgf";

        public ShiftGrid([Be] string name, [Be] string filename,bool isPredefined= true) :
            base(name, filename, isPredefined)
        {

        }
        // ReSharper disable once InconsistentNaming

        internal static readonly ShiftGrid None = new ShiftGrid( "None","None",false);
    }
}
