/*
 * Describes a diagnostic test result as JSON strings. Child results of the same type nest under
 * content, so a report forms a tree of any depth.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class Diagnostic
    {
        [JsonProperty("addInfo")]
        public string AddInfo { get; set; }

        [JsonProperty("content")]
        public Diagnostic[] Content { get; set; }

        [JsonProperty("levelID")]
        public string LevelID { get; set; }

        [JsonProperty("subsystem")]
        public string Subsystem { get; set; }

        [JsonProperty("testKey")]
        public string TestKey { get; set; }

        [JsonProperty("testName")]
        public string TestName { get; set; }

        [JsonProperty("testStatus")]
        public string TestStatus { get; set; }

        /// <summary>
        /// Unlike the other keys this one is capitalised; Json.NET matches it case-insensitively on
        /// read but writes it as Value.
        /// </summary>
        [JsonProperty("Value")]
        public string Value { get; set; }

    }



}
