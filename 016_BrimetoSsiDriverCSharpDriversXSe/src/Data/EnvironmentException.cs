namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// The surroundings keep the instrument from working, e.g. too dark for the panorama images.
    /// </summary>
    internal class EnvironmentException : SsiException
    {
        public EnvironmentException(bool isDarkEnvironment)
            : base(isDarkEnvironment ? "The environment is too dark for the images." : "The environment does not allow the operation.")
        {
            IsDarkEnvironment = isDarkEnvironment;
        }

        public bool IsDarkEnvironment { get; }
    }
}
