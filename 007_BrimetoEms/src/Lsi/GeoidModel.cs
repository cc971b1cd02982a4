/*
 * Geoid model file reference that adds vertical coordinate system and vertical datum EPSG codes to
 * the Geodata name and filename; both codes default to 0. Its None instance keeps Filename as
 * "None".
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public class GeoidModel : Geodata
    {

        internal const string Extension = ".ggf";

        public GeoidModel([Be] string name, [Be] string filename, bool isPredefined = true, int vertCSEPSG = 0, int vertDatumEPSG = 0)
            : base(name, filename, isPredefined)
        {
            VertCSEPSG = vertCSEPSG;
            VertDatumEPSG = vertDatumEPSG;
        }

        public int VertDatumEPSG { get; private set; }

        public int VertCSEPSG { get; private set; }

        // ReSharper disable once InconsistentNaming
        public static readonly GeoidModel None = new GeoidModel("None", "None", false, 0, 0);
    }
}
