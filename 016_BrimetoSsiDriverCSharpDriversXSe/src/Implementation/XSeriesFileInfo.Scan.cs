using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal partial class XSeriesScanFileInfo
    {
        public Guid ScanUuid { get; set; }

        public bool InstrumentLeveled { get; set; }

        public int NumberOfPoints { get; set; }

        /// <summary>The instrument keeps one small image of a scan, the one PreviewImage gives.</summary>
        public System.IO.Stream Thumbnail()
        {
            return PreviewImage();
        }
    }
}
