// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon: the logger a
// driver's sensors write to. Written from the callers in this repository.
using System;
using System.Diagnostics;

namespace Brimeto.Ssi.DriverCommon
{
    /// <summary>Writes a driver's log lines, tagged with the driver's name, to the trace listeners.</summary>
    public class Logger : ILogger
    {
        private readonly string name;

        public Logger(string name)
        {
            this.name = name;
        }

        public override void Error(string tag, string format, params object[] args)
        {
            Write("Error", tag, format, args);
        }

        public override void Error(string tag, Exception exception, string format, params object[] args)
        {
            Write("Error", tag, format + " " + exception, args);
        }

        public override void Info(string tag, string format, params object[] args)
        {
            Write("Info", tag, format, args);
        }

        public override void Debug(string tag, string format, params object[] args)
        {
            Write("Debug", tag, format, args);
        }

        public override void Warn(string tag, string format, params object[] args)
        {
            Write("Warn", tag, format, args);
        }

        public override void Traffic(string protocol, byte[] data, int length, bool tx)
        {
            Write("Traffic", protocol, (tx ? "tx " : "rx ") + BitConverter.ToString(data, 0, length));
        }

        public override bool Enabled()
        {
            return true;
        }

        private void Write(string level, string tag, string format, params object[] args)
        {
            Trace.WriteLine(string.Format("{0} {1} {2}: {3}", name, level, tag, args == null || args.Length == 0 ? format : string.Format(format, args)));
        }
    }
}
