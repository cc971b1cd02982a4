namespace Brimeto.Ems
{
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Cross.Handler;

    /// <summary>
    /// Raises a protected event through a copy of its delegate, so a handler list set to null by
    /// another thread meanwhile is not invoked.
    /// </summary>
    [Code(Developers.Peter)]
    public static class ProtectedEventHandlerHelper
    {
        public static void Publish(this ProtectedEventHandler handler)
        {
            var copy = handler;
            if (copy != null)
                copy();
        }

        public static void Publish<T>(this ProtectedEventHandler<T> handler, T param)
        {
            var copy = handler;
            if (copy != null)
                copy(param);
        }

        public static void Publish<T1, T2>(this ProtectedEventHandler<T1, T2> handler, T1 param1, T2 param2)
        {
            var copy = handler;
            if (copy != null)
                copy(param1, param2);
        }
    }
}
