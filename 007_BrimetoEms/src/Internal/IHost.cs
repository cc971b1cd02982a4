namespace Brimeto.Ems.Internal {
    using System;
    using Brimeto.Ems.Cross;

    /// <summary>
    /// IoC module.
    /// </summary>
    /// <example>
    /// <code>var host = this.host as IHost;</code>
    /// <code>host.Resolve&lt;IDataAccessModule&gt;();</code>
    /// </example>
    [Code(Developers.Peter)] //for friend classes, additional codeblock not required
    internal interface IHost : IDisposable
    {
        /// <summary>
        /// Resolves an implementation of T from the host, and the overload with a contract name
        /// picks one named export when there are several.
        /// </summary>
        T Resolve<T>();
        T Resolve<T>(string contractName);
    }
}
