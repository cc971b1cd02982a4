/*
 * Generic list-change handler delegate plus the change kinds. Reset starts at 1, so 0 has no name.
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public delegate void ListChangedEventHandler<T>(object sender, ListChangedEventArgs<T> e);

    [Code(Developers.Peter)]
    public enum ListChangedType
    {
        Reset = 1,
        ItemAdded = 2,
        ItemDeleted = 3,
        ItemChanged = 4
    }
}
