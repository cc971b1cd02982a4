/*
 * Attaches an arbitrary settable object Tag to an implementer.
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public interface ITag
    {
        object Tag { get; set; }
    }
}
