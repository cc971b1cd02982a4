/*
 * Wraps one DateTime; with no JsonProperty attribute, Json.NET binds it by property name.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class DateTimeInfo
    {
        public System.DateTime DateTime { get; set; }
    }
}
