/*
 * Extends IDisposable with a read-only IsDisposed property.
 */
namespace Brimeto.Ems.Cross
{
    using System;

    [Code(Developers.Peter)]
    public interface IDisposableEx : IDisposable
    {
        bool IsDisposed { get; }
    }
}
