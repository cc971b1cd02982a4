/*
 * Reads and writes named configuration entries and antenna records through a CRUD provider backed
 * by SQLite. One shared instance is exported as IConfigureManager, and the provider is obtained
 * once in the constructor. Update and Remove first read the entry so they can return not-found or
 * unauthorized codes before changing it. Name searches accept only patterns that pass a
 * regular-expression check, then pass the pattern to SQL LIKE as a bound parameter.
 */
namespace Brimeto.Ems.Lsl
{
    using System;
    using System.Collections.Generic;
    using System.Composition;
    using System.Text.RegularExpressions;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Definition;
    using Brimeto.Ems.DomainModel;
    using Brimeto.Ems.Lsi;
    using System.Linq;
    using Brimeto.Ems.Bsi.Data;
    using Brimeto.Ems.Lsl.Internal;

    [Export(typeof(IConfigureManager))]
    [Shared]
    [Code(Developers.Jack)]
    internal class ConfigureManager : ManagerBase, IConfigureManager
    {
        readonly ICrudProvider crud;

        object thisLock = new Object();

        [ImportingConstructor]
        public ConfigureManager(ICrudProviderFactory crudProviderFactory)
        {
            Requires.NotNull(crudProviderFactory, "crudProviderFactory");
            // The constructor throws if the factory returns no provider, so later methods can use
            // crud without a null check.
            crud = crudProviderFactory.GetOrCreate(CrudProviderType.SQLite, "");
            Requires.NotNull(crud, "crudProvider");
        }

        public ReturnCode Add(String name, String value, Boolean readOnly = false)
        {
            Requires.NotNullOrWhiteSpace(name, "name");
            Requires.NotNull(value, "value");

            // Both timestamps share one reading, so a new entry has equal created and updated
            // times.
            DateTime utcNow = DateTime.UtcNow;
            ConfigEntity e = new ConfigEntity
            {
                Name = name,
                Value = value,
                ReadOnly = readOnly,
                CreatedUtc = utcNow,
                UpdatedUtc = utcNow,
            };
            return crud.LogicCreate(e);
        }

        public ReturnCode Update(String name, String value)
        {
            Requires.NotNullOrWhiteSpace(name, "name");
            Requires.NotNull(value, "value");

            ConfigEntity e = crud.Read<ConfigEntity>(name);
            if (e == null)
            {
                return ReturnCode.Error_Logic_NotFound;
            }
            // Read-only entries cannot be changed here. Add can create them, and Update and Remove
            // refuse them.
            if (e.ReadOnly)
            {
                return ReturnCode.Error_Logic_Unauthorized;
            }
            e.Value = value;
            e.UpdatedUtc = DateTime.UtcNow;
            return crud.LogicUpdate(e);
        }

        public ReturnCode TryGetValue(String name, out String value)
        {
            Requires.NotNullOrWhiteSpace(name, "name");

            ConfigEntity entity;
            ReturnCode result = crud.LogicTryGet(name, out entity);
            // value is null whenever no entity came back, and the provider's code is passed on
            // unchanged.
            value = entity == null ? null : entity.Value;
            return result;
        }

        public ReturnCode TryGetValueWithTime(String name, out Tuple<String, DateTime, DateTime> value)
        {
            Requires.NotNullOrWhiteSpace(name, "name");

            ConfigEntity entity;
            ReturnCode result = crud.LogicTryGet(name, out entity);
            // The tuple holds the value, then the created time, then the updated time, all in UTC.
            value = entity == null ? null : new Tuple<String, DateTime, DateTime>(entity.Value, entity.CreatedUtc, entity.UpdatedUtc);
            return result;
        }

        public ReturnCode Remove(String name)
        {
            Requires.NotNullOrWhiteSpace(name, "name");

            ConfigEntity e = crud.Read<ConfigEntity>(name);
            if (e == null)
            {
                return ReturnCode.Error_Logic_NotFound;
            }
            if (e.ReadOnly)
            {
                return ReturnCode.Error_Logic_Unauthorized;
            }
            return crud.LogicDelete<ConfigEntity>(name);
        }

        public IEnumerable<Tuple<String, String, DateTime, DateTime>> GetValuesNameLike(String pattern)
        {
            Requires.NotNullOrWhiteSpace(pattern, "pattern");
            // value "%value%", "%value", "value%"
            Requires.Argument(Regex.IsMatch(pattern, @"^(%[\w\:\+-_\t ""]+%)|(%[\w\:\+-_\t ""]+)|([\w\:\+-_\t ""]+%)$"), "pattern", "the pattern parameter is invalid");
            // The pattern is bound to the ? placeholder rather than spliced into the SQL text.
            return crud.ReadMany<ConfigEntity>("SELECT * FROM Entity_Config WHERE Name LIKE ?", pattern).Select(x => new Tuple<String, String, DateTime, DateTime>(x.Name, x.Value, x.CreatedUtc, x.UpdatedUtc));
        }

        public IEnumerable<IAntenna> GetAntennasWithIds(List<Int32> ids)
        {
            Requires.Argument(ids != null && ids.Count > 0, "ids", "invalid antenna ids");
            // A HashSet makes each per-row membership test constant-time. Duplicate ids collapse.
            var hashset = new HashSet<Int32>(ids);
            // Rows are kept when their Type, not an id column, is in the set, and each is wrapped
            // in an Antenna.
            return crud.ReadMany<AntennaEntity>(x => hashset.Contains(x.Type)).Select(x => new Antenna(x));
        }

        public String CreateDatabaseBackup()
        {
            return crud.CreateDatabaseBackup();
        }
    }
}
