/*
 * Holds one shared optical instrument controller per PositionInstrumentType, created on first
 * request from the MEF export factories whose Instrument metadata matches that type. GetOrCreate
 * returns null for None. Otherwise the concurrent cache runs the factory scan only for a type it
 * lacks and keeps the first non-null export value. If nothing matches, the entry is removed again,
 * so a later call retries instead of getting a cached null. GetAll returns a copy of the cached
 * controllers, and Dispose disposes each one and clears the cache.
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
    /// Metadata view for optical controller exports; a missing Instrument value reads as None,
    /// which GetOrCreate never looks up.
    /// </summary>
    [Code(Developers.Peter)]
    internal class OpticalInstrumentMetadata
    {
        [DefaultValue(PositionInstrumentType.None)]
        public PositionInstrumentType Instrument { get; set; }
    }

    [Export(typeof(IOpticalInstrumentControllerFactory))]
    [Shared]
    [Code(Developers.Peter)]
    internal class OpticalInstrumentControllerFactory : IOpticalInstrumentControllerFactory
    {
        private readonly ConcurrentDictionary<PositionInstrumentType, IOpticalInstrumentController> _instruments;
        private readonly IEnumerable<ExportFactory<IOpticalInstrumentController, OpticalInstrumentMetadata>> _instrumentControllerFactories;

        [ImportingConstructor]
        public OpticalInstrumentControllerFactory([ImportMany] IEnumerable<ExportFactory<IOpticalInstrumentController, OpticalInstrumentMetadata>> factories)
        {
            _instruments = new ConcurrentDictionary<PositionInstrumentType, IOpticalInstrumentController>();
            _instrumentControllerFactories = factories;
        }

        public IReadOnlyList<IOpticalInstrumentController> GetAll()
        {
            return _instruments.Values.ToList();
        }

        public IOpticalInstrumentController GetOrCreate(PositionInstrumentType provider, string parameter = "")
        {
            if (provider == PositionInstrumentType.None)
            {
                return null;
            }

            // The lambda runs only when the type is not cached yet, and its result is stored under
            // the key even if null.
            var instrument = _instruments.GetOrAdd(provider, type =>
            {
                IOpticalInstrumentController ret = null;
                foreach (var factory in _instrumentControllerFactories)
                {
                    if (factory.Metadata.Instrument == type)
                    {
                        using (var handle = factory.CreateExport())
                        {
                            ret = handle.Value;
                            // A null value from one matching export does not stop the scan; the
                            // next factory for the type is still tried.
                            if (ret != null)
                            {
                                break;
                            }
                        }
                    }
                }
                return ret;
            });

            // Removing the null entry keeps an unavailable instrument type from staying cached.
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
