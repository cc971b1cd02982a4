/*
 * Names a datum grid file and defines its extension constant. The None instance passes the base
 * non-blank checks with "None" and then clears Filename to an empty string.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public class DatumGrid:Geodata
    {

        internal  const string Extension = ".dgf";

        public DatumGrid([Be] string name, [Be] string filename, bool isPredefined = true): base(name,filename,isPredefined)
        {

        }

        // ReSharper disable once InconsistentNaming
        public static readonly DatumGrid None = new DatumGrid("None", "None", false){Filename = ""};



    }
}
