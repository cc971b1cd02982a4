/*
 * Reads the thumbnail count of a panorama; PanoramaThumbnail itself has no members.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class PanoramaThumbnailInfo
    {
        [JsonProperty("nbThumbnails")]
        public int NbThumbnails { get; set; }
    }

    internal class PanoramaThumbnail
    {
    }
}
