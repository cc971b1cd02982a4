namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// Namespace of the definition of unified interface.
    /// </summary>
    class NamespaceDoc
    {
    }
}
