namespace Brimeto.Ems.Cross
{
    using System;

    /// <summary>
    /// Data of a typed list-change event: what changed and the item concerned.
    /// </summary>
    [Code(Developers.Peter)]
    public class ListChangedEventArgs<T> : EventArgs
    {
        public ListChangedEventArgs(ListChangedType listChangedType, T item)
        {
            ListChangedType = listChangedType;
            Item = item;
        }

        public ListChangedType ListChangedType { get; private set; }
        public T Item { get; private set; }
    }
}
