namespace Brimeto.Ems.Cross.Types
{
    /// <summary>
    /// Event data holding one value.
    /// </summary>
    [Code(Developers.Peter)]
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    /// <summary>
    /// Event data without a value, the non-generic form of <see cref="EventArgs{T}"/>.
    /// </summary>
    [Code(Developers.Peter)]
    public class EventArgs : System.EventArgs
    {
    }
}
