namespace Brimeto.Ems.Cross
{
    using System;

    /// <summary>
    /// Writes tagged messages to the tracers in <see cref="Log.Tracers"/>; the message is a format
    /// string when arguments follow it.
    /// </summary>
    [Code(Developers.Peter)]
    public interface ILogger
    {
        string Tag { get; }
        void Debug(string message, params object[] args);
        void Info(string message, params object[] args);
        void Warn(string message, params object[] args);
        void Error(string message, params object[] args);
        void Error(Exception exception);
        void ErrorException(string message, Exception exception);
        void Fatal(string message, params object[] args);
    }
}
