/*
 * Declares ScanThumbnail, an internal type with no members.
 */
namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class ScanThumbnail
    {
    }
}
