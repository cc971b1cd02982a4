/*
 * Field requirement marker. Mandatory is 0, so an unset constraint counts as mandatory.
 */
namespace Brimeto.Ems.Definition
{
    using Cross;

    [Code(Developers.Peter)]
    public enum FieldConstraint : byte
    {
        Mandatory = 0,
        Optional = 1
    }
}
