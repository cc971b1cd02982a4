/*
 * Base for named grid and model files. The constructor rejects a blank name or filename, and the
 * protected setters let subclasses change these values afterwards, as some None instances do.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    public abstract class Geodata
    {
        public Geodata([Be] string name, [Be] string filename, bool isPredefined)
        {

            Requires.NotNullOrWhiteSpace(name, "name");
            Requires.NotNullOrWhiteSpace(filename, "filename");
            Name = name;
            Filename = filename;
            IsPredefined = isPredefined;
        }

        public string Name { get; protected set; }
        public string Filename { get; protected set; }
        public bool IsPredefined { get; protected set; }
        public override string ToString()
        {
            return Name;
        }
    }
}
