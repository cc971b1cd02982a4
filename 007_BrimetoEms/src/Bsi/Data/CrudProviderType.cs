/*
 * Byte enumeration naming storage back ends; SQLite is 0, so it is also the type's default value.
 */
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Data
{
    [Code(Developers.Peter)]
    public enum CrudProviderType : byte
    {
        SQLite,
        XML,
        MySQL,
        SQLServer,
    }
}
