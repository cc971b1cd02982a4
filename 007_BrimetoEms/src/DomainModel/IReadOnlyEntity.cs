/*
 * Gives an entity a settable ReadOnly flag; nothing here enforces it.
 */
namespace Brimeto.Ems.DomainModel {
    using Brimeto.Ems.Cross;

    [Code(Developers.Peter)]
    public interface IReadOnlyEntity
    {
        bool ReadOnly { get; set; }
    }
}
