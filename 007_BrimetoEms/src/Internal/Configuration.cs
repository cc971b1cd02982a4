namespace Brimeto.Ems.Internal
{
    using Cross;

    /// <summary>
    /// The app's configured folders for code that is not composed itself (static helpers): read
    /// from the exports of the started <see cref="PlatBase"/>.
    /// </summary>
    [Code(Developers.Peter)]
    internal static class Configuration
    {
        public static string GeodataDirPath => PlatBase.GetDenpendency<string>("GeodataDirectoryPath");
    }
}
