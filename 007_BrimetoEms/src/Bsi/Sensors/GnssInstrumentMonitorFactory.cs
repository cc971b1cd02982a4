/*
 * Keeps one shared GNSS monitor per PositionMonitorType, created on first request from the MEF
 * export factories whose Monitor metadata matches that type. GetOrCreate returns null for None.
 * Otherwise the concurrent cache scans the factories only for a type it does not hold yet, keeps
 * the first non-null export value, and removes the entry again if the scan found nothing, so a
 * later call retries. GetAll returns a copy of the cached monitors, and Dispose disposes each one
 * and clears the cache.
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
    /// Metadata view for monitor exports; a missing Monitor value reads as None, which GetOrCreate
    /// never matches.
    /// </summary>
    [Code(Developers.Peter)]
    internal class GnssMonitorMetadata
    {
        [DefaultValue(PositionMonitorType.None)]
        public PositionMonitorType Monitor { get; set; }
    }


    [Export(typeof(IGnssInstrumentMonitorFactory))]
    [Shared]
    [Code(Developers.Peter)]
    internal class GnssInstrumentMonitorFactory : IGnssInstrumentMonitorFactory
    {
        private readonly ConcurrentDictionary<PositionMonitorType, IGnssInstrumentMonitor> _instruments;
        private readonly IEnumerable<ExportFactory<IGnssInstrumentMonitor, GnssMonitorMetadata>> _instrumentMonitorFactories;

        [ImportingConstructor]
        public GnssInstrumentMonitorFactory([ImportMany] IEnumerable<ExportFactory<IGnssInstrumentMonitor, GnssMonitorMetadata>> factories)
        {
            _instruments = new ConcurrentDictionary<PositionMonitorType, IGnssInstrumentMonitor>();
            _instrumentMonitorFactories = factories;
        }

        public IReadOnlyList<IGnssInstrumentMonitor> GetAll()
        {
            return _instruments.Values.ToList();
        }

        public IGnssInstrumentMonitor GetOrCreate(PositionMonitorType provider, string parameter = "")
        {
            if (provider == PositionMonitorType.None)
            {
                return null;
            }

            // The lambda runs only for a type not yet cached, and its result is stored even when
            // null.
            var instrument = _instruments.GetOrAdd(provider, type =>
            {
                IGnssInstrumentMonitor ret = null;
                foreach (var factory in _instrumentMonitorFactories)
                {
                    if (factory.Metadata.Monitor == type)
                    {
                        using (var handle = factory.CreateExport())
                        {
                            ret = handle.Value;
                            // A null value from one matching export lets the scan continue to the
                            // next factory.
                            if (ret != null)
                            {
                                break;
                            }
                        }
                    }
                }
                return ret;
            });

            // Removing the null entry keeps an unavailable monitor type from staying cached as
            // null.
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
