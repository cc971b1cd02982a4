/*
 * Keeps Action<Exception> handlers keyed by Type, removable one at a time or all at once. Handle
 * takes an exception and an inherit flag that defaults to false.
 */
namespace Brimeto.Ems.Cross
{
    using System;
    using System.Collections.Generic;

    [Code(Developers.Joshua)]
    public interface IExceptionHandler
    {
        Action<Exception> CommonProcess { get; set; }

        void Register(Type type, Action<Exception> handler);

        void UnRegister(Type type);

        void Clear();

        void Handle(Exception e, bool inherit = false);

        void SetFilterList(IList<Type> filterList);
    }
}
