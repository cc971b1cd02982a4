/*
 * Writes timestamped log lines for one sensor to a file through a background writer thread. The
 * constructor takes the folder from its argument, or else from the first line of
 * SSILogFilePath.txt in the temp folder. Only if that folder exists does it create the queue,
 * start the thread and name the file. Error, Info, Warn and Traffic format a message and pass it
 * to PostLog, which queues one line, and the thread appends each line to the file. Dispose
 * completes adding so the thread's loop can end.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using Brimeto.Ssi.DriverCommon;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    public class MyLogger : ILogger
    {
        private string _filePath;
        private BlockingCollection<string> _logQueueBlocking;

        public MyLogger(string sensorName, string logFolderPath = null)
        {
            try
            {
                if (string.IsNullOrEmpty(logFolderPath))
                {
                    var path = Path.Combine(Path.GetTempPath(), "SSILogFilePath.txt");
                    if (File.Exists(path))
                    {
                        using (var reader = new StreamReader(File.Open(path, FileMode.Open)))
                        {
                            var logFolderLine = reader.ReadLine();
                            // If the file's first line is missing, CreateDirectory gets an empty
                            // string and throws; the empty catch swallows that, so logFolderPath
                            // stays null.
                            if (!Directory.Exists(logFolderLine))
                            {
                                Directory.CreateDirectory(logFolderLine??String.Empty);
                            }

                            logFolderPath = logFolderLine;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            _logQueueBlocking = null;
            // With no existing folder the queue stays null, so PostLog drops every line and
            // Enabled returns false.
            if (!Directory.Exists(logFolderPath)) return;
            _logQueueBlocking = new BlockingCollection<string>(new ConcurrentQueue<string>());

            var thread = new Thread(() =>
            {
                // Dispose sets the field to null, so the loop works on this captured reference
                // instead.
                var queue = _logQueueBlocking;
                if (queue == null) return;
                while (!queue.IsCompleted)
                {
                    try
                    {
                        // Take blocks until a line arrives; once adding is complete and the queue
                        // is empty it throws, and the outer catch then breaks out of the loop.
                        var line = queue.Take();
                        try
                        {
                            // _filePath is set after the thread starts, but the first line is
                            // queued only after that assignment, so no write can happen before the
                            // path exists.
                            using (var fileStream = File.AppendText(_filePath))
                                fileStream.Write(line);
                        }
                        catch (Exception e)
                        {
                            //failed to access log file.
                            var exc = "Exception:Accessing Log File" + Environment.NewLine + e.Message + Environment.NewLine + e.StackTrace;
                        }
                    }
                    catch (Exception e)
                    {
                        //failed to dequeue from BlockingCollection.
                        if (queue.IsCompleted == true) break;
                        var exc = "Exception:Accessing Log Queue" + Environment.NewLine + e.Message + Environment.NewLine + e.StackTrace;
                    }
                }
            });
            // A background thread does not keep the process running at exit.
            thread.IsBackground = true;
            thread.Start();

            var logFileName = $"SSI-{sensorName}-{DateTime.Now:yyyy-MM-dd-HH.mm.ss}.log";
            _filePath = Path.Combine(logFolderPath, logFileName);
            PostLog(LogLevel.Info, "Log", $"Log file created for {sensorName}");
        }

        private void PostLog(LogLevel logLevel, string tag, string msg)
        {
            // Line layout is time with milliseconds, level, tag and message, each separated by "|
            // ", ending in a newline.
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}| {2}| {3}{4}",DateTime.Now, logLevel, tag, msg, Environment.NewLine);

            // Lines posted after Dispose, or when no folder was found, are discarded.
            if (_logQueueBlocking != null && !_logQueueBlocking.IsAddingCompleted)
                _logQueueBlocking.Add(line);
        }

        public override void Error(string tag, string format, params object[] args)
        {
            var msg = string.Format(format, args);
            PostLog(LogLevel.Error, tag, msg);
        }

        public override void Error(string tag, Exception exception, string format, params object[] args)
        {
            // Appends the exception's message and stack trace on their own lines after the
            // formatted text.
            var msg = "Exception:" + string.Format(format, args) + Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace;
            PostLog(LogLevel.Error, tag, msg);
        }

		public override void Info(string tag, string format, params object[] args)
		{
			var msg = string.Format(format, args);
		    PostLog(LogLevel.Info, tag, msg);
		}

		/// <summary>
		/// Debug calls write nothing.
		/// </summary>
		public override void Debug(string tag, string format, params object[] args)
		{
        }

		public override void Warn(string tag, string format, params object[] args)
		{
			var msg = string.Format(format, args);
		    PostLog(LogLevel.Warn, tag, msg);
		}

        /// <summary>
        /// Each of the first length bytes becomes a space plus two uppercase hex digits; bytes 0x0A
        /// and 0xFF with length 2 give " 0A FF".
        /// </summary>
        private static string HexFormat(byte[] buffer, int length)
        {
            var str = new StringBuilder();
            for (var c = 0; c < length; c += 1)
                str.AppendFormat(" {0:X2}", buffer[c]);
            return str.ToString();
        }

        public override void Traffic(string protocol, byte[] data, int length, bool tx)
        {
            // A sent buffer 0x0A, 0xFF of length 2 yields "Tx [ 0A FF ]".
            var msg = (tx ? "Tx" : "Rx") + " [" + HexFormat(data, length) + " ]";
            PostLog(LogLevel.Debug, protocol, msg);
        }

        public override bool Enabled()
        {
            return _logQueueBlocking != null;
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (!disposing) return;
            // The writer drains lines already queued and then exits, while the null field makes
            // Enabled false and stops further posting.
            _logQueueBlocking?.CompleteAdding();
            _logQueueBlocking = null;
        }

        #endregion
    }
}
