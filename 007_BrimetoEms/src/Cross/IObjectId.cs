/*
 * Any object that carries a settable string Id.
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public interface IObjectId
    {
        string Id { get; set; }
    }
}
