using System.Collections.Generic;
using System.Composition;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.DomainModel;
using Brimeto.Ems.DomainModel.CoreX;

namespace Brimeto.Ems.Bsi.Data
{
    [Code(Developers.Peter)]
    class CrudProviderMetadata
    {
        public CrudProviderType Type { get; set; }
    }

    /// <summary>
    /// Provides cruds for a certain crud type and for a certain parameter.
    /// Cruds are cached for each parameter.
    /// </summary>
    [Shared]
    [Export(typeof(ICrudProviderFactory))]
    [Code(Developers.Peter)]
    class CrudProviderFactory : ICrudProviderFactory
    {
        /// <summary>
        /// Keyed by type and parameter: each type requested for a path gets its own cached
        /// provider.
        /// </summary>
        private readonly Dictionary<string, ICrudProvider> _cruds;
        private readonly IEnumerable<ExportFactory<ICrudProvider, CrudProviderMetadata>> _crudProviderFactories;
        private readonly string _defaultCrudPath;
        private readonly object _syncObj = new object();

        [ImportingConstructor]
        public CrudProviderFactory([ImportMany] IEnumerable<ExportFactory<ICrudProvider, CrudProviderMetadata>> factories, [Import("DefaultCrudPath")] string defaultCrudPath)
        {
            Requires.NotNullOrWhiteSpace(defaultCrudPath, "defaultCrudPath");

            _defaultCrudPath = defaultCrudPath;
            _cruds = new Dictionary<string, ICrudProvider>();
            _crudProviderFactories = factories;
        }

        /// <summary>
        /// Always the SQLite provider at the default path.
        /// </summary>
        [Export("DefaultCrudPrivider", typeof(ICrudProvider))]
        public ICrudProvider DefaultCrudProvider
        {
            get { return GetOrCreate(CrudProviderType.SQLite); }
        }

        public IReadOnlyList<ICrudProvider> GetAll()
        {
            // Returns a copied list, so later caching does not change it.
            return _cruds.Values.ToList();
        }

        public ICrudProvider GetOrCreate(CrudProviderType type, string parameter = "")
        {
            // A parameter that Defaults reports as default maps to the default path, so both share
            // one cached provider.
            if (Defaults.IsDefaultValue(parameter))
            {
                parameter = _defaultCrudPath;
            }

            lock (_syncObj)
            {
                // return pre created crud for type and parameter
                var key = type.ToString() + "|" + parameter;
                if (_cruds.ContainsKey(key))
                {
                    return _cruds[key];
                }

                // create new crud for parameter
                foreach (var factoryItem in  _crudProviderFactories)
                {
                    if (factoryItem.Metadata == null || factoryItem.Metadata.Type != type)
                    {
                        continue;
                    }

                    // Only the first factory whose metadata matches the type is tried; with no
                    // match the method returns null.
                    var crudProvider = factoryItem.CreateExport().Value;

                    // A provider whose Open fails is still returned but not cached, so the next
                    // call creates and opens another.
                    if (crudProvider != null && crudProvider.Open(parameter))
                    {
                        if (parameter == _defaultCrudPath)
                            CreateTables(crudProvider);
                        _cruds.Add(key, crudProvider);
                    }

                    return crudProvider;
                }
            }

            return null;
        }

        /// <summary>
        /// The tables of the domain entities in the default database; tables already there keep
        /// their rows and get the columns they lack. StyleEntity shares Entity_Config with
        /// ConfigEntity and nothing stores styles, so the config table is made from ConfigEntity.
        /// </summary>
        private static void CreateTables(ICrudProvider crud)
        {
            crud.CreateTable<ConfigEntity>();
            crud.CreateTable<AntennaEntity>();
            // The antenna types the app looks up by number: AntennaService's defaults (379, 557 for
            // SP), the mock receiver's internal antenna (90) and the external models of the app's
            // AntennaModelConst. Their calibrated offsets are not known here, so each is measured
            // to the bottom of its mount with zero offsets (h, v and one spare per method).
            if (crud.ExecuteScalar<int>("SELECT COUNT(*) FROM Entity_Antenna") == 0)
                crud.Create(new Dictionary<int, string>
                {
                    { 379, "Internal antenna" }, { 557, "Internal antenna SP" }, { 90, "Internal antenna" },
                    { 387, "ASH 111661" }, { 592, "SPGA Rover" }, { 512, "Zephyr 3 Rover" }, { 570, "Zephyr 3 Base" },
                    { 470, "GA830" }, { 209, "GNSS Choke Ring" }, { 586, "GNSS Choke Ring v2" },
                    { 614, "GNSS Choke Ring v2 w/SCIS Dome" }, { 627, "RNGA3R" },
                }.Select(x => new AntennaEntity { Type = x.Key, Name = x.Value, MeasureMethods = new[] { "Bottom of antenna mount" }, Offsets = new double[3], ReadOnly = true }));
            crud.CreateTable<DataSetEntity>();
            crud.CreateTable<FeatureEntity>();
            crud.CreateTable<AreaEntity>();
            crud.CreateTable<CrsEntity>();
            crud.CreateTable<SiteEntity>();
            // Customized sites are numbered from SiteEntity.StartID, above the ids of the CSD's own systems, which
            // CrsManager.GetCrsById tells them apart by.
            if (crud.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_sequence WHERE name = ?", "Entity_Crs_Site") == 0)
                crud.ExecuteScalar<int>("INSERT INTO sqlite_sequence (name, seq) VALUES (?, ?)", "Entity_Crs_Site", SiteEntity.StartID - 1);
            crud.CreateTable<DatumEntity>();
            crud.CreateTable<EllipsoidEntity>();
            crud.CreateTable<GeoidModelEntity>();
            crud.CreateTable<ZoneGroupEntity>();
            crud.CreateTable<ZoneEntity>();
            crud.CreateTable<ShiftGridEntity>();
            crud.CreateTable<ProjectionGridEntity>();
            crud.CreateTable<DBVersionEntity>();
        }

        public void Dispose()
        {
            if (_cruds != null)
            {
                // Closes every cached provider and empties the cache; a later GetOrCreate opens
                // fresh ones.
                foreach (var crud in _cruds)
                {
                    crud.Value.Close();
                }
                _cruds.Clear();
            }
        }
    }
}
