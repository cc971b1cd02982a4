/*
 * Hands out loggers that carry a tag and pass each message to the shared static tracer list. A
 * TagLogger holds only its tag, and every call ends in Log.Write, which snapshots Tracers and
 * filters by level. Tracers added later therefore also reach loggers created earlier. LogExts and
 * Logger are shortcuts into Log.Logger(object).
 */
namespace Brimeto.Ems.Cross
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Hands out loggers tagged with a type or name; every message goes to each tracer whose
    /// level it reaches.
    /// </summary>
    [Code(Developers.Peter)]
    public static class Log
    {
        /// <summary>
        /// Shared by all loggers. Write reads it under a lock on the list itself, so changes made
        /// under the same lock never race with a write in progress.
        /// </summary>
        public static readonly List<ILogTracer> Tracers = new List<ILogTracer>();

        public static ILogger Logger(string tag)
        {
            return new TagLogger(tag);
        }

        public static ILogger Logger(object obj)
        {
            // A null gives the tag "null", and a string is used as the tag itself. Anything else
            // gives its type's short name.
            return new TagLogger(obj == null ? "null" : obj as string ?? obj.GetType().Name);
        }

        /// <summary>
        /// The tag is always T's name; obj is not used.
        /// </summary>
        public static ILogger Logger<T>(object obj = null)
        {
            return new TagLogger(typeof(T).Name);
        }

        internal static void Write(LogLevel level, string tag, string message)
        {
            ILogTracer[] tracers;
            lock (Tracers)
                tracers = Tracers.ToArray();
            foreach (var tracer in tracers)
            {
                // A tracer receives the message only when the message's level reaches or passes
                // the tracer's Level.
                if (level >= tracer.Level)
                    tracer.Trace(level, tag, message);
            }
        }

        private sealed class TagLogger : ILogger
        {
            public TagLogger(string tag)
            {
                Tag = tag;
            }

            public string Tag { get; private set; }

            public void Debug(string message, params object[] args) { Write(LogLevel.Debug, message, args); }
            public void Info(string message, params object[] args) { Write(LogLevel.Info, message, args); }
            public void Warn(string message, params object[] args) { Write(LogLevel.Warn, message, args); }
            public void Error(string message, params object[] args) { Write(LogLevel.Error, message, args); }
            public void Fatal(string message, params object[] args) { Write(LogLevel.Fatal, message, args); }
            public void Error(Exception exception) { Log.Write(LogLevel.Error, Tag, exception.ToString()); }
            public void ErrorException(string message, Exception exception) { Log.Write(LogLevel.Error, Tag, message + " " + exception); }

            private void Write(LogLevel level, string message, object[] args)
            {
                // Without args the message is passed unformatted, so braces in it stay literal.
                // With args it is formatted in the invariant culture, and a bad format string
                // throws FormatException.
                Log.Write(level, Tag, args == null || args.Length == 0 ? message : string.Format(CultureInfo.InvariantCulture, message, args));
            }
        }
    }

    /// <summary>
    /// this.Logger() for any object, tagged with its type name.
    /// </summary>
    [Code(Developers.Peter)]
    public static class LogExts
    {
        public static ILogger Logger(this object obj)
        {
            return Log.Logger(obj);
        }

        public static ILogger Logger<T>(this object obj)
        {
            return Log.Logger<T>(obj);
        }
    }

    /// <summary>
    /// Logger.Log(this): the logger tagged with the caller's type name.
    /// </summary>
    [Code(Developers.Peter)]
    public static class Logger
    {
        public static ILogger Log(object obj)
        {
            // Qualified as Cross.Log because inside this class the bare name Log means this
            // method.
            return Cross.Log.Logger(obj);
        }
    }
}
