/*
 * Binding options as separate power-of-two bits that can be combined with bitwise OR. Default is
 * 0.
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public enum BindingFlags
    {
        Default = 0,
        Public = 1,
        NonPublic = 2,
        Instance = 4,
        Static = 8,
        FlattenHierarchy = 16,
    }
}
