namespace Brimeto.Ems.Internal
{
    using Cross;
    using System;
    using System.Collections.Generic;
    using System.Composition;
    using System.Composition.Hosting;
    using System.Reflection;

    /// <summary>
    /// Implements service locator based on MEF's Container
    /// </summary>
    [Code(Developers.Peter)]
    internal sealed class Hoster : IHost, IDisposable
    {
        private ContainerConfiguration _containerConfiguration;
        private CompositionHost _container;

        public Hoster(IEnumerable<Assembly> assemblies)
        {
            _containerConfiguration = new ContainerConfiguration();
            _containerConfiguration = _containerConfiguration.WithAssemblies(assemblies);
            _container = _containerConfiguration.CreateContainer();
        }

        /// <summary>
        /// Gets an instance of given type
        /// </summary>
        /// <returns>Instance of given type</returns>
        public T Resolve<T>()
        {
            T result;

            // A missing export is logged instead of thrown, so callers get default(T), null for
            // reference types, and must check it.
            if (_container.TryGetExport(out result))
                return result;
            else
                Log.Logger<T>().Error("Couldn't be resolved from Hoster");

            return default(T);
        }

        /// <summary>
        /// Gets an instance of given type marked by named contract
        /// </summary>
        /// <returns>Instance of given type</returns>
        public T Resolve<T>(string contractName)
        {
            // The name must match an [Export("...")] contract exactly, e.g. "LogFilePath".
            Requires.NotNullOrWhiteSpace(contractName, "contractName");

            T result;

            if (_container.TryGetExport(contractName, out result))
                return result;
            else
                Log.Logger<T>().Error("Couldn't be resolved from Hoster with contract {0}", contractName);

            return default(T);
        }

        /// <summary>
        /// Disposes all resources associated with Hoster
        /// </summary>
        public void Dispose()
        {
            // Clearing the field makes a second Dispose a no-op; Resolve after Dispose fails on
            // the null container.
            if (_container != null)
            {
                _container.Dispose();
                _container = null;
            }
        }
    }
}
