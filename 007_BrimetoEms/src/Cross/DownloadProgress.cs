namespace Brimeto.Ems.Cross {
  /// <summary>
  /// Summary description for DownloadProgress
  /// </summary>
  [Code(Developers.Peter)]
  public class DownloadProgress {
    /// <summary>
    /// PercentComplete is a fraction from 0 to 1, not a percentage: 512 of 2048 bytes gives 0.25. A
    /// TotalBytes of zero gives NaN or infinity. IsFinished needs the counts to match exactly.
    /// </summary>
    public DownloadProgress(string fileName, int bytesReceived, long totalBytes) {
      Filename = fileName;
      BytesReceived = bytesReceived;
      TotalBytes = totalBytes;
    }

    /// <summary>
    /// Total number of bytes to receive
    /// </summary>
    public long TotalBytes { get; private set; }

    /// <summary>
    /// Bytes received so far
    /// </summary>
    public int BytesReceived { get; private set; }

    /// <summary>
    /// Download progress as a fraction of the total bytes
    /// </summary>
    public float PercentComplete { get { return BytesReceived / (float)TotalBytes; } }

    /// <summary>
    /// Name of the file yet being downloaded
    /// </summary>
    public string Filename { get; private set; }

    /// <summary>
    /// Is the download operation complete?
    /// </summary>
  public bool IsFinished { get { return BytesReceived == TotalBytes; } }
  }

}
