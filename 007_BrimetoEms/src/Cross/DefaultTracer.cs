/*
 * Writes trace lines at or above Level to a StreamWriter obtained from a callback, either
 * immediately or through a StringBuilder queue when Queuing is set. The queue is written out once
 * QueueSize entries build up or MaxLogAge seconds pass. When the date changes, the writer is
 * closed and replaced from the same callback. lockQueue guards the queue and lockWriter guards the
 * writer.
 */
namespace Brimeto.Ems.Cross {

  using System;
  using System.Text;
  using System.IO;
  using System.Globalization;

  /// <summary>
  /// Default ILogTracer implementation to queue and flush to a text file
  /// </summary>
  [Code(Developers.Peter)]
  public class DefaultTracer : ILogTracer {
    #region Data Member

    public bool Queuing;
    protected string LogFormat = "[{0}][{1}][{2}]: {3}" + Environment.NewLine;
    public int MaxLogAge = 5;
    public int QueueSize = 50;

    private int lastCount = 0;
    private Func<StreamWriter> writerCallback;
    private StreamWriter writer;
    private DateTime logDate;
    private object lockQueue = new object();
    private object lockWriter = new object();
    private StringBuilder logQ = new StringBuilder();
    private DateTime lastFlushed = DateTime.Now;
    #endregion

    public LogLevel Level { get; set; } = LogLevel.Info;

    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultTracer"/> class.
    /// </summary>
    /// <param name="writerCallback">Callback creating the writer the log is written to.</param>
    public DefaultTracer(Func<StreamWriter> writerCallback) {
      Requires.NotNull(writerCallback, "writer");

      this.writerCallback = writerCallback;
      this.writer = this.writerCallback.Invoke();
      logDate = DateTime.Now.Date;
    }

    public void Trace(LogLevel level, string tag, string message) {
      try {
        // This relies on LogLevel's numeric order; lower levels are dropped.
        if (level < this.Level) return;

        CheckAndRenewWriter();

        if (!Queuing) {
          DirectWrite(level, tag, message);
        } else {
          AppendToQueue(level, tag, message);

          // With QueueSize 50, the 50th entry queued since the last Flush triggers one. When the
          // count already triggers, short-circuiting skips DoPeriodicFlush, so its timer is not
          // reset then.
          if (++lastCount >= QueueSize || DoPeriodicFlush()) Flush();
        }
      } catch (Exception e) {
        // Any exception is swallowed, so Trace never throws to its caller.
        e.ToString();
      }
    }

    private void CheckAndRenewWriter() {
      if (DateTime.Now.Date > logDate) {
        // Queued entries from the previous day go to the old writer before it is closed.
        Flush();

        try {
          lock (lockWriter) {
            // This re-check under the lock lets only one thread replace the writer.
            if (DateTime.Now.Date > logDate) {
              this.writer?.Close();
              this.writer = writerCallback.Invoke();
              // logDate advances only after the callback succeeds, so a failure leads to another
              // attempt on the next trace.
              logDate = DateTime.Now.Date;
            }
          }
        } catch (Exception) { }
      }
    }

    private void DirectWrite(LogLevel level, string tag, string message) {
      lock (lockWriter) {
        // Only the level name's first character is written, e.g. Info becomes 'I'.
        this.writer?.Write(string.Format(CultureInfo.InvariantCulture, LogFormat, DateTime.Now, level.ToString()[0], tag, message));
      }
    }

    private void AppendToQueue(LogLevel level, string tag, string message) {
      lock (lockQueue) {
        logQ.AppendFormat(CultureInfo.InvariantCulture, LogFormat, DateTime.Now, level.ToString()[0], tag, message);
      }
    }

    private bool DoPeriodicFlush() {
      if ((DateTime.Now - lastFlushed).TotalSeconds >= MaxLogAge) {
        lastFlushed = DateTime.Now;
        return true;
      }
      return false;
    }

    public void Flush() {
      string temp = "";

      lock (lockQueue) {
        // The queue is snapshotted and cleared under lockQueue, and the write happens afterwards
        // under lockWriter, so appends are not blocked during the write.
        temp = logQ.ToString();
        logQ.Clear();
        lastCount = 0;
      }

      lock (lockWriter) {
        this.writer?.Write(temp);
      }
    }
  }
}
