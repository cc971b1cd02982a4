// Stand-in for the instrument maker's SDK build-version constants (namespace Brimeto).
namespace Brimeto
{
    public static class BuildVersionNumbers
    {
        /// <summary>The SDK release the proxy drivers in this repository were built against.</summary>
        public const string SSI = "2020.1.116.21137";
    }
}
