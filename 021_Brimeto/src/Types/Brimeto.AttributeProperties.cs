namespace Brimeto.Types
{
    /// <summary>
    /// Descriptive values the generated value types give with [Data(...)].
    /// </summary>
    public partial class DataAttribute
    {
        /// <summary>
        /// The protocol name of the value type, for example "Supervisor.I.LedPatternPair".
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The largest size of the value type on the wire, in bytes.
        /// </summary>
        public int Length { get; set; }
    }

    /// <summary>
    /// Descriptive values the generated events give with [DeviceEvent(...)].
    /// </summary>
    partial class DeviceEventAttribute
    {
        public int ObjectId { get; set; }

        public string Description { get; set; }

        public int FileId_Server { get; set; }

        public int FileId_Client { get; set; }

        public bool IsSubscribable { get; set; }

        public bool DefaultSubscribed { get; set; }

        public bool IsSubscribableMulti { get; set; }

        public bool IsInternal { get; set; }
    }
}
