/*
 * Contract for a store of named string settings. It can add, update, look up and remove settings,
 * each reporting a ReturnCode, and it also offers pattern queries, antenna lookup by ids and a
 * database backup.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter | Developers.Jack | Developers.Jianlin)]
    public interface IConfigureManager : IManager
    {
        ReturnCode Add(string name, string value, bool readOnly = false);
        ReturnCode Update(string name, string value);
        ReturnCode TryGetValue(string name, out string value);
        /// <summary>
        /// The tuple pairs the value with two DateTime stamps.
        /// </summary>
        ReturnCode TryGetValueWithTime(string name, out Tuple<string, DateTime, DateTime> value);
        ReturnCode Remove(string name);

        /// <summary>
        /// Each tuple holds a name, a value and two DateTime stamps for every setting that matches
        /// the pattern.
        /// </summary>
        IEnumerable<Tuple<string, string, DateTime, DateTime>> GetValuesNameLike(string pattern);

        IEnumerable<IAntenna> GetAntennasWithIds(List<int> ids);

        string CreateDatabaseBackup();
    }
}
