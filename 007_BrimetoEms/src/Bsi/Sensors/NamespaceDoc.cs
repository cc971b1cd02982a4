/*
 * Declares an empty, memberless class in the sensors namespace.
 */
namespace Brimeto.Ems.Bsi.Sensors
{
    class NamespaceDoc
    {
    }
}
