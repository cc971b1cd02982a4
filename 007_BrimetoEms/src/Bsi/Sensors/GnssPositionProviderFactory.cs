/*
 * Keeps one shared, running GNSS position provider per PositionProviderType, created on first
 * request from the MEF export factories whose Provider metadata matches. GetOrCreate returns null
 * for None. Otherwise the concurrent cache runs the factory scan only for a type it does not hold
 * yet. The first non-null export value is started before it is cached and handed out, and a null
 * outcome is removed so a later call retries. GetAll returns a copy of the cached providers, and
 * Dispose stops and then disposes each one before clearing the cache.
 */
namespace Brimeto.Ems.Bsi.Sensors
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Composition;
    using System.Linq;
    using Cross;
    using Util;

    /// <summary>
    /// Metadata view for provider exports; an export without a Provider value reads as None, which
    /// GetOrCreate never looks up.
    /// </summary>
    [Code(Developers.Peter)]
    internal class GnssProviderMetadata
    {
        [DefaultValue(PositionProviderType.None)]
        public PositionProviderType Provider { get; set; }
    }

    /// <summary>
    /// 基于 MEF 的 GNSS 位置服务工厂
    /// 
    /// <para>
    /// 此工厂使用 MEF 来组合由各厂家工厂提供的 sensor factories。
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// 工厂使用 <see cref="ExportFactory{T}"/> 它创建导出实例以及用于创建该实例的回调。
    /// 通过这种方式，该工厂可以使用该实例，释放该实例的工厂本身将与该回调断开连接。
    /// 从而允许获得的实例是垃圾收集（因为工厂持有的回调道具的引用，除非执行了上述显式断开连接）。
    /// </para>
    /// </remarks>
    [Export(typeof(IGnssPositionProviderFactory))]
    [Shared]
    [Code(Developers.Peter)]
    internal class GnssPositionProviderFactory : IGnssPositionProviderFactory
    {
        /// <summary>
        /// Cache of started providers, one per type; Dispose relies on every entry here having been
        /// started.
        /// </summary>
        private readonly ConcurrentDictionary<PositionProviderType, IGnssPositionProvider> _providers;
        private readonly IEnumerable<ExportFactory<IGnssPositionProvider, GnssProviderMetadata>> _positionSourceFactories;

        /// <summary>
        ///实例化以特定源提供程序创建工厂的类
        /// </summary>
        [ImportingConstructor]
        public GnssPositionProviderFactory([ImportMany] IEnumerable<ExportFactory<IGnssPositionProvider, GnssProviderMetadata>> factories)
        {
            _providers = new ConcurrentDictionary<PositionProviderType, IGnssPositionProvider>();
            _positionSourceFactories = factories;
        }

        public IReadOnlyList<IGnssPositionProvider> GetAll()
        {
            return _providers.Values.ToList();
        }

        public IGnssPositionProvider GetOrCreate(PositionProviderType provider, string parameter = "")
        {
            if (provider == PositionProviderType.None)
            {
                return null;
            }

            // The lambda runs only for a type not yet cached, and its return value, even null, is
            // stored under the key.
            var instrument = _providers.GetOrAdd(provider, type =>
            {
                IGnssPositionProvider ret = null;
                foreach (var factory in _positionSourceFactories)
                {
                    if (factory.Metadata.Provider == type)
                    {
                        using (var handle = factory.CreateExport())
                        {
                            ret=handle.Value;
                            if (ret != null)
                            {
                                // Start is called inside the cache lambda, so callers of
                                // GetOrCreate and GetAll only see providers that have already been
                                // started.
                                ret.Start();
                                break;
                            }
                        }
                    }
                }
                return ret;
            });

            // Taking the null entry back out lets a later request for this type scan the factories
            // again.
            if (instrument == null)
            {
                _providers.TryRemove(provider, out instrument);
            }

            return instrument;
        }

        public void Dispose()
        {
            if (_providers != null)
            {
                foreach (var i in _providers)
                {
                    // Stop comes before Dispose, undoing the Start from GetOrCreate in reverse
                    // order.
                    i.Value.Stop();
                    i.Value.Dispose();
                }
                _providers.Clear();
            }
        }
    }
}
