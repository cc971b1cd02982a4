/*
 * Describes one task as JSON, with state and type written as enum names, and compares tasks by
 * value over all three fields.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// The task info class
    /// </summary>
    class TaskInfo
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// StringEnumConverter writes the member name, for example running, instead of the number
        /// 2.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("state")]
        public InternalState State { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("type")]
        public TaskType TaskType { get; set; }

        /// <summary>
        /// Returns false for null or any object that is not a TaskInfo; otherwise true only when
        /// Id, State and TaskType all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            TaskInfo other = obj as TaskInfo;
            if (other == null)
            {
                return false;
            }
            return this.Id.Equals(other.Id) && this.State.Equals(other.State) && this.TaskType.Equals(other.TaskType);
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields as Equals, so equal tasks hash alike; unchecked lets
            // the multiplications wrap instead of throwing on overflow.
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + this.Id.GetHashCode();
                hash = hash * 23 + this.State.GetHashCode();
                hash = hash * 23 + this.TaskType.GetHashCode();
                return hash;
            }
        }

    }
}
