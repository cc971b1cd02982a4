/*
 * Kinds of object that IObjKey.KeyFor can name, numbered from 1.
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public enum ObjType
    {
        GeoFeature = 1,
        DataLayer = 2,
    }
}
