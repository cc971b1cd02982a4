namespace Brimeto.Ems.Cross.Handler
{
    /// <summary>
    /// Event delegates with zero, one or two parameters.
    /// </summary>
    public delegate void ProtectedEventHandler();

    /// <summary>
    /// Make a protected event can be thread-safely invoked again even after it has been set to NULL, e.g. OnChanged = NULL.
    /// Then any function or object that add to it will take action and be invoked, e.g., OnChanged += Handler.
    /// </summary>
    public delegate void ProtectedEventHandler<Param>(Param param);

    /// <summary>
    /// Two-parameter variant.
    /// </summary>
    public delegate void ProtectedEventHandler<Param1, Param2>(Param1 param1, Param2 param2);
}
