/*
 * Holds the parameters of one reference ellipsoid; they are set once by the constructor and stay
 * read-only afterwards, and ToString gives the name.
 */
namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// A reference ellipsoid: semi-major axis in metres and inverse flattening.
    /// </summary>
    [Code(Developers.Peter)]
    public class Ellipsoid
    {
        /// <summary>
        /// Nothing is checked here: a null name is kept, and ToString then returns null.
        /// </summary>
        public Ellipsoid(string name, double semiMajorA, double inverseFlat, int ellipsoidEPSG)
        {
            Name = name;
            SemiMajorA = semiMajorA;
            InverseFlat = inverseFlat;
            EllipsoidEPSG = ellipsoidEPSG;
        }

        public string Name { get; private set; }
        public double SemiMajorA { get; private set; }
        public double InverseFlat { get; private set; }
        public int EllipsoidEPSG { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
