namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    /// <summary>
    /// List of possible log levels supported by the \ref Log class
    /// </summary>
    internal enum LogLevel : int
    {
        /// <summary>
        /// Values run from 0 in declaration order, so Info (3) ranks above Debug (2).
        /// </summary>
        Error,
        Warn,
        Debug,
        Info
    }
}
