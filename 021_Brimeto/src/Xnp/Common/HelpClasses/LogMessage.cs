namespace Brimeto.Xnp.Common.HelpClasses
{
    /// <summary>
    /// log messages class
    /// </summary>
    internal class LogMessage
    {
        /// <summary>
        /// message.
        /// </summary>
        private string _message;

        /// <summary>
        /// The log format.
        /// </summary>
        private LogFormat _logFormat;

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get
            {
                return this._message;
            }

            set
            {
                this._message = value;
            }
        }

        /// <summary>
        /// Gets or sets the log format.
        /// </summary>
        /// <value>The log format.</value>
        public LogFormat LogFormat
        {
            get
            {
                return this._logFormat;
            }

            set
            {
                this._logFormat = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogMessage"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="logFormat">The log format.</param>
        public LogMessage(string message, LogFormat logFormat)
        {
            // Both values are assigned through the properties, so any logic later added to the
            // setters also runs at construction.
            this.Message = message;
            this.LogFormat = logFormat;
        }
    }
}
