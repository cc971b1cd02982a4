/*
 * Hands out one shared controller per PositionInstrumentType, built on first request from the MEF
 * export factories whose metadata names that type. GetOrCreate answers None with null. Otherwise
 * the concurrent cache runs the factory scan only for a type it does not hold yet, and a null
 * outcome is taken back out so a later call can try again. GetAll returns a copy of the cached
 * controllers, and Dispose disposes each one and empties the cache.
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
    /// Metadata view read from each controller export; an export that supplies no Instrument value
    /// reads as None, which GetOrCreate never looks up.
    /// </summary>
    [Code(Developers.Peter)]
    internal class GnssInstrumentMetadata
    {
        [DefaultValue(PositionInstrumentType.None)]
        public PositionInstrumentType Instrument { get; set; }
    }

    [Export(typeof(IGnssInstrumentControllerFactory))]
    [Shared]
    [Code(Developers.Peter)]
    internal class GnssInstrumentControllerFactory : IGnssInstrumentControllerFactory
    {
        private readonly ConcurrentDictionary<PositionInstrumentType, IGnssInstrumentController> _instruments;
        private readonly IEnumerable<ExportFactory<IGnssInstrumentController, GnssInstrumentMetadata>> _instrumentControllerFactories;

        [ImportingConstructor]
        public GnssInstrumentControllerFactory([ImportMany] IEnumerable<ExportFactory<IGnssInstrumentController, GnssInstrumentMetadata>> factories)
        {
            _instruments = new ConcurrentDictionary<PositionInstrumentType, IGnssInstrumentController>();
            _instrumentControllerFactories = factories;
        }

        public IReadOnlyList<IGnssInstrumentController> GetAll()
        {
            return _instruments.Values.ToList();
        }

        public IGnssInstrumentController GetOrCreate(PositionInstrumentType provider, string parameter = "")
        {
            if (provider == PositionInstrumentType.None)
            {
                return null;
            }

            // The cache stores whatever this lambda returns under the key, null included.
            var instrument = _instruments.GetOrAdd(provider, type =>
            {
                IGnssInstrumentController ret = null;
                foreach (var factory in _instrumentControllerFactories)
                {
                    if (factory.Metadata.Instrument == type)
                    {
                        using (var handle = factory.CreateExport())
                        {
                            ret = handle.Value;
                            // A matching export that yields null does not end the scan; later
                            // factories for the same type are still tried.
                            if (ret != null)
                            {
                                break;
                            }
                        }
                    }
                }
                return ret;
            });
            // Dropping the null entry means an unavailable type is not remembered as null.
            if (instrument == null)
            {
                _instruments.TryRemove(provider, out instrument);
            }

            return instrument;
        }

        public void Dispose()
        {
            if (_instruments != null)
            {
                foreach (var i in _instruments)
                {
                    i.Value.Dispose();
                }
                _instruments.Clear();
            }
        }
    }
}
