/*
 * Gives an entity type's SQLite table name, upper-cased with the invariant culture.
 */
using System;
using System.Linq;
using System.Reflection;
using SQLite.Net.Attributes;

namespace Brimeto.Ems.DomainModel
{

    public static class TableNameExtension
    {
        public static string GetTableName(this Type type)
        {
            string value = type.Name;
            var customAttributes = type.GetTypeInfo().GetCustomAttributes<TableAttribute>();
            if (customAttributes.Count() > 0)
            {
                // The first TableAttribute wins over the type name: AreaEntity gives
                // "ENTITY_AREA", while a type without one gives its own name upper-cased.
                var first = customAttributes.First();
                value = first.Name;
            }

            return value.ToUpperInvariant();
        }
    }
}
