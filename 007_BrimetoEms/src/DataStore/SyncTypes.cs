using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DataStore
{
    /// <summary>
    /// Which way a sync step moves data.
    /// </summary>
    [Code(Developers.Peter)]
    public enum SyncProcessDirection
    {
        Upload,
        Download
    }

    /// <summary>
    /// What a sync has to do.
    /// </summary>
    [Code(Developers.Peter)]
    public enum SyncRequire
    {
        None,
        Upload,
        Download
    }
}
