namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// The instrument was moved while it scanned or took images.
    /// </summary>
    internal class MovementException : SsiException
    {
        public MovementException()
            : base("The instrument has been moved.")
        {
        }
    }
}
